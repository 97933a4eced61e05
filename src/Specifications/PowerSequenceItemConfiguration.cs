namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Specifies a discrete power item that should be written to offline PXI pins during PXI DUT bring-up
    /// </summary>
    public class PowerSequenceItemConfiguration
    {
        /// <summary>
        /// Only a reference is held, so each read reflects the current formula definition and its
        /// latest evaluation.
        /// </summary>
        private readonly FormulaBasedPowerSequenceItemConfiguration _internalConfiguration;

        /// <summary>
        /// Gets the name or expression defining the pin(s) in the scope of the when this power step 
        /// is executed that will be set to the provided state and driving mode.
        /// </summary>
        public string Pin
        {
            get
            {
                return _internalConfiguration.Pin;
            }
        }

        /// <summary>
        /// Gets the amount of time in seconds that the driver waits after the specified pin sources are set until this power item completes
        /// execution.
        /// </summary>
        public double PostSourceDelay
        {
            get
            {
                // Throws when the formula has an evaluation error instead of returning a default
                // such as zero.
                return _internalConfiguration.PostSourceDelay.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Gets the optional comment that describes this power item.
        /// </summary>
        public string Comment
        {
            get
            {
                return _internalConfiguration.Comment;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerSequenceItemConfiguration"/> class with the previously evaluated
        /// formulas from the power sequence item.
        /// </summary>
        /// <param name="internalConfiguration">The internal configuration for this driver.</param>
        public PowerSequenceItemConfiguration(FormulaBasedPowerSequenceItemConfiguration internalConfiguration)
        {
            _internalConfiguration = internalConfiguration;
        }
    }
}
