namespace NationalInstruments.Semiconductor.Specifications {
    /// <summary>
    /// Describes pin map.
    /// </summary>
    public interface IPinMap {
        /// <summary>
        /// Instruments defined in the pin map.
        /// </summary>
        System.Collections.Generic.IEnumerable<IInstrument> GetInstruments { get; }

        /// <summary>
        /// Pins defined in the pin map.
        /// </summary>
        System.Collections.Generic.IEnumerable<IPin> GetPins { get; }

        /// <summary>
        /// Pin groups defined in the pin map.
        /// </summary>
        System.Collections.Generic.IEnumerable<IPinGroup> GetPinGroups { get; }

        /// <summary>
        /// Sites defined in the pin map.
        /// </summary>
        System.Collections.Generic.IEnumerable<int> GetSites { get; }

        /// <summary>
        /// Pin connections defined in the pin map.
        /// </summary>
        System.Collections.Generic.IEnumerable<IConnection> GetPinConnections { get; }

        /// <summary>
        /// Relay connections defined in the pin map.
        /// </summary>
        System.Collections.Generic.IEnumerable<IConnection> GetRelayConnections { get; }

        /// <summary>
        /// All connections defined in the pin map.
        /// </summary>
        System.Collections.Generic.IEnumerable<IConnection> GetAllConnections { get; }

        /// <summary>
        /// Gets all pins connected to instruments of the supplied type.
        /// </summary>
        /// <typeparam name="T">Instrument type to search for pin connections against.</typeparam>
        /// <returns>Returns all pins connected to instruments of the supplied type.</returns>
        System.Collections.Generic.HashSet<IPin> PinsConnectedToInstrumentsOfType<T>() where T : class, IInstrument;

        /// <summary>
        /// Gets a list of all pins connected to instruments of the supplied type.
        /// </summary>
        /// <param name="dutPinsOnly">Set to true if only pins that are connected to non-system sites are returned.</param>
        /// <typeparam name="T">Instrument type to search for pin connections against.</typeparam>
        /// <returns>Returns a list of pin item names connected to instruments of the supplied type. These
        /// will be pin names or pin group names. The list will have no duplicates.</returns>
        System.Collections.Generic.IEnumerable<string> AllPinItemsConnectedToInstrumentsOfType<T>(bool dutPinsOnly) where T : class, IInstrument;

        /// <summary>
        /// Returns a list of pins of a single pin item in the pin map definition.
        /// </summary>
        /// <param name="pinItem">Pin item to resolve to a list of pins.</param>
        /// <returns>Returns a list of pins of a single pin item in the pin map definition.</returns>
        /// <remarks>
        /// If the specified item is a pin, it will resolve to that pin; otherwise, if the item is a
        /// pin group, it will be resolved to the pins in that pin group. All pins that do not
        /// connect to instruments will be excluded from the result. This method will not result in
        /// an exception.
        /// </remarks>
        System.Collections.Generic.IEnumerable<string> GetPinsForPinItem(string pinItem);

        /// <summary>
        /// Determines if a pin is a member of the specified pin group.
        /// </summary>
        /// <param name="pinGroupName">Name of pin group to look for pin in.</param>
        /// <param name="pinName">Name of pin to look for in pin group.</param>
        /// <returns>Returns true if the pin is found in the pin group.</returns>
        bool PinInPinGroup(string pinGroupName, string pinName);

        /// <summary>
        /// Instrument name to instrument lookup dictionary.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<string, IInstrument> NameToInstrument { get; }

        /// <summary>
        /// Pin name to pin lookup dictionary.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<string, IPin> NameToPin { get; }

        /// <summary>
        /// Pin group name to pin group lookup dictionary.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<string, IPinGroup> NameToPinGroup { get; }

        /// <summary>
        /// Instrument name to pin connections lookup dictionary.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IList<IConnection>> InstrumentToConnections { get; }

        /// <summary>
        /// Sums up all the pins in a semicolon-deliminated pin item list.
        /// </summary>
        /// <param name="pinItemList">Pin item list to resolve to a list of pins.</param>
        /// <param name="defaultIfUnknownPinItemsOrEmptyList">Default number of pins to return if unknown pin items parsed or pin item list is empty.</param>
        /// <returns>Returns the number of pins of a semicolon-deliminated pin item list.</returns>
        /// <remarks>
        /// The provided pin item list is converted as follows: if the item is a
        /// pin, it will resolve to that pin; otherwise, if the item is a
        /// pin group, it will be resolved to the pins in that pin group. All pins that do not
        /// connect to instruments will be excluded from the result.
        /// </remarks>
        int DetermineNumberOfPinsInPinItemList(string pinItemList, int defaultIfUnknownPinItemsOrEmptyList);

