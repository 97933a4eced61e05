/*
 * Pin kind that adds no data; only its element type sets it apart from DUTPin.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class SystemPin : PinBase
    {

    }
}
