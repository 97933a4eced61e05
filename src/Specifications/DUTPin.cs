/*
 * A per-site device pin that holds only its name; its kind is the class name and IsSiteItem is
 * always true.
 */
namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class DUTPin : IPin
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string PinKind { get; }

        /// <inheritdoc/>
        public bool IsSiteItem { get; }

        /// <summary/>
        public DUTPin(string name)
        {
            Name = name;
            PinKind = nameof(DUTPin);
            IsSiteItem = true;
        }
    }
}
