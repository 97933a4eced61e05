using NationalInstruments.Semiconductor.Specifications.Properties;

namespace NationalInstruments.Semiconductor.Specifications
{
    ///<summary>
    /// Provides a container class to store timing sheet information for a pin.  This class provides updated attributes for
    /// DriveOn, DriveData, DriveReturn, DriveData2, DriveReturn2, DriveOff, CompareStrobe, and CompareStrobe2 as formulas.
    ///</summary>
    public class FormulaBasedPinEdge : IFormulaBasedPinEdge
    {
        /// <summary>
        /// These fields are never reassigned. The Set methods change a Formula's Definition in
        /// place, so a Formula obtained from a getter stays the live one for that edge.
        /// </summary>
        private readonly Formula _driveOn;
        private readonly Formula _driveData;
        private readonly Formula _driveReturn;
        private readonly Formula _driveData2;
        private readonly Formula _driveReturn2;
        private readonly Formula _driveOff;
        private readonly Formula _compareStrobe;
        private readonly Formula _compareStrobe2;

        /// <summary>
        /// Constructor that only initializes pin, time set reference, and comment properties.
        /// </summary>
        /// <param name="pin">The pin of the pin edge.</param>
        /// <param name="timeSetReference">
        /// The TimeSet; if defined at the DutBringupSheet level, this must match the
        /// <see cref="IDutBringupSheet.DefaultTimeSet">DutBringupSheet.DefaultTimeSet</see>.
        /// </param> 
        /// <param name="comment">XML comments for this pin edge.</param>
        public FormulaBasedPinEdge(
                    string pin,
                    string timeSetReference,
                    string comment
            )
        {
            Pin = pin;
            TimeSetReference = timeSetReference;
            // Only Comment is turned from null into empty. Pin and TimeSetReference are stored as
            // given, null included.
            Comment = comment ?? string.Empty;
            // All eight timing formulas are built with the same arguments, so edges differ only in
            // the definitions set later.
            _driveOn = new Formula(false, false, "s");
            _driveData = new Formula(false, false, "s");
            _driveReturn = new Formula(false, false, "s");
            _driveData2 = new Formula(false, false, "s");
            _driveReturn2 = new Formula(false, false, "s");
            _driveOff = new Formula(false, false, "s");
            _compareStrobe = new Formula(false, false, "s");
            _compareStrobe2 = new Formula(false, false, "s");
            // These defaults are 1X and NonReturn. With them, a PinEdge wrapper throws on
            // DriveReturn, DriveData2, DriveReturn2 and CompareStrobe2 until the format or
            // multiplier is changed.
            EdgeMultiplier = EdgeMultiplier._1X;
            DriveFormat = DriveFormat.NonReturn;
            CompareMode = CompareMode.Strobe;
            DataSource = DataSource.Pattern;
        }

        /// <summary>
        /// Constructor that initializes pin, time set reference, comment, drive format, driveOn, driveData, driveReturn, driveOff, compareStrobe, and dataSource.
        /// </summary>
        /// <param name="pin">The pin of the pin edge.</param>
        /// <param name="timeSetReference">
        /// The TimeSet; if defined at the DutBringupSheet level, this must match the
        /// <see cref="IDutBringupSheet.DefaultTimeSet">DutBringupSheet.DefaultTimeSet</see>.
        /// </param> 
        /// <param name="comment">XML comments for this pin edge.</param>
        /// <param name="driveFormat">Determines whether the driver format is non-return (aka NR, RZ, or DNRZ), return-to-high, or return-to-low.</param>
        /// <param name="driveOn">The Lua formula that determines the time (in seconds) corresponding to the beginning of the pattern period covered by the timing edge. Must be greater than or equal to zero; one is typical for DNRZ patterns.</param>
        /// <param name="driveData">The Lua formula that determines the time (in seconds) at which the driver switches from its off state to its on state. Must be greater than or equal to {<see cref="IPinEdge.DriveOn">DriveOn</see> }</param>
        /// <param name="driveReturn">The Lua formula that Determines the time (in seconds) at which the driver switches from its current state to its return state. Must not be set in non-return mode. Must be less than or equal to OFF.</param>
        /// <param name="driveOff">The Lua formula that Determines the time (in seconds) at which the driver switches from its input state to its off state. Must be greater than or equal to <see cref="IPinEdge.DriveReturn">DriveReturn</see>. Must be greater than <see cref="IPinEdge.DriveData">DriveData</see> in non-return mode.</param>
        /// <param name="compareStrobe">The Lua formula that determines the time (in seconds) at which the pattern data, as output by the driver, is sampled for comparison with the expected result. Must be greater than or equal to <see cref="IPinEdge.DriveOn">DriveOn</see>.</param>
        /// <param name="dataSource">Specifies whether the information for the pin is driven by the pattern or by an instrument .</param>
        public FormulaBasedPinEdge(
                    string pin,
                    string timeSetReference,
                    string comment,
                    DriveFormat driveFormat,
                    string driveOn,
                    string driveData,
                    string driveReturn,
                    string driveOff,
                    string compareStrobe,
                    DataSource dataSource
            ) : this(pin, timeSetReference, comment)
        {
            // No Set method consults DriveFormat. A Return formula passed together with NonReturn
            // is still stored, and only the PinEdge.DriveReturn getter refuses to read it.
            DriveFormat = driveFormat;
            // The 2X formulas are not touched here. They keep whatever definition the Formula
            // constructor gave them.
            SetDriveOn(driveOn);
            SetDriveData(driveData);
            SetDriveReturn(driveReturn);
            SetDriveOff(driveOff);
            SetCompareStrobe(compareStrobe);
            DataSource = dataSource;
        }

