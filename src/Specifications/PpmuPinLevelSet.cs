namespace NationalInstruments.Semiconductor.Specifications 
{ 
    /// <summary>
    /// Provides definition of a set of levels to be used by an instrument to drive or sense a particular PPMU pin.
    /// </summary>
    public class PpmuPinLevelSet : IPpmuPinLevelSet
    {
        /// <summary>
        /// Every property reads through this wrapped set; none of its state is copied.
        /// </summary>
        private readonly IFormulaBasedPpmuPinLevelSet _internalPinLevelSet;

        /// <summary>
        /// Creates a new instance of the NationalInstruments.Semiconductor.Specifications.PpmuPinLevelSet class.
        /// </summary>
        public PpmuPinLevelSet(IFormulaBasedPpmuPinLevelSet internalPinLevelSet)
        {
            // No null check is made; a null argument fails on first access.
            _internalPinLevelSet = internalPinLevelSet;
        }

        /// <summary>
        /// The pin to which this pin level set can be used.
        /// </summary>
        public string Pin
        {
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
            set
            {
                _internalPinLevelSet.Comment = value;
            }
        }

        /// <summary>
        /// Boolean that specifies whether a Vf value is specified.
        /// </summary>
        public bool HasVf
        {
            get
            {
                // Check HasVf before reading Vf, since an empty formula has no value.
                return !_internalPinLevelSet.Vf.IsEmpty;
            }
        }

        /// <summary>
        /// PPMU Forcing Voltage(V).
        /// </summary>
        public double Vf
        {
            get
            {
                // Evaluated on every read; throws on a formula error.
                return _internalPinLevelSet.Vf.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether an If value is specified.
        /// </summary>
        public bool HasIf
        {
            get
            {
                return !_internalPinLevelSet.If.IsEmpty;
            }
        }

        /// <summary>
        /// PPMU Forcing Current (A).
        /// </summary>
        public double If
        {
            get
            {
                // Unit "A"; evaluated on each read, and throws on error.
                return _internalPinLevelSet.If.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether a Vch value is specified.
        /// </summary>
        public bool HasVch
        {
            get
            {
                return !_internalPinLevelSet.Vch.IsEmpty;
            }
        }

        /// <summary>
        /// PPMU High Clamp Voltage(V).
        /// </summary>
        public double Vch
        {
            get
            {
                // Evaluated on each read; throws on error.
                return _internalPinLevelSet.Vch.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether a Vcl value is specified.
        /// </summary>
        public bool HasVcl
        {
            get
            {
                return !_internalPinLevelSet.Vcl.IsEmpty;
            }
        }

        /// <summary>
        /// PPMU Low Clamp Voltage(V).
        /// </summary>
        public double Vcl
        {
            get
            {
                // Evaluated on each read; throws on error.
                return _internalPinLevelSet.Vcl.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether an IRange value is specified.
        /// </summary>
        public bool HasIRange
        {
            get
            {
                return !_internalPinLevelSet.IRange.IsEmpty;
            }
        }

        /// <summary>
        /// PPMU Current Range (A).
        /// </summary>
        public double IRange
        {
            get
            {
                // Unit "A"; evaluated on each read, and throws on error.
                return _internalPinLevelSet.IRange.GetFormulaValueThrowExceptionIfError();
            }
        }

    }
}
