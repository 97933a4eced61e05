namespace NationalInstruments.Semiconductor.Specifications 
{ 
    /// <summary>
    /// Provides definition of a set of levels to be used by an instrument to drive or sense a particular PMU pin.
    /// </summary>
    public class PowerPinLevelSet : IPowerPinLevelSet
    {
        /// <summary>
        /// Every property reads and writes through this wrapped set, which may be shared with other
        /// holders.
        /// </summary>
        private readonly IFormulaBasedPowerPinLevelSet _internalPinLevelSet;

        /// <summary>
        /// Creates a new instance of the NationalInstruments.Semiconductor.Specifications.PowerPinLevelSet class.
        /// </summary>
        public PowerPinLevelSet(IFormulaBasedPowerPinLevelSet internalPinLevelSet)
        {
            // No null check is made; a null argument only fails on first use.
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
        /// DC Power supply forcing voltage (V).
        /// </summary>
        public double Vf
        {
            get
            {
                // The formula is evaluated on every read and throws on error rather than returning
                // a default.
                return _internalPinLevelSet.Vf.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether an Ic value is specified.
        /// </summary>
        public bool HasIc
        {
            get
            {
                return !_internalPinLevelSet.Ic.IsEmpty;
            }
        }

        /// <summary>
        /// DC Power supply current limit/clamp (A).
        /// </summary>
        public double Ic
        {
            get
            {
                // The wrapped formula uses unit "A"; evaluated on each read, and throws if
                // evaluation fails.
                return _internalPinLevelSet.Ic.GetFormulaValueThrowExceptionIfError();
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
        /// DC Power supply measure current limit/clamp (A).
        /// </summary>
        public double If
        {
            get
            {
                // Evaluated on each read with unit "A"; throws if evaluation fails.
                return _internalPinLevelSet.If.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether a Vc value is specified.
        /// </summary>
        public bool HasVc
        {
            get
            {
                return !_internalPinLevelSet.Vc.IsEmpty;
            }
        }

        /// <summary>
        /// DC Power supply voltage limit/clamp (V).
        /// </summary>
        public double Vc
        {
            get
            {
                // Evaluated on each read; throws if evaluation fails.
                return _internalPinLevelSet.Vc.GetFormulaValueThrowExceptionIfError();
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
        /// DC Power supply current range/clamp (A).
        /// </summary>
        public double IRange
        {
            get
            {
                // Evaluated on each read; throws if evaluation fails.
                return _internalPinLevelSet.IRange.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Boolean that specifies whether a VRange value is specified.
        /// </summary>
        public bool HasVRange
        {
            get
            {
                return !_internalPinLevelSet.VRange.IsEmpty;
            }
        }

        /// <summary>
        /// DC Power supply voltage (V).
        /// </summary>
        public double VRange
        {
            get
            {
                // Evaluated on each read; throws if evaluation fails.
                return _internalPinLevelSet.VRange.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Specifies if remote or local sense is used.
        /// </summary>
        public DCPowerMeasurementSense Sense
        {
            get
            {
                // Sense is a plain enum on the wrapped set, not a formula.
                return _internalPinLevelSet.Sense;
            }
            set
            {
                _internalPinLevelSet.Sense = value;
            }
        }
    }
}