        /// <summary>
        /// Constructor that initializes all PinEdge properties.
        /// </summary>
        /// <param name="pin">The pin of the pin edge.</param>
        /// <param name="timeSetReference">
        /// The TimeSet; if defined at the DutBringupSheet level, this must match the
        /// <see cref="IDutBringupSheet.DefaultTimeSet">DutBringupSheet.DefaultTimeSet</see>.
        /// </param> 
        /// <param name="comment">XML comments for this pin edge.</param>
        /// <param name="edgeMultiplier">Defines whether the timing is per-edge or per-cycle.</param>
        /// <param name="driveFormat">Determines whether the driver format is non-return (aka NR, RZ, or DNRZ), return-to-high, or return-to-low.</param>
        /// <param name="driveOn">The Lua formula that determines the time (in seconds) corresponding to the beginning of the pattern period covered by the timing edge. Must be greater than or equal to zero; one is typical for DNRZ patterns.</param>
        /// <param name="driveData">The Lua formula that determines the time (in seconds) at which the driver switches from its off state to its on state. Must be greater than or equal to {<see cref="IPinEdge.DriveOn">DriveOn</see> }</param>
        /// <param name="driveReturn">The Lua formula that Determines the time (in seconds) at which the driver switches from its current state to its return state. Must not be set in non-return mode. Must be less than or equal to OFF.</param>
        /// <param name="driveData2">The Lua formula that defines The second attribute the Pin Edge defines. Defines second of the two alternating state. must be defined if {<see cref="IPinEdge.EdgeMultiplier">EdgeMultiplier</see>} = 2X. Must be a valid pin state for each pin! Omit for one alternating state. Must not be defined in non-return mode. Must not occur before <see cref="IPinEdge.DriveData">DriveData</see></param>
        /// <param name="driveReturn2">The Lua formula that defines the second attribute the Pin Edge defines. Defines second of the two alternating returns. must be defined if {<see cref="IPinEdge.EdgeMultiplier">EdgeMultiplier</see>} = 2X. Must be a valid pin state for each pin! Omit for one alternating return. Must not be defined in non-return mode.</param>
        /// <param name="driveOff">The Lua formula that Determines the time (in seconds) at which the driver switches from its input state to its off state. Must be greater than or equal to <see cref="IPinEdge.DriveReturn">DriveReturn</see>. Must be greater than <see cref="IPinEdge.DriveData">DriveData</see> in non-return mode.</param>
        /// <param name="compareStrobe">The Lua formula that determines the time (in seconds) at which the pattern data, as output by the driver, is sampled for comparison with the expected result. Must be greater than or equal to <see cref="IPinEdge.DriveOn">DriveOn</see>.</param>
        /// <param name="compareStrobe2">The Lua formula that defines the second compare strobe. Must be defined only for 2x mode. If not defined, the field is the same as <see cref="IPinEdge.CompareStrobe">CompareStrobe</see>. Must be greater than the first compare strobe.</param>
        /// <param name="dataSource">Specifies whether the information for the pin is driven by the pattern or by an instrument .</param>
        public FormulaBasedPinEdge(string pin,
                                                string timeSetReference,
                                                string comment,
                                                EdgeMultiplier edgeMultiplier,
                                            DriveFormat driveFormat,
                                            string driveOn,
                                            string driveData,
                                            string driveReturn,
                                            string driveData2,
                                            string driveReturn2,
                                            string driveOff,
                                            string compareStrobe,
                                            string compareStrobe2,
                                            DataSource dataSource
                                                    )
            : this(pin, timeSetReference, comment, driveFormat, driveOn, driveData, driveReturn, driveOff, compareStrobe, dataSource)
        {
            // The chained constructor has already run with EdgeMultiplier at 1X, and it is
            // overwritten only now. That is harmless because no Set method reads the multiplier.
            EdgeMultiplier = edgeMultiplier;
            // The 2X formulas are stored whatever the multiplier or format is. The checks against
            // them happen only when PinEdge reads them.
            SetDriveData2(driveData2);
            SetDriveReturn2(driveReturn2);
            SetCompareStrobe2(compareStrobe2);
        }

