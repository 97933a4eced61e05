namespace NationalInstruments.Semiconductor.Specifications 
{ 
    /// <summary>
    /// Provides definition of a set of levels to be used by an instrument to drive or sense a particular digital pin.
    /// </summary>
    public class DigitalPinLevelSet : IDigitalPinLevelSet
    {
        /// <summary>
        /// Every property reads and writes through this wrapped set, so changes made here are
        /// visible to anyone else holding the same formula-based set, and the reverse.
        /// </summary>
        private readonly IFormulaBasedDigitalPinLevelSet _internalPinLevelSet;

        /// <summary>
        /// Creates a new instance of the NationalInstruments.Semiconductor.Specifications.DigitalPinLevelSet class.
        /// </summary>
        public DigitalPinLevelSet(IFormulaBasedDigitalPinLevelSet internalPinLevelSet)
        {
            // No null check is made; a null argument only fails later, on the first property
            // access.
            _internalPinLevelSet = internalPinLevelSet;
        }

        /// <summary>
        /// The pin to which this pin level set can be used.
        /// </summary>
        public string Pin
        {
            // Pin is stored by the wrapped set, not copied, so this wrapper never holds its own
            // state.
            get
            {
                return _internalPinLevelSet.Pin;
            }
            set
            {
                _internalPinLevelSet.Pin = value;
            }
        }

        /// <summary>
        /// Comments that provide additional information about the use of this pin level
        /// set.
        /// </summary>
        public string Comment
        {
            get
            {
                return _internalPinLevelSet.Comment;
            }
            // A comment written here changes the wrapped set that other holders share.
            set
            {
                _internalPinLevelSet.Comment = value;
            }
        }

        /// <summary>
        /// Boolean that specifies whether a Vil value is specified.
        /// </summary>
        public bool HasVil
        {
            get
            {
                // HasVil should be checked before reading Vil, since an empty formula has no value
                // to evaluate.
                return !_internalPinLevelSet.Vil.IsEmpty;
            }
        }

        /// <summary>
        /// Input Voltage low source (V).
        /// </summary>
        public double Vil
        {
            get
            {
                // The formula is evaluated on every read, so two reads can differ if what the
                // formula refers to changes in between; evaluation errors surface as exceptions
                // here rather than at load time.
                return _internalPinLevelSet.Vil.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether a Vih value is specified.
        /// </summary>
        public bool HasVih
        {
            get
            {
                return !_internalPinLevelSet.Vih.IsEmpty;
            }
        }

        /// <summary>
        /// Input Voltage high source (V).
        /// </summary>
        public double Vih
        {
            get
            {
                // Like Vil, this is evaluated on each read and throws on a formula error, so test
                // HasVih first.
                return _internalPinLevelSet.Vih.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether a Vol value is specified.
        /// </summary>
        public bool HasVol
        {
            get
            {
                return !_internalPinLevelSet.Vol.IsEmpty;
            }
        }

        /// <summary>
        /// Output Voltage low comparator (V).
        /// </summary>
        public double Vol
        {
            get
            {
                // Evaluated on each read; throws if the formula cannot be evaluated.
                return _internalPinLevelSet.Vol.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether a Voh value is specified.
        /// </summary>
        public bool HasVoh
        {
            get
            {
                return !_internalPinLevelSet.Voh.IsEmpty;
            }
        }

        /// <summary>
        /// Output Voltage high comparator (V).
        /// </summary>
        public double Voh
        {
            get
            {
                // Evaluated on each read; throws if the formula cannot be evaluated.
                return _internalPinLevelSet.Voh.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether a Vterm value is specified.
        /// </summary>
        public bool HasVterm
        {
            get
            {
                return !_internalPinLevelSet.Vterm.IsEmpty;
            }
        }

        /// <summary>
        /// Voltage termination; specifies the unit level that can be used during drive or
        /// load operations (V).
        /// </summary>
        public double Vterm
        {
            get
            {
                // Evaluated on each read; throws if the formula cannot be evaluated.
                return _internalPinLevelSet.Vterm.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether an Iol value is specified.
        /// </summary>
        public bool HasIol
        {
            get
            {
                return !_internalPinLevelSet.Iol.IsEmpty;
            }
        }

        /// <summary>
        /// Output current low (A).
        /// </summary>
        public double Iol
        {
            get
            {
                // The wrapped formula was created with unit "A", so the result is a current rather
                // than a voltage.
                return _internalPinLevelSet.Iol.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether an Ioh value is specified.
        /// </summary>
        public bool HasIoh
        {
            get
            {
                return !_internalPinLevelSet.Ioh.IsEmpty;
            }
        }

        /// <summary>
        /// Output current high (A).
        /// </summary>
        public double Ioh
        {
            get
            {
                // Evaluated on each read with unit "A"; throws if the formula cannot be evaluated.
                return _internalPinLevelSet.Ioh.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether a Vcom value is specified.
        /// </summary>
        public bool HasVcom
        {
            get
            {
                return !_internalPinLevelSet.Vcom.IsEmpty;
            }
        }

        /// <summary>
        /// Output comparator level (not strobe);  the threshold voltage for a pin's DPS
        /// comparator (V).
        /// </summary>
        public double Vcom
        {
            get
            {
                // Evaluated on each read; throws if the formula cannot be evaluated.
                return _internalPinLevelSet.Vcom.GetFormulaValueThrowExceptionIfError();
            }
        }


        /// <summary>
        /// Termination mode
        /// </summary>
        public TerminationMode TerminationMode
        {
            get
            {
                // TerminationMode is a plain value on the wrapped set, not a formula, so no
                // evaluation or Has check applies.
                return _internalPinLevelSet.TerminationMode;
            }
            set
            {
                _internalPinLevelSet.TerminationMode = value;
            }
        }
    }
}
