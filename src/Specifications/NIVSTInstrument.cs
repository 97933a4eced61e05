/*
 * Public view of a vector signal transceiver instrument from the pin map: it copies the name and
 * FPGA file path, and exposes one same-named instrument resource.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NIVSTInstrument : IInstrument
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources { get; }

        /// <inheritdoc/>
        public string FpgaFilePath { get; }

        /// <summary/>
        public NIVSTInstrument(Internal.NIVSTInstrument internalInstrument)
        {
            Name = internalInstrument.name;
            InstrumentType = nameof(NIVSTInstrument);

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };

            // The FPGA path is copied as given and may be null if the pin map leaves it out.
            FpgaFilePath = internalInstrument.fpgaFilePath;
        }
    }
}
