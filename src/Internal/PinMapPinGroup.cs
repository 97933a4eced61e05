/*
 * Pin group whose members are PinReference elements; ItemNames projects their pin names for the
 * shared GroupBase interface.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class PinMapPinGroup : GroupBase
    {
        [System.Xml.Serialization.XmlElementAttribute("PinReference")]
        public PinReference[] PinReference
        {
            get;set;
        }

        public override IEnumerable<string> ItemNames
        {
            get
            {
                // A group with no PinReference elements leaves the array null, so it returns an
                // empty sequence instead of throwing.
                if (PinReference == null)
                    return Enumerable.Empty<string>();

                // The projection is lazy and keeps document order and duplicates.
                return PinReference.Select(x => x.pin);
            }
        }
    }
}
