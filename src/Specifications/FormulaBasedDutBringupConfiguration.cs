namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Root of a DUT bring-up definition as loaded from or saved to a bring-up file. The three
    /// sections are created with the instance and never replaced, so callers fill them through
    /// their own setters and add methods.
    /// </summary>
    public class FormulaBasedDutBringupConfiguration
    {
        /// <summary>
        /// Gets or sets the comment for the PXI DUT bring-up settings.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the name of the DUT bring-up pattern that should be used to perform the DUT bring-up, if any.
        /// </summary>
        public string DutBringupPatternName { get; set; }

        /// <summary>
        /// Gets the relay configuration settings for the PXI DUT bring-up.
        /// </summary>
        public DutBringupRelayConfiguration RelayConfiguration { get; } = new DutBringupRelayConfiguration();

        /// <summary>
        /// Gets test conditions for the PXI DUT bring-up continuity test.
        /// </summary>
        public FormulaBasedContinuityTestConfiguration ContinuityTest { get; } = new FormulaBasedContinuityTestConfiguration();

        /// <summary>
        /// Gets the power sequence for the PXI DUT bring-up.
        /// </summary>
        public FormulaBasedPowerSequenceConfiguration PowerSequence { get; } = new FormulaBasedPowerSequenceConfiguration();
    }
}
