namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Specifies a discrete power item that should be written to offline PXI pins during PXI DUT bring-up.
    /// </summary>
    public class FormulaBasedPowerSequenceItemConfiguration
    {
        /// <summary>
        /// Gets or sets the name or expression defining the pin(s) in the scope of the when this power step 
        /// is executed that will be set to the provided state and driving mode.
        /// </summary>
        public string Pin { get; set; }

        /// <summary>
        /// Gets the expression defining the amount of time in seconds that the driver waits after the specified pin sources are set until this power item completes
        /// execution.
        /// </summary>
        public Formula PostSourceDelay { get; }

        /// <summary>
        /// Gets or sets the optional comment that describes this power item.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaBasedPowerSequenceItemConfiguration"/> class.
        /// </summary>
        /// <param name="pin">The name of the pin or pins (or a range of pins) that should be brought to the intended state.</param>
        /// <param name="postSourceDelay">The delay to be waited after bringing the pins to the desired state.</param>
        /// <param name="comment">The comment describing the action for this item.</param>
        public FormulaBasedPowerSequenceItemConfiguration(string pin, string postSourceDelay, string comment)
        {
            Pin = pin;
            // The formula is created before its definition is set, since SetPostSourceDelay writes
            // into this instance. It may reference other formulas and is expressed in seconds.
            PostSourceDelay = new Formula(allowEmpty: false, canBeReferenced: false, baseUnit: "s");
            // The definition is stored as given without evaluation; empty input is saved back as
            // an omitted element.
            SetPostSourceDelay(postSourceDelay);
            Comment = comment;
        }
        /// <summary>
        /// Sets the expression to be evaluated to determine the duration to be waited after writing the items defined in the power sequence step.
        /// </summary>
        /// <param name="postSourceDelayDefinition">The expression to be evaluated.</param>
        public void SetPostSourceDelay(string postSourceDelayDefinition)
        {
            // Replaces the expression on the same Formula object, so wrappers and providers that
            // hold it see the change.
            PostSourceDelay.Definition = postSourceDelayDefinition;
        }
    }
}
