/*
 * Instrument entry carrying an FPGA file path attribute, which is left out of the XML when null.
 */
using System;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Internal
{
    [System.SerializableAttribute()]
    public class NIVSTInstrument : InstrumentBase
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fpgaFilePath
        {
            get;set;
        }
    }
}
