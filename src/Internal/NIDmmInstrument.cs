/*
 * Instrument entry that adds no data beyond the inherited name.
 */
namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class NIDmmInstrument : InstrumentBase
    {

    }
}
