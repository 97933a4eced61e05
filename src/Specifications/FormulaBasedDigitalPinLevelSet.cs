namespace NationalInstruments.Semiconductor.Specifications 
{ 
    /// <summary>
    /// Provides definition of a set of levels to be used by an instrument to drive or sense a particular digital pin allowing values to be specified using formulae.
    /// </summary>
    public class FormulaBasedDigitalPinLevelSet : IFormulaBasedDigitalPinLevelSet
    {
        #region Private data members
        /// <summary>
        /// Each level is created once in the constructor and never replaced; setters change only
        /// its Definition, so references taken from the getters stay current.
        /// </summary>
        private Formula _vil;
        private Formula _vih;
        private Formula _vol;
        private Formula _voh;
        private Formula _vterm;
        private Formula _iol;
        private Formula _ioh;
        private Formula _vcom;
        #endregion

        /// <summary>
        /// Creates a new instance of the NationalInstruments.Semiconductor.Specifications.FormulaBasedDigitalPinLevelSet class using a new empty Formula object for each of the pin level fields.
        /// </summary>
        public FormulaBasedDigitalPinLevelSet()
        {
            // Pin and Comment start as empty strings, not null, so callers that skip them still
            // get non-null text.
            Pin = string.Empty;
            Comment = string.Empty;
            // All levels share the same first two flags; only the unit differs: "V" for voltages
            // and "A" for the two currents.
            _vil = new Formula(true, false, "V");
            _vih = new Formula(true, false, "V");
            _vol = new Formula(true, false, "V");
            _voh = new Formula(true, false, "V");
            _vterm = new Formula(true, false, "V");
            _iol = new Formula(true, false, "A");
            _ioh = new Formula(true, false, "A");
            _vcom = new Formula(true, false, "V");
            // NotSpecified is the default when no termination mode is given.
            TerminationMode = TerminationMode.NotSpecified;
        }

        /// <summary>
        /// Creates a new instance of the NationalInstruments.Semiconductor.Specifications.FormulaBasedDigitalPinLevelSet class using string definitions for the pin level settings.
        /// </summary>
        public FormulaBasedDigitalPinLevelSet(
            string pin,
            string comment,
            string vil,
            string vih,
            string vol,
            string voh,
            string vterm,
            string iol,
            string ioh,
            string vcom,
            TerminationMode terminationMode)
            : this()
        {
            // Chaining to this() first ensures each Set call below updates an existing Formula
            // rather than dereferencing a null field.
            Pin = pin;
            Comment = comment;
            // A null definition is passed straight through; the loader avoids this by calling
            // setters only for values present in the file.
            SetVil(vil);
            SetVih(vih);
            SetVol(vol);
            SetVoh(voh);
            SetVterm(vterm);
            SetIol(iol);
            SetIoh(ioh);
            SetVcom(vcom);
            TerminationMode = terminationMode;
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
        /// Input Voltage low source (V).
        /// </summary>
        public Formula Vil
        {
            // The formula object itself is returned, so a caller can change its Definition without
            // going through SetVil.
            get { return _vil; }
        }

        /// <summary>
        /// Sets a formula for computing the value of 'Vil'.
        /// </summary>
        public void SetVil(string vilDefinition)
        {
            SetLevelFormula(_vil, vilDefinition);
        }

        /// <summary>
        /// The definition is changed on the existing instance, so any wrapper or caller holding the
        /// formula sees the new value.
        /// </summary>
        private void SetLevelFormula(Formula formula, string definition)
        {
            formula.Definition = definition;
        }

        /// <summary>
        /// Input Voltage high source (V).
        /// </summary>
        public Formula Vih
        {
            get { return _vih; }
        }

        /// <summary>
        /// Sets a formula for computing the value of 'Vih'.
        /// </summary>
        public void SetVih(string vihDefinition)
        {
            SetLevelFormula(_vih, vihDefinition);
        }

        /// <summary>
        /// Output Voltage low comparator (V).
        /// </summary>
        public Formula Vol
        {
            get { return _vol; }
        }

        /// <summary>
        /// Sets a formula for computing the value of 'Vol'.
        /// </summary>
        public void SetVol(string volDefinition)
        {
            SetLevelFormula(_vol, volDefinition);
        }

        /// <summary>
        /// Output Voltage high comparator (V).
        /// </summary>
        public Formula Voh
        {
            get { return _voh; }
        }

        /// <summary>
        /// Sets a formula for computing the value of 'Voh'.
        /// </summary>
        public void SetVoh(string vohDefinition)
        {
            SetLevelFormula(_voh, vohDefinition);
        }

        /// <summary>
        /// Voltage termination; specifies the unit level that can be used during drive or load operations (V).
        /// </summary>
        public Formula Vterm
        {
            get { return _vterm; }
        }

        /// <summary>
        /// Sets a formula for computing the value of 'Vterm'.
        /// </summary>
        public void SetVterm(string vtermDefinition)
        {
            // Vterm is a voltage formula; its unit was fixed as "V" at construction.
            SetLevelFormula(_vterm, vtermDefinition);
        }

        /// <summary>
        /// Output current low (A).
        /// </summary>
        public Formula Iol
        {
            get { return _iol; }
        }

        /// <summary>
        /// Sets a formula for computing the value of 'Iol'.
        /// </summary>
        public void SetIol(string iolDefinition)
        {
            // Iol and Ioh use unit "A", set once at construction.
            SetLevelFormula(_iol, iolDefinition);
        }

        /// <summary>
        /// Output current high (A).
        /// </summary>
        public Formula Ioh
        {
            get { return _ioh; }
        }

        /// <summary>
        /// Sets a formula for computing the value of 'Ioh'.
        /// </summary>
        public void SetIoh(string iohDefinition)
        {
            SetLevelFormula(_ioh, iohDefinition);
        }

        /// <summary>
        /// Output comparator level (not strobe);  the threshold voltage for a pin's DPS comparator.
        /// </summary>
        public Formula Vcom
        {
            get { return _vcom; }
        }

        /// <summary>
        /// Sets a formula for computing the value of 'Vcom'.
        /// </summary>
        public void SetVcom(string vcomDefinition)
        {
            SetLevelFormula(_vcom, vcomDefinition);
        }


        /// <summary>
        /// Termination mode.
        /// </summary>
        public TerminationMode TerminationMode { get; set; }
    }
}