        #region Formula Properties

        /// <summary>
        /// The pin of the pin edge.
        /// </summary>
        public string Pin
        {
            get;
            set;
        }

        /// <summary>
        /// The TimeSet; if defined at the DutBringupSheet level, this must match the <see cref="IDutBringupSheet.DefaultTimeSet">DutBringupSheet.DefaultTimeSet</see>.
        /// </summary>
        public string TimeSetReference
        {
            get;
            set;
        }

        /// <summary>
        /// XML comments for this pin edge.
        /// </summary>
        public string Comment
        {
            get;
            set;
        }

        /// <summary>
        /// Defines whether the timing is per-edge or per-cycle.
        /// </summary>
        public EdgeMultiplier EdgeMultiplier
        {
            // This can be changed after the formulas are set, and nothing re-checks the 2X
            // formulas against the new value. PinEdge applies the multiplier only at read time.
            get;
            set;
        }

        /// <summary>
        /// Determines whether the driver format is non-return (aka NR, RZ, or DNRZ), return-to-high, or return-to-low;
        /// </summary>
        public DriveFormat DriveFormat
        {
            // Like EdgeMultiplier, this can be changed at any time without touching the stored
            // formulas. The next PinEdge read uses the new value.
            get;
            set;
        }

        /// <summary>
        /// Sets the Lua formula that determines the time (in seconds) corresponding to the beginning of the pattern period covered by the timing edge. Must be greater than or equal to zero; one is typical for DNRZ patterns.
        /// </summary>
        public Formula DriveOn
        {
            get
            {
                return _driveOn;
            }
        }

        /// <summary>
        /// Sets Lua formula that determines the time (in seconds) corresponding to the beginning of the pattern period covered
        /// by the timing edge. Must be greater than or equal to zero; one is typical for DNRZ patterns.
        /// </summary>
        /// <param name="driveOnDefinition"> Definition to be set.</param>
        public void SetDriveOn(string driveOnDefinition)
        {
            // Formulas can be set in any order. Ordering rules between edges, such as DriveData
            // not before DriveOn, are not enforced by these setters.
            SetPinEdgeFormula(DriveOn, driveOnDefinition);
        }

        /// <summary>
        /// The Lua formula that determines the time (in seconds) at which the driver switches from its off state to its on state. Must be greater than or equal to {<see cref="IPinEdge.DriveOn">DriveOn</see> }
        /// </summary>
        public Formula DriveData
        {
            get
            {
                return _driveData;
            }
        }

        /// <summary>
        /// Sets Lua formula that determines the time (in seconds) at which the driver switches from its off state to its on state.
        /// Must be greater than or equal to {<see cref="IPinEdge.DriveOn">DriveOn</see> }
        /// </summary>
        /// <param name="driveDataDefinition"> Definition to be set.</param>
        public void SetDriveData(string driveDataDefinition)
        {
            SetPinEdgeFormula(DriveData, driveDataDefinition);
        }

        /// <summary>
        /// The Lua formula that Determines the time (in seconds) at which the driver switches from its current state to its return state. Must not be set in non-return mode. Must be less than or equal to OFF.
        /// </summary>
        public Formula DriveReturn
        {
            get
            {
                return _driveReturn;
            }
        }

        /// <summary>
        /// Sets Lua formula that determines the time (in seconds) at which the driver switches from its current state to its return state. 
        /// Must not be set in non-return mode. Must be less than or equal to OFF.
        /// </summary>
        /// <param name="driveReturnDefinition"> Definition to be set.</param>
        public void SetDriveReturn(string driveReturnDefinition)
        {
            SetPinEdgeFormula(DriveReturn, driveReturnDefinition);
        }

        /// <summary>
        /// The Lua formula that defines The second attribute the Pin Edge defines. Defines second of the two alternating state. must be defined if {<see cref="IPinEdge.EdgeMultiplier">EdgeMultiplier</see>} = 2X. Must be a valid pin state for each pin! Omit for one alternating state. Must not be defined in non-return mode. Must not occur before <see cref="IPinEdge.DriveData">DriveData</see>
        /// </summary>
        public Formula DriveData2
        {
            get
            {
                return _driveData2;
            }
        }

        /// <summary>
        /// Sets The second attribute the Pin Edge defines. Defines second of the two alternating state. must be defined if {<see cref="IPinEdge.EdgeMultiplier">EdgeMultiplier</see>} = 2X.
        /// Must be a valid pin state for each pin! Omit for one alternating state. Must not be defined in non-return mode. 
        /// Must not occur before <see cref="IPinEdge.DriveData">DriveData</see>.
        /// </summary>
        /// <param name="driveData2Definition"> Definition to be set.</param>
        public void SetDriveData2(string driveData2Definition)
        {
            SetPinEdgeFormula(DriveData2, driveData2Definition);
        }

