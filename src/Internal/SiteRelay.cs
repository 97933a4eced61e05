/*
 * Relay kind that adds no data; only its element type sets it apart from SystemRelay.
 */
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class SiteRelay : Relay
    {
    }
}