        /// <summary>
        /// Gets a list of all relays from the pin map.
        /// </summary>
        System.Collections.Generic.IEnumerable<IRelay> Relays { get; }

        /// <summary>
        /// Gets a list of all relay groups from the pin map.
        /// </summary>
        System.Collections.Generic.IEnumerable<IRelayGroup> RelayGroups { get; }

        /// <summary>
        /// Relay name to relay lookup dictionary.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<string, IRelay> NameToRelay { get; }

        /// <summary>
        /// Relay group name to relay group lookup dictionary.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<string, IRelayGroup> NameToRelayGroup { get; }

        /// <summary>
        /// Relay configuration collection for this pin map.
        /// </summary>
        System.Collections.Generic.IEnumerable<IRelayConfiguration> RelayConfigurations { get; }

        /// <summary>
        /// Relay configuration name to relay configuration lookup dictionary.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<string, IRelayConfiguration> NameToRelayConfiguration { get; }
    }

    /// <summary>
    /// Describes pin map with array based members and lookup methods.
    /// </summary>
    public interface IComPinMap {
        /// <summary>
        /// Instruments defined in the pin map.
        /// </summary>
        IInstrument[] GetInstruments { get; }

        /// <summary>
        /// Pins defined in the pin map.
        /// </summary>
        IPin[] GetPins { get; }

        /// <summary>
        /// Pin groups defined in the pin map.
        /// </summary>
        IPinGroup[] GetPinGroups { get; }

        /// <summary>
        /// Sites defined in the pin map.
        /// </summary>
        int[] GetSites { get; }

        /// <summary>
        /// Pin connections defined in the pin map.
        /// </summary>
        IConnection[] GetPinConnections { get; }

        /// <summary>
        /// Relay connections defined in the pin map.
        /// </summary>
        IConnection[] GetRelayConnections { get; }

        /// <summary>
        /// All connections defined in the pin map.
        /// </summary>
        IConnection[] GetAllConnections { get; }

        /// <summary>
        /// Looks up an instrument by name.
        /// </summary>
        /// <param name="instrumentName">Name of the instrument.</param>
        IInstrument NameToInstrument(string instrumentName);

        /// <summary>
        /// Looks up a pin by name.
        /// </summary>
        /// <param name="pinName">Name of the pin.</param>
        IPin NameToPin(string pinName);

        /// <summary>
        /// Looks up a pin group by name.
        /// </summary>
        /// <param name="pinGroupName">Name of the pin group.</param>
        IPinGroup NameToPinGroup(string pinGroupName);

        /// <summary>
        /// Looks up the connections of an instrument.
        /// </summary>
        /// <param name="instrumentName">Name of the instrument.</param>
        IConnection[] InstrumentToConnections(string instrumentName);

        /// <summary>
        /// Relays defined in the pin map.
        /// </summary>
        IRelay[] Relays { get; }

        /// <summary>
        /// Relay groups defined in the pin map.
        /// </summary>
        IRelayGroup[] RelayGroups { get; }

        /// <summary>
        /// Looks up a relay by name.
        /// </summary>
        /// <param name="relayName">Name of the relay.</param>
        IRelay NameToRelay(string relayName);

        /// <summary>
        /// Looks up a relay group by name.
        /// </summary>
        /// <param name="relayGroupName">Name of the relay group.</param>
        IRelayGroup NameToRelayGroup(string relayGroupName);

        /// <summary>
        /// Relay configurations defined in the pin map.
        /// </summary>
        IRelayConfiguration[] RelayConfigurations { get; }

        /// <summary>
        /// Looks up a relay configuration by name.
        /// </summary>
        /// <param name="relayConfigurationName">Name of the relay configuration.</param>
        IRelayConfiguration NameToRelayConfiguration(string relayConfigurationName);
    }

    /// <summary>
    /// Describes an item that can be a member of a group.
    /// </summary>
    public interface IGroupItem {
        /// <summary>
        /// Name of the item.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Is this a site item?
        /// </summary>
        bool IsSiteItem { get; }
    }

