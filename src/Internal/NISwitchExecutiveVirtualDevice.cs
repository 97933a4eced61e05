/*
 * Instrument entry with no data beyond its name; PinMap accepts it as an Instruments item.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class NISwitchExecutiveVirtualDevice : InstrumentBase
    {

    }
}
