namespace NationalInstruments.Semiconductor.Specifications 
{ 
    /// <summary>
    /// Provides definition of a set of levels to be used by an instrument to drive or sense a particular PPMU pin.
    /// </summary>
    public class FormulaBasedPpmuPinLevelSet : IFormulaBasedPpmuPinLevelSet
    {
        #region Private data members
        /// <summary>
        /// Formulas are created once and only their Definition changes; unlike the other level
        /// sets, this one has no termination or sense setting.
        /// </summary>
        private Formula _vf;
        private Formula _if;
        private Formula _vch;
        private Formula _vcl;
        private Formula _iRange;
        #endregion

        /// <summary>
        /// Creates a new instance of the NationalInstruments.Semiconductor.Specifications.FormulaBasedPpmuPinLevelSet class.
        /// </summary>
        public FormulaBasedPpmuPinLevelSet()
        {
            // Text fields start empty, and each level starts as an empty formula whose unit fixes
            // "V" or "A".
            Pin = string.Empty;
            Comment = string.Empty;
            _vf = new Formula(true, false, "V");
            _if = new Formula(true, false, "A");
            _vch = new Formula(true, false, "V");
            _vcl = new Formula(true, false, "V");
            _iRange = new Formula(true, false, "A");
        }

        /// <summary>
        /// Creates a new instance of the NationalInstruments.Semiconductor.Specifications.FormulaBasedPpmuPinLevelSet class using string definitions for the pin level settings.
        /// </summary>
        public FormulaBasedPpmuPinLevelSet(
            string pin,
            string comment,
            string vf,
            string if_,
            string vch,
            string vcl,
            string iRange)
            : this()
        {
            // this() runs first so the Set calls update existing formulas; the parameter if_
            // avoids the keyword "if".
            Pin = pin;
            Comment = comment;
            SetVf(vf);
            SetIf(if_);
            SetVch(vch);
            SetVcl(vcl);
            SetIRange(iRange);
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
        /// The definition is changed on the existing instance, so earlier holders of the formula
        /// see the update.
        /// </summary>
        private static void SetLevelFormula(Formula formula, string definition)
        {
            formula.Definition = definition;
        }

        /// <summary>
        /// PPMU Forcing Voltage(V).
        /// </summary>
        public Formula Vf
        {
            get { return _vf; }
        }

        /// <summary>
        /// Sets a formula for computing the value of Vf.
        /// </summary>
        public void SetVf(string definition)
        {
            SetLevelFormula(_vf, definition);
        }

        /// <summary>
        /// PPMU Forcing Current (A).
        /// </summary>
        public Formula If
        {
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
        /// PPMU High Clamp Voltage(V).
        /// </summary>
        public Formula Vch
        {
            get { return _vch; }
        }

        /// <summary>
        /// Sets a formula for computing the value ofVch.
        /// </summary>
        public void SetVch(string definition)
        {
            SetLevelFormula(_vch, definition);
        }

        /// <summary>
        /// PPMU Low Clamp Voltage(V).
        /// </summary>
        public Formula Vcl
        {
            get { return _vcl; }
        }

        /// <summary>
        /// Sets a formula for computing the value ofVcl.
        /// </summary>
        public void SetVcl(string definition)
        {
            SetLevelFormula(_vcl, definition);
        }

        /// <summary>
        /// PPMU Current Range (A).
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
    }
}