    /// <summary>
    /// Describes a group of items.
    /// </summary>
    /// <typeparam name="TItem">Type of the group items.</typeparam>
    public interface IGroup<out TItem> {
        /// <summary>
        /// Items in the group.
        /// </summary>
        System.Collections.Generic.IEnumerable<TItem> Items { get; }
    }

    /// <summary>
    /// Describes an instrument that belongs to a group.
    /// </summary>
    public interface IGroupableInstrument : IInstrument {
        /// <summary>
        /// Group of the instrument.
        /// </summary>
        string Group { get; }
    }

    /// <summary>
    /// Describes an instrument in a pin map.
    /// </summary>
    public interface IInstrument {
        /// <summary>
        /// Name of the instrument.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Type of the instrument.
        /// </summary>
        string InstrumentType { get; }

        /// <summary>
        /// Resources of the instrument.
        /// </summary>
        System.Collections.Generic.IEnumerable<IInstrumentResource> InstrumentResources { get; }
    }

    /// <summary>
    /// Describes an instrument resource.
    /// </summary>
    public interface IInstrumentResource {
        /// <summary>
        /// Name of the resource.
        /// </summary>
        string Name { get; }
    }

    /// <summary>
    /// Describes a multiplexer.
    /// </summary>
    public interface IMultiplexer : IInstrument {
        /// <summary>
        /// Type id of the multiplexer.
        /// </summary>
        string MultiplexerTypeId { get; }
    }

    /// <summary>
    /// Describes a switch executive virtual device.
    /// </summary>
    public interface ISwitchExecutiveVirtualDevice : IInstrument {
    }

    /// <summary>
    /// Describes an instrument whose channels are grouped.
    /// </summary>
    public interface IPerChannelGroupableInstrument : IInstrument {
        /// <summary>
        /// Channel group name to channel string lookup dictionary.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<string, string> ChannelGroupStrings { get; }

        /// <summary>
        /// Channel group name to channels lookup dictionary.
        /// </summary>
        System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<int>> ChannelGroups { get; }
    }

    /// <summary>
    /// Describes a pin.
    /// </summary>
    public interface IPin : IGroupItem {
        /// <summary>
        /// Kind of the pin.
        /// </summary>
        string PinKind { get; }
    }

    /// <summary>
    /// Describes a pin group.
    /// </summary>
    public interface IPinGroup : IGroup<IPin> {
        /// <summary>
        /// Name of the pin group.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Pins referenced by the pin group.
        /// </summary>
        IPin[] PinReferences { get; }

        /// <summary>
        /// Gets a referenced pin by name.
        /// </summary>
        /// <param name="pinName">Name of the pin.</param>
        IPin TryGetPinReferenceByName(string pinName);
    }

    /// <summary>
    /// Describes a relay.
    /// </summary>
    public interface IRelay : IGroupItem {
        /// <summary>
        /// Kind of the relay.
        /// </summary>
        string RelayKind { get; }

        /// <summary>
        /// Display label of the open state.
        /// </summary>
        string OpenStateDisplayLabel { get; }

        /// <summary>
        /// Display label of the closed state.
        /// </summary>
        string ClosedStateDisplayLabel { get; }
    }

    /// <summary>
    /// Describes a relay configuration.
    /// </summary>
    public interface IRelayConfiguration {
        /// <summary>
        /// Name of the relay configuration.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Relay positions of the configuration.
        /// </summary>
        IRelayPosition[] RelayPositions { get; }
    }

    /// <summary>
    /// Describes a relay group.
    /// </summary>
    public interface IRelayGroup : IGroup<IRelay> {
        /// <summary>
        /// Name of the relay group.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Relays referenced by the relay group.
        /// </summary>
        IRelay[] RelayReferences { get; }

        /// <summary>
        /// Gets a referenced relay by name.
        /// </summary>
        /// <param name="relayName">Name of the relay.</param>
        IRelay TryGetRelayReferenceByName(string relayName);
    }

    /// <summary>
    /// Describes the position of a relay.
    /// </summary>
    public interface IRelayPosition {
        /// <summary>
        /// Relay of the position.
        /// </summary>
        IRelay Relay { get; }

        /// <summary>
        /// Position value of the relay.
        /// </summary>
        RelayPositionValue PositionValue { get; }
    }
}
