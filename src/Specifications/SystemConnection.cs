/*
 * A pin-map connection for a system-wide pin or relay: it binds it to an instrument channel, with
 * no site. SiteNumbers is always the shared array {-1}, so SiteNumber always returns -1. The
 * constructor sets no multiplexer, route or switch executive device. De-embedding data is taken
 * from pin connections as in Connection.
 */
using System;
using Internal = NationalInstruments.Semiconductor.Internal;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc cref="IConnection"/>
    public class SystemConnection : IConnection
    {
        /// <summary>
        /// One static array serves every system connection, so writing to SiteNumbers from any
        /// instance changes it for all of them.
        /// </summary>
        private static readonly int[] SitesNotApplicableArray = new int[] { -1 };

        /// <inheritdoc/>
        public IGroupItem PinOrRelay { get; }

        /// <inheritdoc/>
        public IPin Pin => (IPin)PinOrRelay;

        /// <inheritdoc/>
        public IRelay Relay => (IRelay)PinOrRelay;

        /// <inheritdoc/>
        public IInstrument Instrument { get; }

        /// <inheritdoc/>
        public int[] SiteNumbers => SitesNotApplicableArray;

        /// <inheritdoc/>
        public string DeembeddingFilePath { get; }

        /// <inheritdoc/>
        public DeembeddingOrientation? DeembeddingOrientation { get; }

        /// <inheritdoc/>
        public IMultiplexer Multiplexer { get; }

        /// <inheritdoc/>
        public string RouteName { get; }

        /// <inheritdoc/>
        public ISwitchExecutiveVirtualDevice SwitchExecutiveVirtualDevice { get; }

        /// <inheritdoc/>
        public int SiteNumber
        {
            get
            {
                // SiteNumbers always has one element, so this check does not throw here.
                if (SiteNumbers.Length != 1)
                {
                    throw new InvalidOperationException("A pin map connection for pin '" + PinOrRelay.Name + "' specifies multiple sites, but the current application does not support shared pins. If you need support for shared pins, please contact National Instruments to obtain an updated version of this application.");
                }
                return SiteNumbers[0];
            }
        }

        /// <inheritdoc/>
        public string Channel { get; }

        /// <summary>
        /// Multiplexer, RouteName and SwitchExecutiveVirtualDevice are never assigned here, so they
        /// stay null.
        /// </summary>
        internal SystemConnection(IGroupItem pinOrRelay, IInstrument instrument, string channel, Internal.ConnectionBase internalConnection)
        {
            PinOrRelay = pinOrRelay;
            Instrument = instrument;
            Channel = channel;

            // Only pin connections supply de-embedding data. For relay or null internal
            // connections both de-embedding properties stay null.
            if (internalConnection is Internal.PinConnectionBase internalPinConnectionBase)
            {
                DeembeddingFilePath = internalPinConnectionBase.deembeddingFilePath;
                if (internalPinConnectionBase.deembeddingOrientationSpecified)
                {
                    DeembeddingOrientation = (DeembeddingOrientation)internalPinConnectionBase.deembeddingOrientation;
                }
            }
        }
    }
}
