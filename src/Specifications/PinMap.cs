/*
 * Turns a pin map deserialized from an OSP pin map file into read-only lookup tables of
 * instruments, pins, relays, pin and relay groups, relay configurations, sites and connections,
 * checking names and references along the way. The constructor runs a fixed chain of Wrap methods,
 * and each one takes the dictionaries built by the ones before it. So pins must be wrapped before
 * relays, both before groups, and all of them plus sites before connections. A broken rule in the
 * file aborts construction with a MissingNameException, DuplicateItemException or
 * InvalidOperationException. Afterwards the object only answers queries, except for a lock-guarded
 * cache of pins per instrument type, and the explicit IComPinMap members copy the same data into
 * arrays or look it up by name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using NationalInstruments.Semiconductor.Internal;
using NationalInstruments.Semiconductor.Specifications.Properties;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>Provides access to NI-OSP pin mappings and semiconductor instrument configurations.</summary>
    public class PinMap : IPinMap, IComPinMap
    {
        /// <summary>
        /// Cache filled lazily by PinsConnectedToInstrumentsOfType and keyed by the requested
        /// instrument type; every read and write happens while holding a lock on this dictionary
        /// itself.
        /// </summary>
        private readonly Dictionary<Type, HashSet<IPin>> _cachedSetsOfPinsOfInstrumentType = new Dictionary<Type, HashSet<IPin>>();

        /// <summary>Constructs a new PinMap object.</summary>
        /// <param name="internalPinMap">A PinMap object as deserialized directly from an OSP pin map file.</param>
        public PinMap(NationalInstruments.Semiconductor.Internal.PinMap internalPinMap)
        {
            // A null map is reported as an InvalidOperationException, the same outer type the
            // validation steps throw, with the ArgumentNullException kept as the inner exception.
            if (internalPinMap is null)
            {
                throw new InvalidOperationException("Invalid pin map object.", new ArgumentNullException(nameof(internalPinMap)));
            }

            // Instruments come first because the connection step reads them, and because
            // WrapConnections sorts its result through the NameToInstrument property, which must
            // already be assigned when it runs.
            var (instrumentDictionary, allInstruments) = WrapInstruments(internalPinMap);
            NameToInstrument = instrumentDictionary;
            GetInstruments = allInstruments;
            // Pins are wrapped before relays so that a relay whose name equals a pin name can be
            // rejected.
            var (pinDictionary, allPins) = WrapPins(internalPinMap);
            NameToPin = pinDictionary;
            GetPins = allPins;
            var (relayDictionary, allRelays) = WrapRelays(internalPinMap, NameToPin);
            NameToRelay = relayDictionary;
            Relays = allRelays;

            // Group names are checked against both pin and relay names, so this step has to follow
            // the two above.
            var (pinGroupDictionary, allPinGroups, relayGroupDictionary, allRelayGroups) = WrapPinAndRelayGroups(internalPinMap, NameToPin, NameToRelay);
            NameToPinGroup = pinGroupDictionary;
            GetPinGroups = allPinGroups;
            NameToRelayGroup = relayGroupDictionary;
            RelayGroups = allRelayGroups;

            // A relay position may name either a single relay or a relay group, so configurations
            // are built after both exist.
            var (relayConfigDictionary, allRelayConfigs) = WrapRelayConfigurations(internalPinMap, NameToRelay, NameToRelayGroup);
            NameToRelayConfiguration = relayConfigDictionary;
            RelayConfigurations = allRelayConfigs;

            // The HashSet of site numbers is only used for membership tests while checking
            // connections; the ordered list is what gets exposed.
            var (loadedSites, allSites) = WrapSites(internalPinMap);
            GetSites = allSites;

            // Connections are checked last because each one references an instrument, a pin or
            // relay, and site numbers that must already be known.
            var (instrumentToConnectionsLookup, allPinConnections, allRelayConnections, allConnections) = WrapConnections(internalPinMap, loadedSites, NameToPin, NameToRelay, NameToInstrument);
            InstrumentToConnections = instrumentToConnectionsLookup;
            GetPinConnections = allPinConnections;
            GetRelayConnections = allRelayConnections;
            GetAllConnections = allConnections;
        }

        /// <summary>
        /// Instrument names are keyed case-insensitively, and no instrument name may equal,
        /// ignoring case, a group name declared by any instrument, whichever of the two is declared
        /// first.
        /// </summary>
        private (ReadOnlyDictionary<string, IInstrument> instrumentDictionary, IEnumerable<IInstrument> allInstruments) WrapInstruments(NationalInstruments.Semiconductor.Internal.PinMap internalPinMap)
        {
            // With this comparer "SMU1" and "smu1" count as the same instrument, both for the
            // duplicate check and for later lookups.
            var loadedInstruments = new Dictionary<string, IInstrument>(StringComparer.OrdinalIgnoreCase);
            var loadedInstrumentsWithOrdering = new List<IInstrument>();
            // Case-insensitive copy of every group name seen so far, used only to reject an
            // instrument whose name matches a group.
            var caseInsensitiveGroupNamesForInstrumentNameValidationOnly = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Instrument group names are case-sensitive.
            var groupNameToInstrument = new Dictionary<string, IInstrument>(StringComparer.Ordinal);

            if (!(internalPinMap.Instruments is null))
            {
                foreach (var internalInstrument in internalPinMap.Instruments)
                {
                    // Tries one concrete internal type. It returns false without side effects when
                    // the current instrument is not of that type; otherwise it validates and
                    // records the instrument and returns true.
                    bool WrapInstrument<TInternalType, TExternalType>(Func<TInternalType, TExternalType> objectCreator)
                        where TInternalType : NationalInstruments.Semiconductor.Internal.InstrumentBase
                        where TExternalType : IInstrument
                    {
                        if (!(internalInstrument is TInternalType internalSpecificInstrument))
                        {
                            return false;
                        }

                        // The wrapper is created before the name checks because the group
                        // information (Group or ChannelGroups) is read from the wrapped object
                        // below.
                        var externalInstrument = objectCreator(internalSpecificInstrument);

                        if (string.IsNullOrEmpty(internalSpecificInstrument.name))
                        {
                            throw new MissingNameException("Missing name in instrument.");
                        }

                        if (loadedInstruments.ContainsKey(internalSpecificInstrument.name))
                        {
                            throw new DuplicateItemException($"Duplicate instrument '{internalSpecificInstrument.name}'. Instrument names are case-insensitive.");
                        }

                        // Collects the group names this instrument declares: one shared group
                        // name, or one entry per channel group key when the instrument groups per
                        // channel instead. An instrument whose Group is null falls through to the
                        // per-channel branch.
                        var allGroupNames = new List<(string GroupName, IInstrument GroupInstrument)>();
                        if (externalInstrument is IGroupableInstrument groupableInstrument && groupableInstrument.Group != null)
                        {
                            allGroupNames.Add((groupableInstrument.Group, externalInstrument));
                        }
                        else if (externalInstrument is IPerChannelGroupableInstrument perChannelGroupableInstrument)
                        {
                            foreach (var channelGroupName in perChannelGroupableInstrument.ChannelGroups.Select(x => x.Key))
                            {
                                allGroupNames.Add((channelGroupName, externalInstrument));
                            }
                        }

                        foreach (var groupName in allGroupNames)
                        {
                            // A group name equal to an instrument name already loaded, ignoring
                            // case, is rejected.
                            if (loadedInstruments.ContainsKey(groupName.GroupName))
                            {
                                throw new DuplicateItemException(string.Format(CultureInfo.CurrentCulture, Resources.ConflictWithInstrumentAndGroupName, groupName.GroupName));
                            }

                            // Two instruments may share a group only if the earlier member's
                            // runtime type is the same as, or a base of, the new one's. For
                            // example, two NIDCPowerInstrument objects both in group "SMU" pass,
                            // while an NIDmmInstrument that later declares "SMU" throws.
                            if (groupNameToInstrument.TryGetValue(groupName.GroupName, out var conflictingInstrument))
                            {
                                if (!conflictingInstrument.GetType().IsAssignableFrom(externalInstrument.GetType()))
                                {
                                    throw new DuplicateItemException(string.Format(CultureInfo.CurrentCulture, Resources.ConflictWithGroupNameOfDifferentTypes, groupName.GroupName, internalSpecificInstrument.name, conflictingInstrument.Name));
                                }
                            }

                            else
                            {
                                // The first instrument to declare a group name becomes the
                                // reference type for later members of that group.
                                groupNameToInstrument.Add(groupName.GroupName, groupName.GroupInstrument);
                            }

                            // Kept separately because groupNameToInstrument compares
                            // case-sensitively, while the instrument-name check below must ignore
                            // case.
                            caseInsensitiveGroupNamesForInstrumentNameValidationOnly.Add(groupName.GroupName);
                        }

                        // Instrument names must not match any group name, ignoring case.
                        if (caseInsensitiveGroupNamesForInstrumentNameValidationOnly.Contains(internalSpecificInstrument.name))
                        {
                            // The set already includes this instrument's own groups, so an
                            // instrument also may not name one of its groups after itself.
                            throw new DuplicateItemException(string.Format(CultureInfo.CurrentCulture, Resources.ConflictWithInstrumentAndGroupName, internalSpecificInstrument.name));
                        }

                        // Only reached when every check passed, so an instrument that throws
                        // leaves both collections unchanged.
                        loadedInstruments.Add(internalSpecificInstrument.name, externalInstrument);
                        loadedInstrumentsWithOrdering.Add(externalInstrument);
                        return true;
                    }

                    // The || chain stops at the first WrapInstrument call whose type test matches,
                    // so each internal instrument is wrapped at most once, by the first matching
                    // entry in this order. The discard only drops the Boolean result.
                    _ = WrapInstrument<NationalInstruments.Semiconductor.Internal.NIDCPowerInstrument, NIDCPowerInstrument>(x => new NIDCPowerInstrument(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.NIDmmInstrument, NIDmmInstrument>(x => new NIDmmInstrument(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.NIFGenInstrument, NIFGenInstrument>(x => new NIFGenInstrument(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.NIScopeInstrument, NIScopeInstrument>(x => new NIScopeInstrument(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.NIDigitalPatternInstrument, NIDigitalPatternInstrument>(x => new NIDigitalPatternInstrument(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.NIRelayDriverModule, NIRelayDriverModule>(x => new NIRelayDriverModule(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.NIRFPMInstrument, NIRFPMInstrument>(x => new NIRFPMInstrument(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.NIRFSAInstrument, NIRFSAInstrument>(x => new NIRFSAInstrument(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.NORTARIAInstrument, NORTARIAInstrument>(x => new NORTARIAInstrument(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.NIVSTInstrument, NIVSTInstrument>(x => new NIVSTInstrument(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.NIModelBasedInstrument, NIModelBasedInstrument>(x => new NIModelBasedInstrument(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.Multiplexer, Multiplexer>(x => new Multiplexer(x))
                        || WrapInstrument<NationalInstruments.Semiconductor.Internal.NISwitchExecutiveVirtualDevice, NISwitchExecutiveVirtualDevice>(x => new NISwitchExecutiveVirtualDevice(x));
                }
            }

            // The list keeps declaration order for enumeration, while the read-only dictionary
            // serves the case-insensitive name lookups.
            return (new ReadOnlyDictionary<string, IInstrument>(loadedInstruments), loadedInstrumentsWithOrdering);
        }

        /// <summary>
        /// Pin names use the default string comparer, so pin lookups are case-sensitive, unlike
        /// instrument lookups.
        /// </summary>
        private (ReadOnlyDictionary<string, IPin> pinDictionary, IEnumerable<IPin> allPins) WrapPins(NationalInstruments.Semiconductor.Internal.PinMap internalPinMap)
        {
            var loadedPins = new Dictionary<string, IPin>();
            var loadedPinsWithOrdering = new List<IPin>();
            void ValidateAndAddPinToList(PinBase internalPin)
            {
                if (string.IsNullOrEmpty(internalPin.name))
                {
                    throw new MissingNameException("Missing name in pin.");
                }

                // Only an exact-case repeat of a pin name counts as a duplicate here.
                if (loadedPins.ContainsKey(internalPin.name))
                {
                    throw new DuplicateItemException(string.Format(CultureInfo.CurrentCulture, Resources.DuplicateNameForPinsRelaysAndGroups, internalPin.name));
                }

                IPin newPin;
                // Anything that is not a DUTPin is cast to the internal SystemPin, so a PinBase of
                // any other subtype would fail that cast with InvalidCastException.
                if (internalPin is NationalInstruments.Semiconductor.Internal.DUTPin dutPin)
                {
                    newPin = new DUTPin(dutPin.name);
                }
                else
                {
                    newPin = new SystemPin(((NationalInstruments.Semiconductor.Internal.SystemPin)internalPin).name);
                }

                loadedPins.Add(internalPin.name, newPin);
                loadedPinsWithOrdering.Add(newPin);
            }

            // A map without pins yields empty pin collections rather than an error.
            if (!(internalPinMap.Pins is null))
            {
                foreach (object internalPin in internalPinMap.Pins)
                {
                    // Each entry is cast to PinBase, so an element of another type throws
                    // InvalidCastException here.
                    ValidateAndAddPinToList((PinBase)internalPin);
                }
            }

            return (new ReadOnlyDictionary<string, IPin>(loadedPins), loadedPinsWithOrdering);
        }

        /// <summary>
        /// Relay names are case-sensitive and must be unique among both relays and the pins already
        /// wrapped.
        /// </summary>
        private (ReadOnlyDictionary<string, IRelay> relayDictionary, IEnumerable<IRelay> allRelays) WrapRelays(NationalInstruments.Semiconductor.Internal.PinMap internalPinMap, IReadOnlyDictionary<string, IPin> nameToPin)
        {
            var loadedRelays = new Dictionary<string, IRelay>();
            var loadedRelaysWithOrdering = new List<IRelay>();
            void ValidateAndAddRelayToList(NationalInstruments.Semiconductor.Internal.Relay internalRelay)
            {
                if (string.IsNullOrEmpty(internalRelay.name))
                {
                    throw new MissingNameException("Missing name in relay.");
                }

                // Conflicts between relay names and relay group names are checked when the groups are wrapped.
                if (loadedRelays.ContainsKey(internalRelay.name) || nameToPin.ContainsKey(internalRelay.name))
                {
                    throw new DuplicateItemException(string.Format(CultureInfo.CurrentCulture, Resources.DuplicateNameForPinsRelaysAndGroups, internalRelay.name));
                }

                IRelay newRelay;
                // Site relays and system relays are told apart by internal type, with the same
                // cast pattern used for pins.
                if (internalRelay is NationalInstruments.Semiconductor.Internal.SiteRelay siteRelay)
                {
                    newRelay = new SiteRelay(siteRelay);
                }
                else
                {
                    newRelay = new SystemRelay((NationalInstruments.Semiconductor.Internal.SystemRelay)internalRelay);
                }

                loadedRelays.Add(internalRelay.name, newRelay);
                loadedRelaysWithOrdering.Add(newRelay);
            }

            // A map without relays yields empty relay collections.
            if (!(internalPinMap.Relays is null))
            {
                foreach (var internalRelay in internalPinMap.Relays)
                {
                    ValidateAndAddRelayToList(internalRelay);
                }
            }

            return (new ReadOnlyDictionary<string, IRelay>(loadedRelays), loadedRelaysWithOrdering);
        }

        private (ReadOnlyDictionary<string, IPinGroup> pinGroupDictionary, IEnumerable<IPinGroup> allPinGroups, ReadOnlyDictionary<string, IRelayGroup> relayGroupDictionary, IEnumerable<IRelayGroup> allRelayGroups) WrapPinAndRelayGroups(NationalInstruments.Semiconductor.Internal.PinMap internalPinMap, IReadOnlyDictionary<string, IPin> nameToPin, IReadOnlyDictionary<string, IRelay> nameToRelay)
        {
            // Shared by the pin-group and relay-group passes, so a pin group and a relay group
            // cannot share a name either.
            var groupNamesUsedSoFar = new HashSet<string>();
            // Checks names only, not membership. It rejects a missing name, or one already used by
            // a pin, a relay or any group seen so far, and indexes the groups by name for the
            // recursive resolution below.
            Dictionary<string, GroupBase> ValidateGroupAndCreateDictionary(IEnumerable<GroupBase> groups, string itemTypeDisplayName)
            {
                var dictionary = new Dictionary<string, GroupBase>();
                foreach (var internalGroup in groups)
                {
                    if (string.IsNullOrEmpty(internalGroup.name))
                    {
                        throw new MissingNameException("Missing or empty name attribute in " + itemTypeDisplayName + " group.");
                    }
                    // HashSet.Add returns false for a repeat, so this one test both records the
                    // name and detects a duplicate group.
                    if (nameToPin.ContainsKey(internalGroup.name) || nameToRelay.ContainsKey(internalGroup.name) || !groupNamesUsedSoFar.Add(internalGroup.name))
                    {
                        throw new DuplicateItemException(string.Format(CultureInfo.CurrentCulture, Resources.DuplicateNameForPinsRelaysAndGroups, internalGroup.name));
                    }
                    dictionary.Add(internalGroup.name, internalGroup);
                }

                return dictionary;
            }

            var nameToPinGroup = new Dictionary<string, IPinGroup>();
            var orderingForPinGroups = new List<IPinGroup>();
            if (!(internalPinMap.PinGroups is null))
            {
                var nameToInternalPinGroup = ValidateGroupAndCreateDictionary(internalPinMap.PinGroups, Resources.GroupItemTypePin);
                // A group may already be wrapped here because an earlier group referenced it and
                // the recursion wrapped it first, so the check keeps it from being added twice.
                foreach (var internalGroup in nameToInternalPinGroup.Values)
                {
                    if (!nameToPinGroup.ContainsKey(internalGroup.name))
                    {
                        // Each top-level resolution gets a fresh visited set, so
                        // circular-reference detection only spans one chain of nested references.
                        WrapItemGroupAccordingToGroupName<IPin, IPinGroup>(internalGroup, nameToInternalPinGroup, new HashSet<string>(), Resources.GroupItemTypePin, nameToPin, nameToPinGroup, orderingForPinGroups, (name, items) => new PinGroup(name, items));
                    }
                }
            }

            var nameToRelayGroup = new Dictionary<string, IRelayGroup>();
            var orderingForRelayGroups = new List<IRelayGroup>();
            if (!(internalPinMap.RelayGroups is null))
            {
                // Same resolution as for pin groups, but members are looked up among relays and
                // wrapped as RelayGroup.
                var nameToInternalRelayGroup = ValidateGroupAndCreateDictionary(internalPinMap.RelayGroups, Resources.GroupItemTypeRelay);
                foreach (var internalGroup in nameToInternalRelayGroup.Values)
                {
                    if (!nameToRelayGroup.ContainsKey(internalGroup.name))
                    {
                        WrapItemGroupAccordingToGroupName<IRelay, IRelayGroup>(internalGroup, nameToInternalRelayGroup, new HashSet<string>(), Resources.GroupItemTypeRelay, nameToRelay, nameToRelayGroup, orderingForRelayGroups, (name, items) => new RelayGroup(name, items));
                    }
                }
            }

            return (new ReadOnlyDictionary<string, IPinGroup>(nameToPinGroup), orderingForPinGroups, new ReadOnlyDictionary<string, IRelayGroup>(nameToRelayGroup), orderingForRelayGroups);
        }

        /// <summary>Wraps the member of a group in a useful manner, and creates new items as necessary if the
        /// group contains references to other named groups.</summary>
        /// <typeparam name="TIItem">The type (pin, relay) of the item in the group.</typeparam>
        /// <typeparam name="TIGroup">The type of the group.</typeparam>
        /// <param name="internalGroup">The internal group object which we are converting to an external group object.</param>
        /// <param name="nameToInternalGroup">The mapping from names to internal group objects.</param>
        /// <param name="alreadyVisitedGroups">A set of visited group names, used to detect circular references.</param>
        /// <param name="itemTypeDisplayName">The display name of the item type, for error messages.</param>
        /// <param name="nameToItem">The mapping from names to previously-wrapped items (pins, relays).</param>
        /// <param name="nameToGroup">The mapping from names to already-wrapped groups.</param>
        /// <param name="orderingForNameToGroup">A list of already-wrapped groups available for enumeration.</param>
        /// <param name="groupCreatorFunc">A function for creating an already-wrapped group.</param>
        /// <returns>The members of the group</returns>
        internal static IList<TIItem> WrapItemGroupAccordingToGroupName<TIItem, TIGroup>(GroupBase internalGroup, Dictionary<string, GroupBase> nameToInternalGroup, HashSet<string> alreadyVisitedGroups, string itemTypeDisplayName, IReadOnlyDictionary<string, TIItem> nameToItem, Dictionary<string, TIGroup> nameToGroup, List<TIGroup> orderingForNameToGroup, Func<string, List<TIItem>, TIGroup> groupCreatorFunc) where TIItem : IGroupItem where TIGroup : IGroup<TIItem>
        {
            // Resolves one group into a flat member list by recursing into the groups it
            // references. Nested groups are wrapped and registered before the group that
            // references them, so orderingForNameToGroup lists dependencies first. An empty group
            // is rejected before anything is recorded.
            if (!internalGroup.ItemNames.Any())
            {
                throw new InvalidOperationException("The " + itemTypeDisplayName + " group '" + internalGroup.name + "' does not contain any " + itemTypeDisplayName + "s. Empty " + itemTypeDisplayName + " groups are not allowed.");
            }

            var items = new List<TIItem>();
            // The name stays in the visited set after this call returns. A group already wrapped
            // is found in nameToGroup first, so shared sub-groups such as A→B→D and A→C→D are not
            // mistaken for a cycle.
            alreadyVisitedGroups.Add(internalGroup.name);
            foreach (var itemReference in internalGroup.ItemNames)
            {
                if (string.IsNullOrEmpty(itemReference))
                {
                    throw new MissingNameException("Missing " + itemTypeDisplayName + " name in " + itemTypeDisplayName + " reference in " + itemTypeDisplayName + " group '" + internalGroup.name + "'.");
                }

                // A reference is tried as an item first and then as a group name; names are unique
                // across pins, relays and groups, so at most one branch can match.
                if (nameToItem.TryGetValue(itemReference, out var item))
                {
                    items.Add(item);
                }
                else if (nameToInternalGroup.ContainsKey(itemReference))
                {
                    if (nameToGroup.TryGetValue(itemReference, out var wrappedGroup))
                    {
                        // An already wrapped group contributes its flattened members, so nesting
                        // depth does not change the result.
                        items.AddRange(wrappedGroup.Items);
                    }
                    else
                    {
                        // A group that is in the visited set but not yet wrapped is still being
                        // resolved further up the recursion, as when A lists B and B lists A.
                        if (alreadyVisitedGroups.Contains(itemReference))
                        {
                            throw new DuplicateItemException("The " + itemTypeDisplayName + " group '" + internalGroup.name + "' contains a reference to the " + itemTypeDisplayName + " group '" + itemReference + "' resulting in a circular reference. Groups with circular references are not allowed.");
                        }
                        // The recursive call wraps and registers the referenced group as a side
                        // effect, then returns its flattened members to be spliced into this
                        // group.
                        items.AddRange(WrapItemGroupAccordingToGroupName<TIItem, TIGroup>(nameToInternalGroup[itemReference], nameToInternalGroup, alreadyVisitedGroups, itemTypeDisplayName, nameToItem, nameToGroup, orderingForNameToGroup, groupCreatorFunc));
                    }
                }
            }

            // Duplicates are checked after flattening. A = {P1, B} with B = {P1, P2} yields P1,
            // P1, P2 and throws, even though no single list names P1 twice.
            var itemsAlreadyVisitedInGroup = new HashSet<TIItem>();
            foreach (var item in items)
            {
                if (!itemsAlreadyVisitedInGroup.Add(item))
                {
                    throw new DuplicateItemException("The " + itemTypeDisplayName + " group '" + internalGroup.name + "' contains duplicate references to " + itemTypeDisplayName + " '" + item.Name + "'. Duplicate references to a " + itemTypeDisplayName + " in a " + itemTypeDisplayName + " group are not allowed.");
                }
            }

            // A group is registered only after all of its members resolved without error.
            var wrappedItemGroup = groupCreatorFunc(internalGroup.name, items);
            nameToGroup.Add(internalGroup.name, wrappedItemGroup);
            orderingForNameToGroup.Add(wrappedItemGroup);
            // The flat member list is returned so a caller resolving an enclosing group can splice
            // it in.
            return items;
        }

        private (ReadOnlyDictionary<string, IRelayConfiguration> relayConfigDictionary, IEnumerable<IRelayConfiguration> allRelayConfigs) WrapRelayConfigurations(NationalInstruments.Semiconductor.Internal.PinMap internalPinMap, IReadOnlyDictionary<string, IRelay> nameToRelay, IReadOnlyDictionary<string, IRelayGroup> nameToRelayGroup)
        {
            // Keeps one position per relay, and the latest setting wins: an earlier node for the
            // same relay is removed and the new one appended, so that relay moves to the end. For
            // example, R1 Open, then group {R1, R2} Closed, then R1 Open gives R2 Closed, R1 Open.
            static void AddRelayPosition(IRelay relay, RelayPositionValue positionValue, LinkedList<IRelayPosition> finalRelayPositions, Dictionary<IRelay, LinkedListNode<IRelayPosition>> relayToListNode)
            {
                if (relayToListNode.TryGetValue(relay, out var oldListNode))
                {
                    finalRelayPositions.Remove(oldListNode);
                }

                var newListNode = finalRelayPositions.AddLast(new RelayPosition(relay, positionValue));
                // The relay-to-node map lets the old entry be removed directly instead of
                // searching the list.
                relayToListNode[relay] = newListNode;
            }

            // Configuration names use the default comparer, so duplicates and lookups are
            // case-sensitive.
            var loadedRelayConfigurations = new Dictionary<string, IRelayConfiguration>();
            var loadedRelayConfigurationsWithOrdering = new List<IRelayConfiguration>();
            if (!(internalPinMap.RelayConfigurations is null))
            {
                foreach (var internalRelayConfiguration in internalPinMap.RelayConfigurations)
                {
                    if (string.IsNullOrEmpty(internalRelayConfiguration.name))
                    {
                        throw new MissingNameException("Missing or empty name attribute in relay configuration.");
                    }

                    if (loadedRelayConfigurations.ContainsKey(internalRelayConfiguration.name))
                    {
                        throw new DuplicateItemException("Duplicate relay configuration '" + internalRelayConfiguration.name + "'.");
                    }

                    // A configuration without any relay positions is still created, with an empty
                    // position list.
                    var relayPositions = new LinkedList<IRelayPosition>();
                    if (!(internalRelayConfiguration.RelayPosition is null))
                    {
                        // Created per configuration, so positions never carry over from one
                        // configuration to the next.
                        var relayToListNode = new Dictionary<IRelay, LinkedListNode<IRelayPosition>>();
                        foreach (var internalRelayIndicator in internalRelayConfiguration.RelayPosition)
                        {
                            if (string.IsNullOrEmpty(internalRelayIndicator.relay))
                            {
                                throw new MissingNameException("The relay attribute is missing or empty in a relay position item of relay configuration '" + internalRelayConfiguration.name + "'.");
                            }

                            // The internal position is cast straight to RelayPositionValue, so the
                            // public value has the same underlying number as the internal one.
                            var positionValue = (RelayPositionValue)internalRelayIndicator.position;

                            if (nameToRelay.TryGetValue(internalRelayIndicator.relay, out var relay))
                            {
                                AddRelayPosition(relay, positionValue, relayPositions, relayToListNode);
                            }
                            else if (nameToRelayGroup.TryGetValue(internalRelayIndicator.relay, out var relayGroup))
                            {
                                // Setting a group applies the same position to each of its relays,
                                // in the group's member order.
                                foreach (var relayReferenceInGroup in relayGroup.RelayReferences)
                                {
                                    // Group members were taken from nameToRelay when the relay
                                    // groups were wrapped, which is why the indexer lookup is used
                                    // here.
                                    relay = nameToRelay[relayReferenceInGroup.Name];
                                    AddRelayPosition(relay, positionValue, relayPositions, relayToListNode);
                                }
                            }
                            else
                            {
                                throw new InvalidOperationException("Invalid relay attribute '" + internalRelayIndicator.relay + "' in item of relay configuration '" + internalRelayConfiguration.name + "'. '" + internalRelayIndicator.relay + "' is not a relay or relay group.");
                            }
                        }
                    }

                    // ToList copies the linked list in its final order into the configuration.
                    var externalRelayConfiguration = new RelayConfiguration(internalRelayConfiguration.name, relayPositions.ToList());
                    loadedRelayConfigurations.Add(internalRelayConfiguration.name, externalRelayConfiguration);
                    loadedRelayConfigurationsWithOrdering.Add(externalRelayConfiguration);
                }
            }

            return (new ReadOnlyDictionary<string, IRelayConfiguration>(loadedRelayConfigurations), loadedRelayConfigurationsWithOrdering);
        }

        /// <summary>
        /// Site numbers must be distinct and run exactly from 0 to n-1. A map with no sites skips
        /// these checks and yields no sites, while a site list that is present but empty throws.
        /// </summary>
        private (HashSet<int> loadedSites, IEnumerable<int> allSites) WrapSites(NationalInstruments.Semiconductor.Internal.PinMap internalPinMap)
        {
            var siteNumbers = new HashSet<int>();
            var allSites = new List<int>();

            if (!(internalPinMap.Sites is null))
            {
                foreach (int siteNum in internalPinMap.Sites.Select(x => x.siteNumber))
                {
                    // Added before the duplicate check, but a duplicate throws right after, so a
                    // list with repeats is never returned.
                    allSites.Add(siteNum);

                    if (!siteNumbers.Add(siteNum))
                    {
                        throw new DuplicateItemException($"Duplicate site '{siteNum}'.");
                    }
                }

                if (!siteNumbers.Any())
                {
                    throw new InvalidOperationException("Invalid site list in pin map file. A pin map file must include at least one site.");
                }

                // With distinct values, a minimum of 0 and a maximum of n-1 force the set to be
                // exactly 0..n-1. {0,1,2} has max 2 = 3-1 and passes; {0,2} has max 2 ≠ 1 and
                // throws; {1,2} has min 1 and throws.
                if (siteNumbers.Max() != siteNumbers.Count - 1 || siteNumbers.Min() != 0)
                {
                    throw new InvalidOperationException("Invalid site list in pin map file. Sites must number from 0 to (n-1), where n is the number of sites.");
                }
            }

            return (siteNumbers, allSites);
        }

        /// <summary>
        /// Validates every connection, groups the wrapped results by instrument name, then derives
        /// the three flat lists returned to the constructor.
        /// </summary>
        private (
            Dictionary<string, IList<IConnection>> loadedInstrumentConnections,
            IList<IConnection> allPinConnections,
            IList<IConnection> allRelayConnections,
            IList<IConnection> allConnections)
        WrapConnections(NationalInstruments.Semiconductor.Internal.PinMap internalPinMap, HashSet<int> sites, IReadOnlyDictionary<string, IPin> nameToPin, IReadOnlyDictionary<string, IRelay> nameToRelay, IReadOnlyDictionary<string, IInstrument> nameToInstrument)
        {
            // Case-insensitive like the instrument dictionary, so a connection's instrument name
            // matches regardless of case.
            var loadedInstrumentConnections = new Dictionary<string, IList<IConnection>>(StringComparer.OrdinalIgnoreCase);

            // Every other instrument gets an entry even with no connections, so
            // InstrumentToConnections returns an empty list for it instead of failing.
            foreach (var instrument in nameToInstrument.Values)
            {
                // Multiplexers and switch executive virtual devices appear only as routing devices
                // inside connections, so they get no entry of their own.
                if (instrument is Multiplexer || instrument is NISwitchExecutiveVirtualDevice)
                {
                    continue;
                }

                loadedInstrumentConnections.Add(instrument.Name, new List<IConnection>());
            }

            if (!(internalPinMap.Connections is null))
            {
                // Multiplexed connections are flattened into one connection per route.
                var flattenedConnections = internalPinMap.Connections.SelectMany<ConnectionBase, ConnectionBase>(connection =>
                {
                    // A multiplexed connection becomes one FlattenedMultiplexedConnection per
                    // route; every other connection passes through unchanged.
                    if (!(connection is MultiplexedConnection multiplexedConnection))
                    {
                        return new ConnectionBase[] { connection };
                    }

                    return multiplexedConnection.MultiplexedDUTPinRoute.Select(route => new FlattenedMultiplexedConnection(multiplexedConnection, route));
                });

                // Runs once for pin connections and once for relay connections, each with its own
                // tracking sets, so pin and relay connections are never compared against each
                // other.
                void DoWrapConnections<TIItem>(IEnumerable<ConnectionBase> connections, string itemTypeDisplayName, string channelTypeDisplayName, IReadOnlyDictionary<string, TIItem> nameToItem) where TIItem : IGroupItem
                {
                    // For each instrument, the channel identities already used; keeping one set
                    // per instrument allows the same channel name on two different instruments.
                    var connectionIdentitySet = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
                    // Every (pin or relay name, site) pair already connected, used to reject a
                    // second connection of the same item on the same site.
                    var allConnectionsSoFar = new HashSet<Tuple<string, int>>();

                    // A pin or relay and site pair used in a switch executive connection may be repeated in further switch executive connections.
                    var pinAndSitesUsedInSwitchExecutiveConnectionsSoFar = new HashSet<Tuple<string, int>>();

                    foreach (var connection in connections)
                    {
                        if (string.IsNullOrEmpty(connection.Instrument))
                        {
                            throw new InvalidOperationException("Missing instrument in connection.");
                        }

                        if (nameToInstrument.TryGetValue(connection.Instrument, out var instrument))
                        {
                            // Creates the per-instrument identity set the first time that
                            // instrument appears.
                            if (!(connectionIdentitySet.TryGetValue(connection.Instrument, out var instrumentSpecificConnectionIdentitySet)))
                            {
                                instrumentSpecificConnectionIdentitySet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                                connectionIdentitySet.Add(connection.Instrument, instrumentSpecificConnectionIdentitySet);
                            }

                            if (string.IsNullOrEmpty(connection.PinOrRelay))
                            {
                                throw new InvalidOperationException("Missing " + itemTypeDisplayName + " in connection for instrument '" + connection.Instrument + "'.");
                            }

                            if (nameToItem.TryGetValue(connection.PinOrRelay, out var pinOrRelay))
                            {
                                if (string.IsNullOrEmpty(connection.ChannelOrControlLine))
                                {
                                    throw new InvalidOperationException("Missing " + channelTypeDisplayName + " in connection for instrument '" + connection.Instrument + "'.");
                                }
                                // Normally the identity that must be unique per instrument is the
                                // channel or control line alone.
                                var uniqueIdentityOfChannel = connection.ChannelOrControlLine;
                                if (connection is FlattenedMultiplexedConnection flattenedMultiplexedConnection)
                                {
                                    // For a multiplexed route the identity becomes
                                    // channel.multiplexer.route, so channel "0" may appear once
                                    // per route, e.g. "0.Mux1.A" and "0.Mux1.B".
                                    uniqueIdentityOfChannel = flattenedMultiplexedConnection.ChannelOrControlLine + "." + flattenedMultiplexedConnection.multiplexer + "." + flattenedMultiplexedConnection.routeName;
                                }
                                if (connection is SwitchExecutiveConnection switchExecutiveConnection)
                                {
                                    // For switch executive connections the identity also includes
                                    // the virtual device name.
                                    uniqueIdentityOfChannel = switchExecutiveConnection.ChannelOrControlLine + "." + switchExecutiveConnection.switchExecutiveVirtualDevice;
                                }

                                // Add returns false for an identity already seen; switch executive
                                // connections may repeat an identity, and any other kind of
                                // connection throws.
                                if (!instrumentSpecificConnectionIdentitySet.Add(uniqueIdentityOfChannel))
                                {
                                    if (!(connection is SwitchExecutiveConnection))
                                    {
                                        throw new DuplicateItemException("Duplicate connection for instrument '" + connection.Instrument + "', " + channelTypeDisplayName + " '" + connection.ChannelOrControlLine + "'.");
                                    }
                                }

                                // A site item must use a site connection and a system item a
                                // system connection; either mismatch throws.
                                if (!pinOrRelay.IsSiteItem && connection.IsSiteConnection)
                                {
                                    throw new InvalidOperationException("Non-system connection references system " + itemTypeDisplayName + " '" + pinOrRelay.Name + "'.");
                                }
                                if (pinOrRelay.IsSiteItem && !connection.IsSiteConnection)
                                {
                                    throw new InvalidOperationException("System connection references non-system " + itemTypeDisplayName + " '" + pinOrRelay.Name + "'.");
                                }

                                // True only when the current connection is a switch executive
                                // connection and the pair was first claimed by a switch executive
                                // connection too.
                                bool IsPinAndSiteRepeatedInSwitchExecutive(Tuple<string, int> pinAndSite)
                                {
                                    return connection is SwitchExecutiveConnection && pinAndSitesUsedInSwitchExecutiveConnectionsSoFar.Contains(pinAndSite);
                                }

                                // Each site listed by the connection claims its own (name, site)
                                // pair.
                                foreach (var siteForConnection in connection.Sites)
                                {
                                    // Only site connections are checked against the declared site
                                    // numbers.
                                    if (connection.IsSiteConnection && !sites.Contains(siteForConnection))
                                    {
                                        throw new InvalidOperationException($"Connection references non-existent site '{siteForConnection}'.");
                                    }

                                    var pinOrRelayAndSite = Tuple.Create(connection.PinOrRelay, siteForConnection);
                                    // The first claim of a pair succeeds, and it is marked as
                                    // owned by switch executive only if this connection is one. So
                                    // P1 on site 0 may appear in two switch executive connections,
                                    // but not in a regular connection and a switch executive
                                    // connection, in either order.
                                    if (allConnectionsSoFar.Add(pinOrRelayAndSite))
                                    {
                                        if (connection is SwitchExecutiveConnection)
                                        {
                                            pinAndSitesUsedInSwitchExecutiveConnectionsSoFar.Add(pinOrRelayAndSite);
                                        }
                                    }
                                    else if (!IsPinAndSiteRepeatedInSwitchExecutive(pinOrRelayAndSite))
                                    {
                                        // The message names the site for site connections and only
                                        // the system item for system connections.
                                        if (connection.IsSiteConnection)
                                        {
                                            throw new DuplicateItemException($"Duplicate connection for {itemTypeDisplayName} '{connection.PinOrRelay}' and site '{siteForConnection}'.");
                                        }

                                        throw new DuplicateItemException("Duplicate system connection for system " + itemTypeDisplayName + " '" + connection.PinOrRelay + "'.");
                                    }
                                }

                                // Reached only after all checks for this connection passed;
                                // LoadConnection then checks the referenced multiplexer or virtual
                                // device and stores the wrapped connection.
                                LoadConnection(connection, instrument, pinOrRelay, nameToInstrument, loadedInstrumentConnections);
                            }
                        }
                    }
                }

                // flattenedConnections is a deferred query, so each of these two calls enumerates
                // the file's connections again, and OfType keeps only the pin or only the relay
                // connection types.
                DoWrapConnections(
                    flattenedConnections.OfType<PinConnectionBase>(),
                    Resources.GroupItemTypePin,
                    Resources.ChannelTypeChannel,
                    nameToPin);

                DoWrapConnections(
                    flattenedConnections.OfType<RelayConnectionBase>(),
                    Resources.GroupItemTypeRelay,
                    Resources.ChannelTypeControlLine,
                    nameToRelay);
            }

            // Connections are split by the instrument that owns them: those on relay driver
            // modules form the relay connection list, all others form the pin connection list, and
            // the combined list holds both in dictionary enumeration order.
            var allNonRelayDriverConnections = new List<IConnection>();
            var allRelayDriverConnections = new List<IConnection>();
            var combinedConnections = new List<IConnection>();
            foreach (var pair in loadedInstrumentConnections)
            {
                // This reads the NameToInstrument property, not the nameToInstrument parameter, so
                // it depends on the constructor assigning that property before this method is
                // called; every key is present because the entries were built from the
                // instruments.
                if (NameToInstrument[pair.Key] is NIRelayDriverModule)
                {
                    allRelayDriverConnections.AddRange(pair.Value);
                }
                else
                {
                    allNonRelayDriverConnections.AddRange(pair.Value);
                }
                combinedConnections.AddRange(pair.Value);
            }

            // The dictionary is returned as is and later exposed through IReadOnlyDictionary,
            // keeping its case-insensitive comparer.
            return (loadedInstrumentConnections, allNonRelayDriverConnections, allRelayDriverConnections, combinedConnections);
        }

        /// <summary>Adds a connection to the list.</summary>
        private static void LoadConnection(ConnectionBase connection, IInstrument instrument, IGroupItem pinOrRelay, IReadOnlyDictionary<string, IInstrument> nameToInstrument, Dictionary<string, IList<IConnection>> loadedInstrumentConnections)
        {
            // Picks the public connection type: multiplexed and switch executive connections carry
            // their routing device, and the rest become site or system connections depending on
            // IsSiteConnection.
            if (connection is FlattenedMultiplexedConnection flattenedMultiplexedConnection)
            {
                // The multiplexer named by the route must exist among the instruments, looked up
                // case-insensitively, and must be an IMultiplexer; a name that belongs to some
                // other instrument throws the InvalidMultiplexer message.
                if (!nameToInstrument.ContainsKey(flattenedMultiplexedConnection.multiplexer))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.UndefinedMultiplexer, flattenedMultiplexedConnection.multiplexer));
                }
                if (!(nameToInstrument[flattenedMultiplexedConnection.multiplexer] is IMultiplexer multiplexer))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidMultiplexer, flattenedMultiplexedConnection.multiplexer));
                }
                loadedInstrumentConnections[instrument.Name].Add(new Connection(
                    pinOrRelay,
                    instrument,
                    connection.Sites,
                    connection.ChannelOrControlLine,
                    multiplexer,
                    flattenedMultiplexedConnection.routeName,
                    connection));
            }
            else if (connection is SwitchExecutiveConnection switchExecutiveConnection)
            {
                // The virtual device named by the connection gets the same two checks: it must
                // exist and must be an ISwitchExecutiveVirtualDevice.
                if (!nameToInstrument.ContainsKey(switchExecutiveConnection.switchExecutiveVirtualDevice))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.UndefinedSwitchExecutiveVirtualDevice, switchExecutiveConnection.switchExecutiveVirtualDevice));
                }
                if (!(nameToInstrument[switchExecutiveConnection.switchExecutiveVirtualDevice] is ISwitchExecutiveVirtualDevice switchExecutiveVirtualDevice))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidSwitchExecutiveVirtualDevice, switchExecutiveConnection.switchExecutiveVirtualDevice));
                }
                loadedInstrumentConnections[instrument.Name].Add(new Connection(
                    pinOrRelay,
                    instrument,
                    connection.Sites,
                    connection.ChannelOrControlLine,
                    switchExecutiveVirtualDevice,
                    connection));
            }
            else if (connection.IsSiteConnection)
            {
                // Every branch passes the internal connection object as the last argument.
                loadedInstrumentConnections[instrument.Name].Add(new Connection(
                    pinOrRelay,
                    instrument,
                    connection.Sites,
                    connection.ChannelOrControlLine,
                    connection));
            }
            else
            {
                // System connections are created without site numbers.
                loadedInstrumentConnections[instrument.Name].Add(new SystemConnection(
                    pinOrRelay,
                    instrument,
                    connection.ChannelOrControlLine,
                    connection));
            }
        }

        /// <inheritdoc/>
        public IEnumerable<IInstrument> GetInstruments { get; }

        /// <inheritdoc/>
        public IEnumerable<IPin> GetPins { get; }

        /// <inheritdoc/>
        public IEnumerable<IPinGroup> GetPinGroups { get; }

        /// <inheritdoc/>
        public IEnumerable<int> GetSites { get; }

        /// <inheritdoc/>
        public IEnumerable<IConnection> GetPinConnections { get; }

        /// <inheritdoc/>
        public IEnumerable<IConnection> GetRelayConnections { get; }

        /// <inheritdoc/>
        public IEnumerable<IConnection> GetAllConnections { get; }

        /// <inheritdoc/>
        public IReadOnlyDictionary<string, IInstrument> NameToInstrument { get; }

        /// <inheritdoc/>
        public IReadOnlyDictionary<string, IPin> NameToPin { get; }

        /// <inheritdoc/>
        public IReadOnlyDictionary<string, IPinGroup> NameToPinGroup { get; }

        /// <inheritdoc/>
        public IReadOnlyDictionary<string, IList<IConnection>> InstrumentToConnections { get; }

        /// <inheritdoc/>
        public IEnumerable<IRelay> Relays { get; }

        /// <inheritdoc/>
        public IEnumerable<IRelayGroup> RelayGroups { get; }

        /// <inheritdoc/>
        public IReadOnlyDictionary<string, IRelay> NameToRelay { get; }

        /// <inheritdoc/>
        public IReadOnlyDictionary<string, IRelayGroup> NameToRelayGroup { get; }

        /// <inheritdoc/>
        public IEnumerable<IRelayConfiguration> RelayConfigurations { get; }

        /// <inheritdoc/>
        public IReadOnlyDictionary<string, IRelayConfiguration> NameToRelayConfiguration { get; }

        /// <inheritdoc />
        public HashSet<IPin> PinsConnectedToInstrumentsOfType<T>() where T : class, IInstrument
        {
            // The set is built once per T and then reused. Callers receive the cached set itself,
            // not a copy, so any change a caller makes to it is seen by later callers.
            HashSet<IPin> setOfPinsConnectedToInstrumentType;

            // The lock covers lookup, construction and insertion, so concurrent first calls for
            // the same T build the set only once.
            lock (_cachedSetsOfPinsOfInstrumentType)
            {
                if (!_cachedSetsOfPinsOfInstrumentType.TryGetValue(typeof(T), out setOfPinsConnectedToInstrumentType))
                {
                    setOfPinsConnectedToInstrumentType = new HashSet<IPin>();
                    // OfType<T> matches by instance type, so derived instrument types are
                    // included. Multiplexers and switch executive virtual devices have no
                    // connection-list entry, so they are skipped.
                    foreach (var instrument in NameToInstrument.Values.OfType<T>())
                    {
                        if (!InstrumentToConnections.TryGetValue(instrument.Name, out var connections))
                        {
                            continue;
                        }

                        foreach (var connection in connections)
                        {
                            // Only pins are collected; relay connections on the same instruments
                            // are ignored.
                            if (connection.PinOrRelay is IPin pin)
                            {
                                setOfPinsConnectedToInstrumentType.Add(pin);
                            }
                        }
                    }
                    _cachedSetsOfPinsOfInstrumentType.Add(typeof(T), setOfPinsConnectedToInstrumentType);
                }
            }

            return setOfPinsConnectedToInstrumentType;
        }

        /// <inheritdoc />
        public IEnumerable<string> AllPinItemsConnectedToInstrumentsOfType<T>(bool dutPinsOnly) where T : class, IInstrument
        {
            // Returns the names of pins connected to instruments of type T and of pin groups whose
            // every member is connected. Pins come first, then groups, each in declaration order,
            // and the query runs lazily when enumerated.
            var setOfPinsConnectedToInstrumentType = PinsConnectedToInstrumentsOfType<T>();
            var connectedPins = GetPins.Where(pin => (!dutPinsOnly || pin is DUTPin) && setOfPinsConnectedToInstrumentType.Contains(pin));
            // A group is kept only if all its pins qualify: for G = {P1, P2} with only P1
            // connected, G is left out. With dutPinsOnly set, a group holding any system pin is
            // left out too.
            var connectedPinGroups = GetPinGroups.Where(pinGroup => pinGroup.PinReferences.All(pin => (!dutPinsOnly || pin is DUTPin) && setOfPinsConnectedToInstrumentType.Contains(pin)));
            return connectedPins.Select(x => x.Name).Concat(connectedPinGroups.Select(x => x.Name));
        }

        /// <inheritdoc />
        public IEnumerable<string> GetPinsForPinItem(string pinItem)
        {
            // Pins and groups cannot share a name, so checking groups first never hides a pin.
            if (NameToPinGroup.TryGetValue(pinItem, out IPinGroup pinGroup))
            {
                return pinGroup.PinReferences.Select(x => x.Name);
            }

            if (NameToPin.TryGetValue(pinItem, out IPin pin))
            {
                return new[] { pin.Name };
            }

            // An unknown name gives an empty sequence rather than an exception.
            return Enumerable.Empty<string>();
        }

        /// <inheritdoc />
        public bool PinInPinGroup(string pinGroupName, string pinName)
        {
            // False when the group name is unknown or when the pin is not among that group's
            // references.
            return NameToPinGroup.TryGetValue(pinGroupName, out IPinGroup foundPinGroup) && !(foundPinGroup.TryGetPinReferenceByName(pinName) is null);
        }

        /// <inheritdoc />
        public int DetermineNumberOfPinsInPinItemList(string pinItemList, int defaultIfUnknownPinItemsOrEmptyList)
        {
            // Sums pins over a comma-separated list with items trimmed: "P1, G", where G holds
            // three pins, gives 4. Any unknown item returns the default at once, including the
            // empty item produced by a blank string or a trailing comma.
            int totalPins = 0;
            foreach (var pinItem in pinItemList.Split(',').Select(x => x.Trim()))
            {
                if (NameToPinGroup.TryGetValue(pinItem, out IPinGroup pinGroup))
                {
                    // Groups were built from flattened member lists, so a nested group's pins are
                    // already counted in this length.
                    totalPins += pinGroup.PinReferences.Length;
                }
                else if (NameToPin.ContainsKey(pinItem))
                {
                    totalPins++;
                }
                else
                {
                    return defaultIfUnknownPinItemsOrEmptyList;
                }
            }
            // A list that resolves to zero pins also returns the default.
            if (totalPins == 0)
            {
                return defaultIfUnknownPinItemsOrEmptyList;
            }
            return totalPins;
        }

        /// <summary>
        /// The COM-facing members copy each sequence into a new array on every access.
        /// </summary>
        IInstrument[] IComPinMap.GetInstruments => GetInstruments.ToArray();

        IPin[] IComPinMap.GetPins => GetPins.ToArray();

        IPinGroup[] IComPinMap.GetPinGroups => GetPinGroups.ToArray();

        int[] IComPinMap.GetSites => GetSites.ToArray();

        IConnection[] IComPinMap.GetPinConnections => GetPinConnections.ToArray();

        IConnection[] IComPinMap.GetRelayConnections => GetRelayConnections.ToArray();

        IConnection[] IComPinMap.GetAllConnections => GetAllConnections.ToArray();

        IInstrument IComPinMap.NameToInstrument(string instrumentName)
        {
            // These lookups use the dictionary indexer, so an unknown name throws
            // KeyNotFoundException instead of returning null; instrument names match
            // case-insensitively.
            return NameToInstrument[instrumentName];
        }

        IPin IComPinMap.NameToPin(string pinName)
        {
            // Pin names match case-sensitively, and an unknown pin throws KeyNotFoundException.
            return NameToPin[pinName];
        }

        IPinGroup IComPinMap.NameToPinGroup(string pinGroupName)
        {
            // Case-sensitive lookup; an unknown pin group throws KeyNotFoundException.
            return NameToPinGroup[pinGroupName];
        }

        IConnection[] IComPinMap.InstrumentToConnections(string instrumentName)
        {
            // Multiplexers and switch executive virtual devices have no entry here, so their names
            // throw; the connection list is copied into a new array.
            return InstrumentToConnections[instrumentName].ToArray();
        }

        IRelay[] IComPinMap.Relays => Relays.ToArray();

        IRelayGroup[] IComPinMap.RelayGroups => RelayGroups.ToArray();

        IRelay IComPinMap.NameToRelay(string relayName)
        {
            // Case-sensitive lookup; an unknown relay throws KeyNotFoundException.
            return NameToRelay[relayName];
        }

        IRelayGroup IComPinMap.NameToRelayGroup(string relayGroupName)
        {
            // Case-sensitive lookup; an unknown relay group throws KeyNotFoundException.
            return NameToRelayGroup[relayGroupName];
        }

        IRelayConfiguration[] IComPinMap.RelayConfigurations => RelayConfigurations.ToArray();

        IRelayConfiguration IComPinMap.NameToRelayConfiguration(string relayConfigurationName)
        {
            // Case-sensitive lookup; an unknown relay configuration throws KeyNotFoundException.
            return NameToRelayConfiguration[relayConfigurationName];
        }
    }
}
