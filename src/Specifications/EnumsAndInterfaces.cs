namespace NationalInstruments.Semiconductor.Specifications {
    /// <summary>
    /// DC power measurement sense.
    /// </summary>
    public enum DCPowerMeasurementSense {
        /// <summary>
        /// Sense was not specified.
        /// </summary>
        NotSpecified = -1,

        /// <summary>
        /// Local sense.
        /// </summary>
        Local = 1008,

        /// <summary>
        /// Remote sense.
        /// </summary>
        Remote = 1009,
    }

    /// <summary>
    /// Data source that is driven by output channels.
    /// </summary>
    public enum DataSource {
        /// <summary>
        /// Route channel to pattern data.
        /// </summary>
        Pattern = 3400,

        /// <summary>
        /// Route channel to the inverse of the pattern data.
        /// </summary>
        Inverted = 3401,

        /// <summary>
        /// Route channel to Low.
        /// </summary>
        Low = 3402,

        /// <summary>
        /// Route channel to High.
        /// </summary>
        High = 3403
    }

    /// <summary>
    /// Gets or sets the deembedding orientation.
    /// </summary>
    public enum DeembeddingOrientation {
        /// <summary>
        /// Port one is toward the DUT.
        /// </summary>
        Port1TowardDUT = 0,

        /// <summary>
        /// Port two is toward the DUT.
        /// </summary>
        Port2TowardDUT = 1,
    }

    /// <summary>
    /// Gets or sets the drive format.
    /// </summary>
    public enum DriveFormat {
        /// <summary>
        /// Standard Drive Off
        /// </summary>
        NonReturn = 1500,

        /// <summary>
        /// Standard Drive Off to Driver Low and Return
        /// </summary>
        ReturnToLow,

        /// <summary>
        /// Standard Drive Off to Driver High and Return
        /// </summary>
        ReturnToHigh,

        /// <summary>
        /// Standard Drive Off on Complimentary Pin
        /// </summary>
        SurroundByComplement
    }

    /// <summary>
    /// Gets or sets the edge multiplier.
    /// </summary>
    public enum EdgeMultiplier {
        /// <summary>
        /// 1x edge timing
        /// </summary>
        _1X = 1,

        /// <summary>
        /// 2x edge timing
        /// </summary>
        _2X
    }

    /// <summary>
    /// Gets or sets the relay position value.
    /// </summary>
    public enum RelayPositionValue {
        /// <summary>
        /// Open
        /// </summary>
        Open = 0,

        /// <summary>
        /// Closed
        /// </summary>
        Closed = 1,
    }

    /// <summary>
    /// Termination mode.
    /// </summary>
    public enum TerminationMode {
        /// <summary>
        /// Property was not specified.
        /// </summary>
        NotSpecified = -1,

        /// <summary>
        /// Using active load.
        /// </summary>
        ActiveLoad = 1200,

        /// <summary>
        /// Termination load is Vterm.
        /// </summary>
        Vterm = 1201,

        /// <summary>
        /// No termination load.
        /// </summary>
        HighZ = 1202
    }

    /// <summary>
    /// Gets or sets the compare mode.
    /// </summary>
    public enum CompareMode {
        /// <summary>
        /// Use strobe for compare timing
        /// </summary>
        Strobe = 1600,
    }

    /// <summary>
    /// Describes single connection in a pin map.
    /// Connection is a path between pin or relay name, instrument name and remote pin/site number.
    /// </summary>
    public interface IConnection {
        /// <summary>
        /// Pin or relay in connection.
        /// </summary>
        IGroupItem PinOrRelay { get; }

        /// <summary>
        /// Pin in connection.
        /// </summary>
        IPin Pin { get; }

        /// <summary>
        /// Relay in connection.
        /// </summary>
        IRelay Relay { get; }

        /// <summary>
        /// Instrument in connection.
        /// </summary>
        IInstrument Instrument { get; }

        /// <summary>
        /// Remote site number in connection.
        /// </summary>
        int SiteNumber { get; }

        /// <summary>
        /// Remote site numbers for this connection.
        /// </summary>
        int[] SiteNumbers { get; }

        /// <summary>
        /// Remote channel in connection.
        /// </summary>
        string Channel { get; }

        /// <summary>
        /// Gets the deembedding file path.
        /// </summary>
        string DeembeddingFilePath { get; }

        /// <summary>
        /// Gets the deembedding orientation.
        /// </summary>
        DeembeddingOrientation? DeembeddingOrientation { get; }

        /// <summary>
        /// Multiplexer in connection.
        /// </summary>
        IMultiplexer Multiplexer { get; }

        /// <summary>
        /// Switch Executive virtual device name in connection.
        /// </summary>
        ISwitchExecutiveVirtualDevice SwitchExecutiveVirtualDevice { get; }

        /// <summary>
        /// This is the name of the route associated with the connection.
        /// </summary>
        string RouteName { get; }
    }

    /// <summary>
    /// Describes digital pin level set.
    /// </summary>
    public interface IDigitalPinLevelSet {
        /// <summary>
        /// Name of the pin or pin group for the pin level set.
        /// </summary>
        string Pin { get; set; }

        /// <summary>
        /// Does the VIL field exist?
        /// </summary>
        bool HasVil { get; }

        /// <summary>
        /// VIL voltage level.
        /// </summary>
        double Vil { get; }

        /// <summary>
        /// Does the VIH field exist?
        /// </summary>
        bool HasVih { get; }

        /// <summary>
        /// VIH voltage level.
        /// </summary> 
        double Vih { get; }

        /// <summary>
        /// Does the VOL field exist?
        /// </summary>
        bool HasVol { get; }

        /// <summary>
        /// VOL voltage level.
        /// </summary>
        double Vol { get; }

        /// <summary>
        /// Does the VOH field exist?
        /// </summary>
        bool HasVoh { get; }

        /// <summary>
        /// VOH voltage level.
        /// </summary> 
        double Voh { get; }

        /// <summary>
        /// Does the VTERM field exist?
        /// </summary>
        bool HasVterm { get; }

        /// <summary>
        /// VTERM voltage level.
        /// </summary>
        double Vterm { get; }

        /// <summary>
        /// Does the IOL field exist?
        /// </summary>
        bool HasIol { get; }

        /// <summary>
        /// IOL current value.
        /// </summary>
        double Iol { get; }

        /// <summary>
        /// Does the IOH field exist?
        /// </summary>
        bool HasIoh { get; }

        /// <summary>
        /// IOH current value.
        /// </summary>
        double Ioh { get; }

        /// <summary>
        /// Does the VCOM field exist?
        /// </summary>
        bool HasVcom { get; }

        /// <summary>
        /// VCOM voltage level.
        /// </summary>
        double Vcom { get; }

        /// <summary>
        /// Termination mode.
        /// </summary>
        TerminationMode TerminationMode { get; set; }
    }

    /// <summary>
    /// Describes formula based digital pin level set.
    /// </summary>
    public interface IFormulaBasedDigitalPinLevelSet {
        /// <summary>
        /// Name of the pin or pin group for the pin level set.
        /// </summary>
        string Pin { get; set; }

        /// <summary>
        /// Gets or Sets the comment of this pin level set.
        /// </summary>
        /// <value>
        /// The comment of this pin level set.
        /// </value>
        string Comment { get; set; }

        /// <summary>
        /// VIL formula.
        /// </summary>
        Formula Vil { get; }

        /// <summary>
        /// VIH formula.
        /// </summary>
        Formula Vih { get; }

        /// <summary>
        /// VOL formula.
        /// </summary>
        Formula Vol { get; }

        /// <summary>
        /// VOH formula.
        /// </summary>
        Formula Voh { get; }

        /// <summary>
        /// VTERM formula.
        /// </summary>
        Formula Vterm { get; }

        /// <summary>
        /// IOL formula.
        /// </summary>
        Formula Iol { get; }

        /// <summary>
        /// IOH formula.
        /// </summary>
        Formula Ioh { get; }

        /// <summary>
        /// VCOM formula.
        /// </summary>
        Formula Vcom { get; }

        /// <summary>
        /// Termination mode.
        /// </summary>
        TerminationMode TerminationMode { get; set; }

        /// <summary>
        /// Sets the VIL field based on the formula specified.
        /// </summary>
        /// <param name="vilDefinition">The new value of VIL that will use the given formula.</param>
        void SetVil(string vilDefinition);

        /// <summary>
        /// Sets the VIH field based on the formula specified.
        /// </summary>
        /// <param name="vihDefinition">The new value of VIH that will use the given formula.</param>
        void SetVih(string vihDefinition);

        /// <summary>
        /// Sets the VOL field based on the formula specified.
        /// </summary>
        /// <param name="volDefinition">The new value of VOL that will use the given formula.</param>
        void SetVol(string volDefinition);

        /// <summary>
        /// Sets the VOH field based on the formula specified.
        /// </summary>
        /// <param name="vohDefinition">The new value of VOH that will use the given formula.</param>
        void SetVoh(string vohDefinition);

        /// <summary>
        /// Sets the VTERM field based on the formula specified.
        /// </summary>
        /// <param name="vtermDefinition">The new value of VTERM that will use the given formula.</param>
        void SetVterm(string vtermDefinition);

        /// <summary>
        /// Sets the IOL field based on the formula specified.
        /// </summary>
        /// <param name="iolDefinition">The new value of IOL that will use the given formula.</param>
        void SetIol(string iolDefinition);

        /// <summary>
        /// Sets the IOH field based on the formula specified.
        /// </summary>
        /// <param name="iohDefinition">The new value of IOH that will use the given formula.</param>
        void SetIoh(string iohDefinition);

        /// <summary>
        /// Sets the VCOM field based on the formula specified.
        /// </summary>
        /// <param name="vcomDefinition">The new value of VCOM that will use the given formula.</param>
        void SetVcom(string vcomDefinition);
    }

    /// <summary>
    /// Describes pin edge.
    /// </summary>
    public interface IPinEdge {
        /// <summary>
        /// Name of pin this timing applies to.
        /// </summary>
        string Pin { get; set; }

        /// <summary>
        /// Name of time set this edge applies to.
        /// </summary>
        string TimeSetReference { get; set; }

        /// <summary>
        /// Edge multiplier.
        /// </summary>
        EdgeMultiplier EdgeMultiplier { get; set; }

        /// <summary>
        /// Drive format.
        /// </summary>
        DriveFormat DriveFormat { get; set; }

        /// <summary>
        /// Drive On edge position.
        /// </summary>
        double DriveOn { get; }

        /// <summary>
        /// Drive Data edge position.
        /// </summary>
        double DriveData { get; }

        /// <summary>
        /// Drive Return edge position.
        /// Only valid for ReturnToHigh or ReturnToLow drive formats.
        /// </summary>
        double DriveReturn { get; }

        /// <summary>
        /// Drive Data 2 edge position.
        /// Only valid if EdgeMultiplier is 2x.
        /// </summary>
        double DriveData2 { get; }

        /// <summary>
        /// Drive Return2 edge position.
        /// Only valid for (ReturnToHigh or ReturnToLow drive format) and 2x edge multiplier.
        /// </summary>
        double DriveReturn2 { get; }

        /// <summary>
        /// Drive Off edge position.
        /// </summary>
        double DriveOff { get; }

        /// <summary>
        /// Compare Strobe edge position.
        /// </summary>
        double CompareStrobe { get; }

        /// <summary>
        /// Compare Strobe2 edge position.
        /// Only valid if EdgeMultiplier is 2x.
        /// </summary>
        double CompareStrobe2 { get; }

        /// <summary>
        /// Compare mode.
        /// </summary>
        CompareMode CompareMode { get; set; }

        /// <summary>
        /// Data source that should be driven by output channels.
        /// </summary>
        DataSource DataSource { get; set; }
    }

    /// <summary>
    /// Describes formula based pin edge.
    /// </summary>
    public interface IFormulaBasedPinEdge {
        /// <summary>
        /// Name of pin this timing applies to.
        /// </summary>
        string Pin { get; set; }

        /// <summary>
        /// Name of time set this edge applies to.
        /// </summary>
        string TimeSetReference { get; set; }

        /// <summary>
        /// Gets or Sets the comment of this edge.
        /// </summary>
        /// <value>
        /// The comment of this edge.
        /// </value>
        string Comment { get; set; }

        /// <summary>
        /// Edge multiplier.
        /// </summary>
        EdgeMultiplier EdgeMultiplier { get; set; }

        /// <summary>
        /// Drive format.
        /// </summary>
        DriveFormat DriveFormat { get; set; }

        /// <summary>
        /// Drive On edge position formula.
        /// </summary>
        Formula DriveOn { get; }

        /// <summary>
        /// Drive Data edge position formula.
        /// </summary>
        Formula DriveData { get; }

        /// <summary>
        /// Drive Return edge position formula.
        /// Only valid for ReturnToHigh or ReturnToLow drive formats.
        /// </summary>
        Formula DriveReturn { get; }

        /// <summary>
        /// Drive Data 2 edge position formula.
        /// Only valid if EdgeMultiplier is 2x.
        /// </summary>
        Formula DriveData2 { get; }

        /// <summary>
        /// Drive Return2 edge position formula.
        /// Only valid for (ReturnToHigh or ReturnToLow drive format) and 2x edge multiplier.
        /// </summary>
        Formula DriveReturn2 { get; }

        /// <summary>
        /// Drive Off edge position formula.
        /// </summary>
        Formula DriveOff { get; }

        /// <summary>
        /// Compare Strobe edge position formula.
        /// </summary>
        Formula CompareStrobe { get; }

        /// <summary>
        /// Compare Strobe2 edge position formula.
        /// Only valid if EdgeMultiplier is 2x.
        /// </summary>
        Formula CompareStrobe2 { get; }

        /// <summary>
        /// Compare mode.
        /// </summary>
        CompareMode CompareMode { get; set; }

        /// <summary>
        /// Data source that should be driven by output channels.
        /// </summary>
        DataSource DataSource { get; set; }

        /// <summary>
        /// Sets the Drive On edge based on the formula specified. 
        /// </summary>
        /// <param name="driveOnDefinition">Formula that defines the drive on delay value on the pin edge.</param>
        void SetDriveOn(string driveOnDefinition);

        /// <summary>
        /// Sets the Drive Data edge based on the formula specified. 
        /// </summary>
        /// <param name="driveDataDefinition">Formula that defines the drive data delay value on the pin edge.</param>
        void SetDriveData(string driveDataDefinition);

        /// <summary>
        /// Sets the Drive Return edge position based on the formula specified.
        /// Only valid for ReturnToHigh or ReturnToLow drive formats.
        /// </summary>
        void SetDriveReturn(string driveReturnDefinition);

        /// <summary>
        /// Sets the Drive Data 2 edge position based on the formula specified.
        /// Only valid if EdgeMultiplier is 2x.
        /// </summary>
        void SetDriveData2(string driveData2Definition);

        /// <summary>
        /// Sets the Drive Return2 edge position based on the formula specified.
        /// Only valid for (ReturnToHigh or ReturnToLow drive format) and 2x edge multiplier.
        /// </summary>
        void SetDriveReturn2(string driveReturn2Definition);

        /// <summary>
        /// Sets the Drive Off edge based on the formula specified. 
        /// </summary>
        /// <param name="driveOffDefinition">Formula that defines the drive off delay value on the pin edge.</param>
        void SetDriveOff(string driveOffDefinition);

        /// <summary>
        /// Sets the Compare Strobe edge based on the formula specified. 
        /// </summary>
        /// <param name="compareStrobeDefinition">Formula that defines the compare strobe delay value on the pin edge.</param>
        void SetCompareStrobe(string compareStrobeDefinition);

        /// <summary>
        /// Sets the Compare Strobe2 edge based on the formula specified. 
        /// Only valid if EdgeMultiplier is 2x.
        /// </summary>
        void SetCompareStrobe2(string compareStrobe2Definition);
    }

    /// <summary>
    /// Describes formula based pin levels sheet.
    /// </summary>
    public interface IFormulaBasedPinLevelsSheet {
        /// <summary>
        /// Name of sheet.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the comment of this pin levels sheet.
        /// </summary>
        /// <value>
        /// The comment of this pin levels sheet.
        /// </value>
        string Comment { get; }

        /// <summary>
        /// Collection of digital pin level sets.
        /// </summary>
        System.Collections.Generic.IEnumerable<IFormulaBasedDigitalPinLevelSet> DigitalPinLevelSets { get; }

        /// <summary>
        /// Collection of ppmu pin level sets.
        /// </summary>
        System.Collections.Generic.IEnumerable<IFormulaBasedPpmuPinLevelSet> PpmuPinLevelSets { get; }

        /// <summary>
        /// Collection of power pin level sets.
        /// </summary>
        System.Collections.Generic.IEnumerable<IFormulaBasedPowerPinLevelSet> PowerPinLevelSets { get; }
    }

    /// <summary>
    /// Describes formula based ppmu pin level set.
    /// </summary>
    public interface IFormulaBasedPpmuPinLevelSet {
        /// <summary>
        /// Name of the pin or pin group for the pin level set.
        /// </summary>
        string Pin { get; set; }

        /// <summary>
        /// Gets or Sets the comment of this pin level set.
        /// </summary>
        /// <value>
        /// The comment of this pin level set.
        /// </value>
        string Comment { get; set; }

        /// <summary>
        /// Vf level formula.
        /// </summary>
        Formula Vf { get; }

        /// <summary>
        /// If level formula.
        /// </summary>
        Formula If { get; }

        /// <summary>
        /// Vch level formula.
        /// </summary>
        Formula Vch { get; }

        /// <summary>
        /// Vcl level formula.
        /// </summary>
        Formula Vcl { get; }

        /// <summary>
        /// Irange formula.
        /// </summary>
        Formula IRange { get; }

        /// <summary>
        /// Sets the Vf level field based on the formula specified.
        /// </summary>
        /// <param name="definition">The new value of Vf level that will use the given formula.</param>
        void SetVf(string definition);

        /// <summary>
        /// Sets the If level field based on the formula specified.
        /// </summary>
        /// <param name="definition">The new value of If level that will use the given formula.</param>
        void SetIf(string definition);

        /// <summary>
        /// Sets the Vch level field based on the formula specified.
        /// </summary>
        /// <param name="definition">The new value of Vch level that will use the given formula.</param>
        void SetVch(string definition);

        /// <summary>
        /// Sets the Vcl level field based on the formula specified.
        /// </summary>
        /// <param name="definition">The new value of Vcl level that will use the given formula.</param>
        void SetVcl(string definition);

        /// <summary>
        /// Sets the Irange level field based on the formula specified.
        /// </summary>
        /// <param name="definition">The new value of Irange level that will use the given formula.</param>
        void SetIRange(string definition);
    }

    /// <summary>
    /// Describes formula based power pin level set.
    /// </summary>
    public interface IFormulaBasedPowerPinLevelSet {
        /// <summary>
        /// Name of the pin or pin group for the pin level set.
        /// </summary>
        string Pin { get; set; }

        /// <summary>
        /// Gets or Sets the comment of this pin level set.
        /// </summary>
        /// <value>
        /// The comment of this pin level set.
        /// </value>
        string Comment { get; set; }

        /// <summary>
        /// Vf level formula.
        /// </summary>
        Formula Vf { get; }

        /// <summary>
        /// Ic level formula.
        /// </summary>
        Formula Ic { get; }

        /// <summary>
        /// If level formula.
        /// </summary>
        Formula If { get; }

        /// <summary>
        /// Vc level formula.
        /// </summary>
        Formula Vc { get; }

        /// <summary>
        /// Irange formula.
        /// </summary>
        Formula IRange { get; }

        /// <summary>
        /// Vrange formula.
        /// </summary>
        Formula VRange { get; }

        /// <summary>
        /// DCPowerMeasurementSense.
        /// </summary>
        DCPowerMeasurementSense Sense { get; set; }

        /// <summary>
        /// Sets the Vf level field based on the formula specified.
        /// </summary>
        /// <param name="definition">The new value of Vf level that will use the given formula.</param>
        void SetVf(string definition);

        /// <summary>
        /// Sets the Ic level field based on the formula specified.
        /// </summary>
        /// <param name="definition">The new value of Ic level that will use the given formula.</param>
        void SetIc(string definition);

        /// <summary>
        /// Sets the If level field based on the formula specified.
        /// </summary>
        /// <param name="definition">The new value of If level that will use the given formula.</param>
        void SetIf(string definition);

        /// <summary>
        /// Sets the Vc level field based on the formula specified.
        /// </summary>
        /// <param name="definition">The new value of Vc level that will use the given formula.</param>
        void SetVc(string definition);

        /// <summary>
        /// Sets the Irange level field based on the formula specified.
        /// </summary>
        /// <param name="definition">The new value of Irange level that will use the given formula.</param>
        void SetIRange(string definition);

        /// <summary>
        /// Sets the Vrange level field based on the formula specified.
        /// </summary>
        /// <param name="definition">The new value of Vrange level that will use the given formula.</param>
        void SetVRange(string definition);
    }

    /// <summary>
    /// Describes formula based time set.
    /// </summary>
    public interface IFormulaBasedTimeSet {
        /// <summary>
        /// Name of sheet.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or Sets the comment of this time set.
        /// </summary>
        /// <value>
        /// The comment of this time set.
        /// </value>
        string Comment { get; set; }

        /// <summary>
        /// Period value formula.
        /// </summary>
        Formula Period { get; }

        /// <summary>
        /// Pin edges collection.
        /// </summary>
        System.Collections.Generic.IEnumerable<IFormulaBasedPinEdge> PinEdgeReferences { get; }

        /// <summary>
        /// Sets the Period value based on the formula specified. 
        /// </summary>
        /// <param name="periodDefinition">Formula that defines the period value.</param>
        void SetPeriod(string periodDefinition);
    }

    /// <summary>
    /// Describes formula based timing sheet.
    /// </summary>
    public interface IFormulaBasedTimingSheet {
        /// <summary>
        /// Name of sheet.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the comment of this timing sheet.
        /// </summary>
        /// <value>
        /// The comment of this timing sheet.
        /// </value>
        string Comment { get; }

        /// <summary>
        /// Pin edges collection.
        /// </summary>
        System.Collections.Generic.IEnumerable<IFormulaBasedPinEdge> PinEdges { get; }

        /// <summary>
        /// Time sets collection.
        /// </summary>
        System.Collections.Generic.IEnumerable<IFormulaBasedTimeSet> TimeSets { get; }
    }

    /// <summary>
    /// Describes a provider of formulas.
    /// </summary>
    public interface IFormulaProvider {
        /// <summary>
        /// Formula resolver that owns this provider.
        /// </summary>
        FormulaResolver OwningFormulaResolver { get; set; }

        /// <summary>
        /// Can the variables of this provider be referenced?
        /// </summary>
        bool VariablesAreReferenceable { get; }

        /// <summary>
        /// Formulas collection.
        /// </summary>
        System.Collections.Generic.IEnumerable<Formula> Formulas { get; }
    }

    /// <summary>
    /// Describes a formula reference.
    /// </summary>
    public interface IFormulaReference {
        /// <summary>
        /// Definition of the formula.
        /// </summary>
        string Definition { get; set; }

        /// <summary>
        /// Comment of the formula.
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Symbol of the formula including its namespace.
        /// </summary>
        string NamespacedSymbol { get; set; }

        /// <summary>
        /// Symbol of the formula.
        /// </summary>
        string Symbol { get; set; }

        /// <summary>
        /// Value of the formula.
        /// </summary>
        double Value { get; }

        /// <summary>
        /// Section of the formula.
        /// </summary>
        string Section { get; set; }
    }

    /// <summary>
    /// Describes pin levels sheet.
    /// </summary>
    public interface IPinLevelsSheet {
        /// <summary>
        /// Name of sheet.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Array of digital pin level sets.
        /// </summary>
        IDigitalPinLevelSet[] DigitalPinLevelSets { get; }

        /// <summary>
        /// Array of ppmu pin level sets.
        /// </summary>
        IPpmuPinLevelSet[] PpmuPinLevelSets { get; }

        /// <summary>
        /// Array of power pin level sets.
        /// </summary>
        IPowerPinLevelSet[] PowerPinLevelSets { get; }
    }

    /// <summary>
    /// Describes ppmu pin level set.
    /// </summary>
    public interface IPpmuPinLevelSet {
        /// <summary>
        /// Name of the pin or pin group for the pin level set.
        /// </summary>
        string Pin { get; set; }

        /// <summary>
        /// Does the Vf level field exist?
        /// </summary>
        bool HasVf { get; }

        /// <summary>
        /// Vf level value.
        /// </summary>
        double Vf { get; }

        /// <summary>
        /// Does the If level field exist?
        /// </summary>
        bool HasIf { get; }

        /// <summary>
        /// If level value.
        /// </summary>
        double If { get; }

        /// <summary>
        /// Does the Vch level field exist?
        /// </summary>
        bool HasVch { get; }

        /// <summary>
        /// Vch level value.
        /// </summary> 
        double Vch { get; }

        /// <summary>
        /// Does the Vcl level field exist?
        /// </summary>
        bool HasVcl { get; }

        /// <summary>
        /// Vcl level value.
        /// </summary>
        double Vcl { get; }

        /// <summary>
        /// Does the Irange level field exist?
        /// </summary>
        bool HasIRange { get; }

        /// <summary>
        /// Irange level value.
        /// </summary>
        double IRange { get; }
    }

    /// <summary>
    /// Describes power pin level set.
    /// </summary>
    public interface IPowerPinLevelSet {
        /// <summary>
        /// Name of the pin or pin group for the pin level set.
        /// </summary>
        string Pin { get; set; }

        /// <summary>
        /// Does the Vf level field exist?
        /// </summary>
        bool HasVf { get; }

        /// <summary>
        /// Vf level value.
        /// </summary>
        double Vf { get; }

        /// <summary>
        /// Does the Ic level field exist?
        /// </summary>
        bool HasIc { get; }

        /// <summary>
        /// Ic level value.
        /// </summary>
        double Ic { get; }

        /// <summary>
        /// Does the If level field exist?
        /// </summary>
        bool HasIf { get; }

        /// <summary>
        /// If level value.
        /// </summary>
        double If { get; }

        /// <summary>
        /// Does the Vc level field exist?
        /// </summary>
        bool HasVc { get; }

        /// <summary>
        /// Vc level value.
        /// </summary>
        double Vc { get; }

        /// <summary>
        /// Does the Irange level field exist?
        /// </summary>
        bool HasIRange { get; }

        /// <summary>
        /// Irange level value.
        /// </summary>
        double IRange { get; }

        /// <summary>
        /// Does the Vrange level field exist?
        /// </summary>
        bool HasVRange { get; }

        /// <summary>
        /// Vrange level value.
        /// </summary>
        double VRange { get; }

        /// <summary>
        /// DCPowerMeasurementSense.
        /// </summary>
        DCPowerMeasurementSense Sense { get; set; }
    }

    /// <summary>
    /// Describes time set.
    /// </summary>
    public interface ITimeSet {
        /// <summary>
        /// Name of sheet.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Period value.
        /// </summary>
        double Period { get; }

        /// <summary>
        /// Pin edges collection.
        /// </summary>
        IPinEdge[] PinEdgeReferences { get; }
    }

    /// <summary>
    /// Describes timing sheet.
    /// </summary>
    public interface ITimingSheet {
        /// <summary>
        /// Name of sheet.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Pin edges collection.
        /// </summary>
        IPinEdge[] PinEdges { get; }

        /// <summary>
        /// Time sets collection.
        /// </summary>
        ITimeSet[] TimeSets { get; }
    }

    /// <summary>
    /// DUT bring-up file loader.
    /// </summary>
    internal interface IDutBringupFileLoader {
        /// <summary>
        /// Loads a DUT bring-up file.
        /// </summary>
        /// <param name="dutBringupFilePath">Path of the DUT bring-up file.</param>
        FormulaBasedDutBringupConfiguration LoadDutBringupFile(string dutBringupFilePath);
    }

    /// <summary>
    /// Pin levels file loader.
    /// </summary>
    internal interface IPinLevelsFileLoader {
        /// <summary>
        /// Loads the formula based pin level sheets of a pin levels file.
        /// </summary>
        /// <param name="pinLevelsFilePath">Path of the pin levels file.</param>
        System.Collections.Generic.IEnumerable<IFormulaBasedPinLevelsSheet> LoadPinLevelsFile(string pinLevelsFilePath);

        /// <summary>
        /// Loads the formula based pin level sheets from a stream.
        /// </summary>
        /// <param name="pinLevelsFileStream">Stream of the pin levels file.</param>
        System.Collections.Generic.IEnumerable<IFormulaBasedPinLevelsSheet> LoadPinLevelsFile(System.IO.Stream pinLevelsFileStream);
    }

    /// <summary>
    /// Pin map loader.
    /// </summary>
    internal interface IPinMapLoader {
        /// <summary>
        /// Loads a pin map from a path.
        /// </summary>
        /// <param name="pinMapPath">Path of the pin map file.</param>
        PinMap LoadPinMap(string pinMapPath);

        /// <summary>
        /// Loads a pin map from a stream.
        /// </summary>
        /// <param name="pinMapStream">Stream of the pin map file.</param>
        PinMap LoadPinMap(System.IO.Stream pinMapStream);
    }

    /// <summary>
    /// Specifications file loader.
    /// </summary>
    internal interface ISpecificationsFileLoader {
        /// <summary>
        /// Loads a specifications file.
        /// </summary>
        /// <param name="specsFilePath">Path of the specifications file.</param>
        Specifications LoadSpecificationsFile(string specsFilePath);
    }

    /// <summary>
    /// TDR file loader.
    /// </summary>
    internal interface ITdrFileLoader {
        /// <summary>
        /// Loads a TDR file.
        /// </summary>
        /// <param name="tdrFilePath">Path of the TDR file.</param>
        TdrConfiguration LoadTdrFile(string tdrFilePath);
    }

    /// <summary>
    /// Timing file loader.
    /// </summary>
    internal interface ITimingFileLoader {
        /// <summary>
        /// Loads the formula based timing sheets of a timing file.
        /// </summary>
        /// <param name="timingFilePath">Path of the timing file.</param>
        System.Collections.Generic.IEnumerable<IFormulaBasedTimingSheet> LoadTimingFile(string timingFilePath);
    }
}
