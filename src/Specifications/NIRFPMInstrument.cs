/*
 * Public view of an RF port module instrument from the pin map. It copies the name, an optional
 * maximum port number, a calibration file path, a switch name and an FPGA file path, and exposes
 * one instrument resource named after the instrument.
 */
using System.Collections.Generic;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NIRFPMInstrument : IInstrument
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources { get; }

        /// <inheritdoc/>
        public int? MaxPortNumber { get; }

        /// <inheritdoc/>
        public string CalibrationFilePath { get; }

        /// <inheritdoc/>
        public string IviSwitchName { get; }

        /// <inheritdoc/>
        public string FpgaFilePath { get; }

        /// <summary/>
        public NIRFPMInstrument(Internal.NIRFPMInstrument internalInstrument)
        {
            Name = internalInstrument.name;
            InstrumentType = nameof(NIRFPMInstrument);

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };

            // Without the Specified flag, MaxPortNumber stays null instead of taking the internal
            // field's value.
            if (internalInstrument.maxPortNumberSpecified)
            {
                MaxPortNumber = internalInstrument.maxPortNumber;
            }
            // The paths and switch name are copied as given, with no check that they exist or are
            // non-empty.
            CalibrationFilePath = internalInstrument.calibrationFilePath;
            IviSwitchName = internalInstrument.iviSwitchName;
            FpgaFilePath = internalInstrument.fpgaFilePath;
        }
    }
}
