using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;


namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// This class represents the TDR information for a single pin in a pattern.
    /// </summary>
    public class TdrPinInfo
    {
        public string Instrument { get; }

        public int Channel { get; }

        public UnitAwareNumericValue TdrValue { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Instrument and channel are fixed after creation because TdrConfiguration uses them as
        /// its lookup key. Only the value and the flag may change.
        /// </summary>
        public TdrPinInfo(string instrument, int channel, UnitAwareNumericValue tdrValue, bool enabled)
        {
            Instrument = instrument;
            Channel = channel;
            TdrValue = tdrValue;
            Enabled = enabled;
        }
    }

    /// <summary>
    /// This class represents the TDR information for a pattern as it appears in a file and was loaded to memory.
    /// </summary>
    public class TdrConfiguration
    {
        // Use both a list and a Dictionary for fastest lookup when needed.
        readonly List<TdrPinInfo> _tdrPinInfos;
        /// <summary>
        /// The key is the instrument with the channel rendered as an invariant-culture string. This
        /// lets TryGetTdrPinInfo look up by string channel text, as long as that text matches the
        /// invariant form exactly.
        /// </summary>
        readonly Dictionary<Tuple<string, string>, TdrPinInfo> _tdrPinInfosMapping;

        public string Comment { get; set; }
        
        public IReadOnlyList<TdrPinInfo> TdrPinInfos => _tdrPinInfos;

        public TdrConfiguration()
        {
            _tdrPinInfos = new List<TdrPinInfo>();
            _tdrPinInfosMapping = new Dictionary<Tuple<string, string>, TdrPinInfo>();
        }

        public TdrPinInfo AddTdrPinInfo(string instrument, int channel, UnitAwareNumericValue tdrValue, bool enabled)
        {
            var tdrPinInfo = new TdrPinInfo(instrument, channel, tdrValue, enabled);
            // A duplicate instrument and channel pair throws ArgumentException from the dictionary
            // before the list grows, so the two collections stay in step.
            _tdrPinInfosMapping.Add(new Tuple<string, string>(instrument, channel.ToString(CultureInfo.InvariantCulture)), tdrPinInfo);
            _tdrPinInfos.Add(tdrPinInfo);
            return tdrPinInfo;
        }

        /// <summary>
        /// Removes the tuple matching the passed in instrument and channel from both the list and dictionary.
        /// </summary>
        public bool RemoveTdrPinInfo(string instrument, int channel)
        {
            Tuple<string, string> key = new Tuple<string, string>(instrument, channel.ToString(CultureInfo.InvariantCulture));
            // A pair that is not present gives false.
            return _tdrPinInfosMapping.TryGetValue(key, out TdrPinInfo tdrPinInfo) && _tdrPinInfos.Remove(tdrPinInfo) && _tdrPinInfosMapping.Remove(key);
        }

        /// <summary>
        /// Tries to get the TdrPinInfo that matches the passed in instrument and channel.
        /// </summary>
        /// <param name="instrument">The instrument to match.</param>
        /// <param name="channel">The channel to match.</param>
        /// <param name="tdrPinInfo">The resulting TdrPinInfo if successful, otherwise null.</param>
        /// <returns>True if the TdrPinInfo is found, otherwise false.</returns>
        public bool TryGetTdrPinInfo(string instrument, string channel, out TdrPinInfo tdrPinInfo)
        {
            // The channel string must match the invariant integer text exactly. For example, "03"
            // does not find channel 3.
            return _tdrPinInfosMapping.TryGetValue(Tuple.Create(instrument, channel), out tdrPinInfo);
        }
    }
}
