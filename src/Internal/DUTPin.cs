using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    /// <summary>
    /// DUT Pin
    /// </summary>
    [System.SerializableAttribute()]
    public class DUTPin:PinBase
    {
    }
}
