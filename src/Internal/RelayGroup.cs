/*
 * Relay group whose members are RelayReference elements; ItemNames projects their relay names for
 * the shared GroupBase interface.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class RelayGroup:GroupBase
    {
        [System.Xml.Serialization.XmlElementAttribute("RelayReference")]
        public RelayReference[] RelayReferences
        {
            get; set;
        }

        public override IEnumerable<string> ItemNames
        {
            get
            {
                // With no RelayReference elements the array is null, so it returns an empty
                // sequence instead of throwing.
                if(RelayReferences == null)
                    return Enumerable.Empty<string>();

                // The projection is lazy and keeps document order and duplicates.
                return RelayReferences.Select(x => x.relay);
            }
        }
    }
}
