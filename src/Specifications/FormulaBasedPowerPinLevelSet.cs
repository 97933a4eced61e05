namespace NationalInstruments.Semiconductor.Specifications 
{ 
    /// <summary>
    /// Provides definition of a set of levels to be used by an instrument to drive or sense a particular PMU pin.
    /// </summary>
    public class FormulaBasedPowerPinLevelSet : IFormulaBasedPowerPinLevelSet
    {
        #region Private data members
        /// <summary>
        /// Level formulas are created once and only their Definition changes, so references handed
        /// out by the getters stay valid.
        /// </summary>
        private Formula _vf;
        private Formula _ic;
        private Formula _if;
        private Formula _vc;
        private Formula _iRange;
        private Formula _vRange;
        #endregion

        /// <summary>
        /// Creates a new instance of the NationalInstruments.Semiconductor.Specifications.FormulaBasedPowerPinLevelSet class.
        /// </summary>
        public FormulaBasedPowerPinLevelSet()
        {
            // Text fields start empty, not null, and every level starts as an empty formula.
            Pin = string.Empty;
            Comment = string.Empty;
            _vf = new Formula(true, false, "V");
            // Ic, If and IRange are currents ("A"); the others are voltages ("V").
            _ic = new Formula(true, false, "A");
            _if = new Formula(true, false, "A");
            _vc = new Formula(true, false, "V");
            _iRange = new Formula(true, false, "A");
            _vRange = new Formula(true, false, "V");
            // NotSpecified is the default when no sense is given.
            Sense = DCPowerMeasurementSense.NotSpecified;
        }

        /// <summary>
        /// Creates a new instance of the NationalInstruments.Semiconductor.Specifications.FormulaBasedPowerPinLevelSet class using string definitions for the pin level settings.
        /// </summary>
        public FormulaBasedPowerPinLevelSet(
            string pin,
            string comment,
            string vf,
            string ic,
            string if_,
            string vc,
            string iRange,
            string vRange,
            DCPowerMeasurementSense sense)
            : this()
        {
            // this() runs first so the Set calls below update existing formula objects.
            Pin = pin;
            Comment = comment;
            SetVf(vf);
            SetIc(ic);
            // The parameter is named if_ because "if" is a C# keyword.
            SetIf(if_);
            SetVc(vc);
            SetIRange(iRange);
            SetVRange(vRange);
            Sense = sense;
        }

        /// <summary>
        /// The pin to which this pin level set can be used.
        /// </summary>
        public string Pin { get; set; }

        /// <summary>
        /// Comments that provide additional information about the use of this pin level set.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// The definition is changed on the existing instance, so any holder of the formula sees
        /// the update.
        /// </summary>
        private static void SetLevelFormula(Formula formula, string definition)
        {
            formula.Definition = definition;
        }

        /// <summary>
        /// DC Power supply forcing voltage (V).
        /// </summary>
        public Formula Vf
        {
            get { return _vf; }
        }

        /// <summary>
        /// Sets a formula for computing the value of 'Vf'.
        /// </summary>
        public void SetVf(string definition)
        {
            SetLevelFormula(_vf, definition);
        }

        /// <summary>
        /// DC Power supply current limit/clamp.
        /// </summary>
        public Formula Ic
        {
            get { return _ic; }
        }

        /// <summary>
        /// Sets a formula for computing the value of 'Ic'.
        /// </summary>
        public void SetIc(string definition)
        {
            SetLevelFormula(_ic, definition);
        }

        /// <summary>
        /// DC Power supply measure current limit/clamp.
        /// </summary>
        public Formula If
        {
            // The returned formula is live; changing its Definition alters this set.
            get { return _if; }
        }

        /// <summary>
        /// Sets a formula for computing the value of If.
        /// </summary>
        public void SetIf(string definition)
        {
            SetLevelFormula(_if, definition);
        }

        /// <summary>
        /// DC Power supply voltage limit/clamp (V).
        /// </summary>
        public Formula Vc
        {
            get { return _vc; }
        }

        /// <summary>
        /// Sets a formula for computing the value of Vc.
        /// </summary>
        public void SetVc(string definition)
        {
            SetLevelFormula(_vc, definition);
        }

        /// <summary>
        /// DC Power supply current range/clamp (A).
        /// </summary>
        public Formula IRange
        {
            get { return _iRange; }
        }

        /// <summary>
        /// Sets a formula for computing the value of IRange.
        /// </summary>
        public void SetIRange(string definition)
        {
            SetLevelFormula(_iRange, definition);
        }

        /// <summary>
        /// DC Power supply voltage (V).
        /// </summary>
        public Formula VRange
        {
            get { return _vRange; }
        }

        /// <summary>
        /// Sets a formula for computing the value ofVRange.
        /// </summary>
        public void SetVRange(string definition)
        {
            SetLevelFormula(_vRange, definition);
        }

        /// <summary>
        /// Specifies if remote or local sense is used.
        /// </summary>
        public DCPowerMeasurementSense Sense { get; set; }
    }
}
