/*
 * Wraps a DCPower instrument from the pin map: it copies name and channel count and turns the
 * named channel groups into two read-only maps. One maps group name to the channel text, the other
 * maps group name to the parsed channel numbers. The constructor runs WrapChannelGroups once,
 * which parses each group with ParseChannelGroupChannelString and GetRangeSequence. It rejects
 * groups that share a channel, and an empty channel list unless that group is the only one. Parse
 * and conflict failures surface as InvalidOperationException with a message naming the group and
 * instrument.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using NationalInstruments.Semiconductor.Internal;
using NationalInstruments.Semiconductor.Specifications.Properties;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class NIDCPowerInstrument : IPerChannelGroupableInstrument
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public int NumberOfChannels { get; }

        /// <inheritdoc/>
        public string InstrumentType { get; }

        /// <inheritdoc/>
        public IReadOnlyDictionary<string, string> ChannelGroupStrings { get; }

        /// <inheritdoc/>
        public IReadOnlyDictionary<string, IEnumerable<int>> ChannelGroups { get; }

        /// <inheritdoc/>
        public IEnumerable<IInstrumentResource> InstrumentResources { get; }

        /// <summary/>
        public NIDCPowerInstrument(Internal.NIDCPowerInstrument internalInstrument)
        {
            Name = internalInstrument.name;
            NumberOfChannels = internalInstrument.numberOfChannels;
            InstrumentType = nameof(NIDCPowerInstrument);

            // Wrap Instrument Resources
            InstrumentResources = new[] { new InstrumentResource { Name = internalInstrument.name } };

            // Both maps come from one pass, so the text map and the parsed map always hold the
            // same group names.
            var channelGroups = WrapChannelGroups(internalInstrument);
            ChannelGroupStrings = channelGroups.Item1;
            ChannelGroups = channelGroups.Item2;
        }

        // Private function used to move the external facing code out of the constructor
        private (IReadOnlyDictionary<string, string>, IReadOnlyDictionary<string, IEnumerable<int>>) WrapChannelGroups(Internal.NIDCPowerInstrument internalInstrument)
        {
            var channelGroupStringsInternal = new Dictionary<string, string>();
            var channelGroupsInternal = new Dictionary<string, IEnumerable<int>>();

            // Wrap Channel Groups and add them to the rest of the structs
            if (internalInstrument.ChannelGroup == null)
            {
                return (new ReadOnlyDictionary<string, string>(channelGroupStringsInternal), new ReadOnlyDictionary<string, IEnumerable<int>>(channelGroupsInternal)); // return empty dictionaries if none are defined
            }

            // Collects every channel claimed by earlier groups, so overlap is caught on the later
            // group. For example, A='0-3' and B='3,4' fail on channel 3 while processing B.
            var channelsIncludedInOtherGroups = new HashSet<int>();

            foreach (var namedChannelGroup in internalInstrument.ChannelGroup)
            {
                var channelGroupChannelString = namedChannelGroup.channels;

                // If blank, we fail if it's not the only group
                // otherwise, it's the all inclusive case and we grab the channels from numberOfChannels that were specified at the top-level.
                if (string.IsNullOrEmpty(channelGroupChannelString))
                {
                    if (internalInstrument.ChannelGroup.Count() > 1)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.DcPower_ChannelGroup_GroupConflict, Name, namedChannelGroup.name));
                    }
                    else if (internalInstrument.numberOfChannels == 0)
                    {
                        // A zero count would build an empty list, which the parser rejects, so
                        // this case fails early with its own message.
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.DcPower_ChannelGroup_AllInclusiveMissingNumberOfChannels, namedChannelGroup.name, Name));
                    }

                    // Builds the all-inclusive list; numberOfChannels 4 gives '0,1,2,3'. That text
                    // is parsed like user input and stored as the group's channel string.
                    channelGroupChannelString = String.Join(",", Enumerable.Range(0, internalInstrument.numberOfChannels));
                }

                // Try to parse, wrapping with a nice error message if we can't.
                IEnumerable<int> channelsInGroup = null;
                try
                {
                    // Parse failures arrive as InvalidOperationException and are rewrapped so the
                    // message names the group and the instrument.
                    channelsInGroup = ParseChannelGroupChannelString(channelGroupChannelString);
                }
                catch (InvalidOperationException ex)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.DcPower_ChannelGroup_GenericError, namedChannelGroup.name, Name, ex.Message), ex);
                }

                // If any of the channels are already included in other groups, throw an exception
                foreach (var channel in channelsInGroup)
                {
                    // The check comes before the add, so only clashes with other groups fail.
                    // Repeats inside one group were already merged by the parser's set.
                    if (channelsIncludedInOtherGroups.Contains(channel))
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.DcPower_ChannelGroup_ChannelConflict, channel, namedChannelGroup.name, Name));
                    }
                    channelsIncludedInOtherGroups.Add(channel);
                }

                // Dictionary.Add throws ArgumentException on a repeated group name, and that
                // exception is not converted to InvalidOperationException.
                channelGroupsInternal.Add(namedChannelGroup.name, channelsInGroup);
                // Stores the text as written (or the generated all-inclusive list), not a
                // normalized form of the parsed numbers.
                channelGroupStringsInternal.Add(namedChannelGroup.name, channelGroupChannelString);
            }

            return (new ReadOnlyDictionary<string, string>(channelGroupStringsInternal), new ReadOnlyDictionary<string, IEnumerable<int>>(channelGroupsInternal));
        }

        /// <summary>
        /// Parse an IVI range string into a list of int channel numbers for the transaction.
        /// </summary>
        public static IEnumerable<int> ParseChannelGroupChannelString(string channelString)
        {
            // IsMatch succeeds if any part of the string matches, so this check only rejects text
            // with no digit at all. Each comma-separated piece is checked by the parsing below.
            if (!Regex.IsMatch(channelString, @"\s*[0-9]+([:-][0-9]+)?\s*(,\s*[0-9]+([:-][0-9]+)?\s*)*", RegexOptions.CultureInvariant))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.DcPower_ChannelGroup_InvalidChannelFormat, channelString));
            }
            // A set, so '1,1-2' gives {1,2}; HashSet does not promise any enumeration order to
            // callers.
            var channels = new HashSet<int>();
            var delimiters = new char[] { '-', ':' };
            // Each piece is either one channel such as '3' or an inclusive range written '0-3' or
            // '0:3'.
            foreach (var rangeString in channelString.Split(','))
            {
                try
                {
                    // Trimming lets spaces surround numbers and delimiters, which matters because
                    // NumberStyles.None rejects whitespace, signs and thousands separators.
                    var rangeValues = rangeString.Split(delimiters).Select((item) => item.Trim()).ToArray();
                    switch (rangeValues.Length)
                    {
                        case 1:
                            // Only plain digits parse here. A piece like '-1' never reaches this
                            // case: it splits on '-' into an empty start and '1', and the empty
                            // start fails in the range case.
                            int channel = int.Parse(rangeValues[0], NumberStyles.None, NumberFormatInfo.InvariantInfo);
                            channels.Add(channel);
                            break;

                        case 2:
                            // GetRangeSequence is an iterator, so its parsing and order check only
                            // run when UnionWith enumerates it. That is why they still throw
                            // inside this try.
                            IEnumerable<int> rangeSequence = GetRangeSequence(rangeValues[0], rangeValues[1]);
                            channels.UnionWith(rangeSequence);
                            break;

                        default:
                            // Three or more parts, such as '1-2-3', are not a valid range.
                            throw new FormatException();
                    }
                }
                catch (Exception ex) when (ex is ArgumentNullException || ex is ArgumentException || ex is FormatException || ex is OverflowException || ex is ArgumentOutOfRangeException)
                {
                    // The message quotes only the failing piece, e.g. '5-2' out of '0,5-2';
                    // WrapChannelGroups adds the group and instrument names.
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.DcPower_ChannelGroup_InvalidChannelFormat, rangeString), ex);
                }
            }
            return channels;
        }

        /// <summary>
        /// Yields start through end inclusive: '2' and '5' give 2,3,4,5, and '3' and '3' give just
        /// 3.
        /// </summary>
        private static IEnumerable<int> GetRangeSequence(string startingRangeNumber, string endingRangeNumber)
        {
            var startRange = int.Parse(startingRangeNumber, NumberStyles.None, NumberFormatInfo.InvariantInfo);
            var endRange = int.Parse(endingRangeNumber, NumberStyles.None, NumberFormatInfo.InvariantInfo);

            // A descending range such as '5-2' is rejected rather than reversed. The caller's
            // exception filter turns it into InvalidOperationException.
            if (startRange > endRange)
            {
                throw new ArgumentOutOfRangeException(nameof(startingRangeNumber));
            }

            for (int channel = startRange; channel <= endRange; channel++)
            {
                yield return channel;
            }
        }
    }
}
