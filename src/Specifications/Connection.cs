/*
 * Wraps one pin-map connection that binds a pin or relay to an instrument channel for one or more
 * sites. It can also carry a multiplexer route or a switch executive virtual device, plus
 * de-embedding data read from the internal connection. Each of the three internal constructors
 * fills at most one routing variant and forwards to the private constructor, which checks the site
 * array and copies the values. Routing fields that are not given stay null. SiteNumber expects
 * exactly one site and throws otherwise.
 */
using System;
using Internal = NationalInstruments.Semiconductor.Internal;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc cref="IConnection"/>
    public class Connection : IConnection
    {
        /// <inheritdoc/>
        public IGroupItem PinOrRelay { get; }

        /// <inheritdoc/>
        public IPin Pin => (IPin)PinOrRelay;

        /// <inheritdoc/>
        public IRelay Relay => (IRelay)PinOrRelay;

        /// <inheritdoc/>
        public string Channel { get; }

        /// <inheritdoc/>
        public IInstrument Instrument { get; }

        /// <inheritdoc/>
        public int[] SiteNumbers { get; }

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
                // The constructor rejects empty arrays, so any length other than one means several
                // sites share this connection. For example, sites {0,1} throws here rather than
                // returning site 0.
                if (SiteNumbers.Length != 1)
                {
                    throw new InvalidOperationException("A pin map connection for pin '" + PinOrRelay.Name + "' specifies multiple sites, but the current application does not support shared pins. If you need support for shared pins, please contact National Instruments to obtain an updated version of this application.");
                }
                return SiteNumbers[0];
            }
        }

        /// <summary>
        /// Plain connection: multiplexer, route name and switch executive device all stay null.
        /// </summary>
        internal Connection(IGroupItem pinOrRelay, IInstrument instrument, int[] sites, string channel, Internal.ConnectionBase internalConnection)
            : this(pinOrRelay, instrument, sites, channel, null, null, null, internalConnection)
        {
        }
        /// <summary>
        /// Multiplexed connection: routeName names the route through the given multiplexer, and the
        /// switch executive device stays null.
        /// </summary>
        internal Connection(IGroupItem pinOrRelay, IInstrument instrument, int[] sites, string channel, IMultiplexer multiplexer, string routeName, Internal.ConnectionBase internalConnection)
            : this(pinOrRelay, instrument, sites, channel, multiplexer, routeName, null, internalConnection)
        {
        }

        /// <summary>
        /// Switch executive connection: multiplexer and route name stay null.
        /// </summary>
        internal Connection(IGroupItem pinOrRelay, IInstrument instrument, int[] sites, string channel, ISwitchExecutiveVirtualDevice switchExecutiveVirtualDevice, Internal.ConnectionBase internalConnection)
            : this(pinOrRelay, instrument, sites, channel, null, null, switchExecutiveVirtualDevice, internalConnection)
        {
        }

        private Connection(IGroupItem pinOrRelay, IInstrument instrument, int[] sites, string channel, IMultiplexer multiplexer, string routeName, ISwitchExecutiveVirtualDevice switchExecutiveVirtualDevice, Internal.ConnectionBase internalConnection)
        {
            // Both site checks run before any property is set, and together they guarantee
            // SiteNumbers has at least one entry.
            if (sites == null)
            {
                throw new ArgumentNullException(nameof(sites));
            }

            if (sites.Length == 0)
            {
                throw new ArgumentException("A connection must refer to at least one site.", nameof(sites));
            }

            PinOrRelay = pinOrRelay;
            Instrument = instrument;
            // The caller's array reference is stored directly, so later writes to that array show
            // through SiteNumbers and SiteNumber.
            SiteNumbers = sites;
            Channel = channel;
            Multiplexer = multiplexer;
            RouteName = routeName;
            SwitchExecutiveVirtualDevice = switchExecutiveVirtualDevice;

            // Only pin connections supply de-embedding data. For any other connection type, or a
            // null internal connection, DeembeddingFilePath and DeembeddingOrientation stay null.
            if (internalConnection is Internal.PinConnectionBase internalPinConnectionBase)
            {
                DeembeddingFilePath = internalPinConnectionBase.deembeddingFilePath;
                // The Specified flag decides whether an orientation was given. When it is false
                // the nullable property stays null instead of taking whatever the internal field
                // holds.
                if (internalPinConnectionBase.deembeddingOrientationSpecified)
                {
                    DeembeddingOrientation = (DeembeddingOrientation)internalPinConnectionBase.deembeddingOrientation;
                }
            }
        }
    }
}
