using System;
using NationalInstruments.Semiconductor.Specifications.Properties;

namespace NationalInstruments.Semiconductor.Specifications
{
    ///<summary>
    /// Represents a TimingSheet PinEdge element
    ///</summary>
    public class PinEdge : IPinEdge
    {
        /// <summary>
        /// Holds a reference to the edge, not a copy, so every setter below writes straight through
        /// to it and every getter sees its later changes.
        /// </summary>
        private readonly IFormulaBasedPinEdge _internalPinEdge;

        /// <summary>
        /// Constructor only initializing an internalPinEdge property
        /// </summary>
        /// <param name="internalPinEdge">An InternalPinEdge</param>
        public PinEdge(IFormulaBasedPinEdge internalPinEdge)
        {
            // A null edge is accepted here and only fails with a NullReferenceException at the
            // first member access.
            _internalPinEdge = internalPinEdge;
        }

        /// <summary>
        /// The pin of the pin edge.
        /// </summary>
        public string Pin
        {
            get { return _internalPinEdge.Pin; }
            set { _internalPinEdge.Pin = value; }
        }

        /// <summary>
        /// The TimeSet; if defined at the DutBringupSheet level, this must match the <see cref="IDutBringupSheet.DefaultTimeSet">DutBringupSheet.DefaultTimeSet</see>.
        /// </summary>
        public string TimeSetReference
        {
            get { return _internalPinEdge.TimeSetReference; }
            set { _internalPinEdge.TimeSetReference = value; }
        }

        /// <summary>
        /// Defines whether the timing is per-edge or per-cycle.
        /// </summary>
        public EdgeMultiplier EdgeMultiplier
        {
            get { return _internalPinEdge.EdgeMultiplier; }
            set { _internalPinEdge.EdgeMultiplier = value; }
        }

        /// <summary>
        /// Determines whether the driver format is non-return (aka NR, RZ, or DNRZ), return-to-high, or return-to-low;
        /// </summary>
        public DriveFormat DriveFormat
        {
            get { return _internalPinEdge.DriveFormat; }
            set { _internalPinEdge.DriveFormat = value; }
        }

        /// <summary>
        /// The time (in seconds) corresponding to the beginning of the pattern period covered by the timing edge. Must be greater than or equal to zero; one is typical for DNRZ patterns.
        /// </summary>
        public double DriveOn { get { return _internalPinEdge.DriveOn.GetFormulaValueThrowExceptionIfError(); } }

        /// <summary>
        /// The time (in seconds) at which the driver switches from its off state to its on state. Must be greater than or equal to {<see cref="IPinEdge.DriveOn">DriveOn</see> }
        /// </summary>
        public double DriveData { get { return _internalPinEdge.DriveData.GetFormulaValueThrowExceptionIfError(); } }

        /// <summary>
        /// The time (in seconds) at which the driver switches from its current state to its return state. Must not be set in non-return mode. Must be less than or equal to OFF.
        /// </summary>
        public double DriveReturn
        {
            get
            {
                // This check runs before the formula is evaluated, so a non-return edge never
                // evaluates its Return formula, even one that is defined or would raise an error.
                if (DriveFormat == DriveFormat.NonReturn) throw new InvalidOperationException(Resources.CannotGetDriveReturnWithNonReturnFormat);
                return _internalPinEdge.DriveReturn.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// The second attribute the Pin edge defines. Defines second of the two alternating state. must be defined if {<see cref="IPinEdge.EdgeMultiplier">EdgeMultiplier</see>} = 2X. Must be a valid pin state for each pin! Omit for one alternating state. Must not be defined in non-return mode. Must not occur before <see cref="IPinEdge.DriveData">DriveData</see>
        /// </summary>
        public double DriveData2
        {
            get
            {
                // This relies on the enum's order: any multiplier ordered below _2X is refused,
                // and _2X or anything above it passes. No drive-format check is made here.
                if (EdgeMultiplier < EdgeMultiplier._2X) throw new InvalidOperationException(Resources.CannotGet2xEdgeWith1xEdgeSet);
                return _internalPinEdge.DriveData2.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// The second attribute the Pin edge defines. Defines second of the two alternating returns. must be defined if {<see cref="IPinEdge.EdgeMultiplier">EdgeMultiplier</see>} = 2X. Must be a valid pin state for each pin! Omit for one alternating return. Must not be defined in non-return mode.
        /// </summary>
        public double DriveReturn2
        {
            get
            {
                // The multiplier is checked before the format. So a 1X non-return edge reports the
                // 2X message, not the non-return one.
                if (EdgeMultiplier < EdgeMultiplier._2X) throw new InvalidOperationException(Resources.CannotGet2xEdgeWith1xEdgeSet);
                if (DriveFormat == DriveFormat.NonReturn) throw new InvalidOperationException(Resources.CannotGetDriveReturn2WithNonReturnFormat);
                return _internalPinEdge.DriveReturn2.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// The time (in seconds) at which the driver switches from its input state to its off state. Must be greater than or equal to <see cref="IPinEdge.DriveReturn">DriveReturn</see>. Must be greater than <see cref="IPinEdge.DriveData">DriveData</see> in non-return mode.
        /// </summary>
        public double DriveOff { get { return _internalPinEdge.DriveOff.GetFormulaValueThrowExceptionIfError(); } }

        /// <summary>
        /// The time (in seconds) at which the pattern data, as output by the driver, is sampled for comparison with the expected result . Must be greater than or equal to <see cref="IPinEdge.DriveOn">DriveOn</see>.
        /// </summary>
        public double CompareStrobe { get { return _internalPinEdge.CompareStrobe.GetFormulaValueThrowExceptionIfError(); } }

        /// <summary>
        /// The second compare strobe. Must be defined only for 2x mode. If not defined, the field is the same as <see cref="IPinEdge.CompareStrobe">CompareStrobe</see>. Must be greater than the first compare strobe.
        /// </summary>
        public double CompareStrobe2
        {
            get
            {
                if (EdgeMultiplier < EdgeMultiplier._2X) throw new InvalidOperationException(Resources.CannotGet2xEdgeWith1xEdgeSet);
                // Only the multiplier is checked. The drive format does not matter for the second
                // strobe.
                return _internalPinEdge.CompareStrobe2.GetFormulaValueThrowExceptionIfError();
            }
        }

        /// <summary>
        /// Determines whether the acquisitions should be made at the compare strobe or disabled.
        /// </summary>
        public CompareMode CompareMode
        {
            get { return _internalPinEdge.CompareMode; }
            set { _internalPinEdge.CompareMode = value; }
        }

        /// <summary>
        /// Specifies whether the information for the pin is driven by the pattern or by an instrument .
        /// </summary>
        public DataSource DataSource
        {
            get { return _internalPinEdge.DataSource; }
            set { _internalPinEdge.DataSource = value; }
        }
    }
}
