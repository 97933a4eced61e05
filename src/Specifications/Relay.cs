/*
 * Pin-map relays: the abstract base copies the name and the open and closed display labels. Each
 * subclass fixes RelayKind to its own class name and decides IsSiteItem: true for per-site relays,
 * false for system-wide ones.
 */
using Internal = NationalInstruments.Semiconductor.Internal;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc cref="IRelay"/>
    public abstract class Relay : IRelay
    {
        /// <inheritdoc/>
        public abstract bool IsSiteItem { get; }

        /// <inheritdoc/>
        public virtual string RelayKind { get; }

        /// <inheritdoc/>
        public virtual string Name { get; }

        /// <inheritdoc/>
        public virtual string OpenStateDisplayLabel { get; }

        /// <inheritdoc/>
        public virtual string ClosedStateDisplayLabel { get; }

        /// <summary/>
        public Relay(Internal.Relay internalRelay)
        {
            // Labels are copied as given. The base never sets RelayKind, which is why both
            // subclasses override it with their class name.
            Name = internalRelay.name;
            OpenStateDisplayLabel = internalRelay.openStateDisplayLabel;
            ClosedStateDisplayLabel = internalRelay.closedStateDisplayLabel;
        }
    }

    /// <inheritdoc cref="ISiteRelay"/>
    public class SiteRelay : Relay
    {
        /// <inheritdoc/>
        public override string RelayKind => nameof(SiteRelay);

        /// <inheritdoc/>
        public SiteRelay(Internal.SiteRelay internalSiteRelay)
         : base(internalSiteRelay)
        {
        }

        /// <inheritdoc/>
        public override bool IsSiteItem => true;
    }

    /// <inheritdoc cref="ISystemRelay"/>
    public class SystemRelay : Relay
    {
        /// <inheritdoc/>
        public override string RelayKind => nameof(SystemRelay);

        /// <inheritdoc/>
        public SystemRelay(Internal.SystemRelay internalSystemRelay)
         : base(internalSystemRelay)
        {
        }

        /// <inheritdoc/>
        public override bool IsSiteItem => false;
    }
}