        /// <summary>
        /// The Lua formula that defines the second attribute the Pin Edge defines. Defines second of the two alternating returns. must be defined if {<see cref="IPinEdge.EdgeMultiplier">EdgeMultiplier</see>} = 2X. Must be a valid pin state for each pin! Omit for one alternating return. Must not be defined in non-return mode.
        /// </summary>
        public Formula DriveReturn2
        {
            get
            {
                return _driveReturn2;
            }
        }

        /// <summary>
        /// Sets the second attribute the Pin Edge defines. Defines second of the two alternating returns. must be defined if {<see cref="IPinEdge.EdgeMultiplier">EdgeMultiplier</see>} = 2X.
        /// Must be a valid pin state for each pin! Omit for one alternating return. Must not be defined in non-return mode.
        /// </summary>
        /// <param name="driveReturn2Definition"> Definition to be set.</param>
        public void SetDriveReturn2(string driveReturn2Definition)
        {
            SetPinEdgeFormula(DriveReturn2, driveReturn2Definition);
        }

        /// <summary>
        /// The Lua formula that Determines the time (in seconds) at which the driver switches from its input state to its off state. Must be greater than or equal to <see cref="IPinEdge.DriveReturn">DriveReturn</see>. Must be greater than <see cref="IPinEdge.DriveData">DriveData</see> in non-return mode.
        /// </summary>
        public Formula DriveOff
        {
            get
            {
                return _driveOff;
            }
        }

        /// <summary>
        /// Sets the Lua formula that Determines the time (in seconds) at which the driver switches from its input state to its off state. 
        /// Must be greater than or equal to <see cref="IPinEdge.DriveReturn">DriveReturn</see>. 
        /// Must be greater than <see cref="IPinEdge.DriveData">DriveData</see> in non-return mode.
        /// </summary>
        /// <param name="driveOffDefinition"> Definition to be set.</param>
        public void SetDriveOff(string driveOffDefinition)
        {
            SetPinEdgeFormula(DriveOff, driveOffDefinition);
        }

        /// <summary>
        /// The Lua formula that determines the time (in seconds) at which the pattern data, as output by the driver, is sampled for comparison with the expected result . Must be greater than or equal to <see cref="IPinEdge.DriveOn">DriveOn</see>.
        /// </summary>
        public Formula CompareStrobe
        {
            get
            {
                return _compareStrobe;
            }
        }

        /// <summary>
        /// Sets the Lua formula that determines the time (in seconds) at which the pattern data, as output by the driver, is sampled for comparison with the expected result . 
        /// Must be greater than or equal to <see cref="IPinEdge.DriveOn">DriveOn</see>.
        /// </summary>
        /// <param name="compareStrobeDefinition"> Definition to be set.</param>
        public void SetCompareStrobe(string compareStrobeDefinition)
        {
            SetPinEdgeFormula(CompareStrobe, compareStrobeDefinition);
        }

        /// <summary>
        /// The Lua formula lthat defines the second compare strobe. Must be defined only for 2x mode. If not defined, the field is the same as <see cref="IPinEdge.CompareStrobe">CompareStrobe</see>. Must be greater than the first compare strobe.
        /// </summary>
        public Formula CompareStrobe2
        {
            get
            {
                return _compareStrobe2;
            }
        }

        /// <summary>
        /// Sets the Lua formula that defines the second compare strobe. Must be defined only for 2x mode. If not defined, the field is the same as <see cref="IPinEdge.CompareStrobe">CompareStrobe</see>. Must be greater than the first compare strobe.
        /// </summary>
        /// <param name="compareStrobe2Definition"> Definition to be set.</param>
        public void SetCompareStrobe2(string compareStrobe2Definition)
        {
            SetPinEdgeFormula(CompareStrobe2, compareStrobe2Definition);
        }

        /// <summary>
        /// Sets Lua formula used to define timing for the pin edges. 
        /// </summary>
        private void SetPinEdgeFormula(Formula formula, string definition)
        {
            // This assigns into the existing Formula instead of replacing it, which the readonly
            // fields require. References already handed out by the getters therefore see the new
            // definition.
            formula.Definition = definition;
        }

        /// <summary>
        /// Determines whether the acquisitions should be made at the compare strobe or disabled.
        /// </summary>
        public CompareMode CompareMode
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether the information for the pin is driven by the pattern or by an instrument .
        /// </summary>
        public DataSource DataSource
        {
            get;
            set;
        }
        #endregion
    }
}
