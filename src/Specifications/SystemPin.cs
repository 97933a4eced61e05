/*
 * A system-wide pin that holds only its name; its kind is the class name and IsSiteItem is always
 * false, unlike DUTPin.
 */
namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class SystemPin : IPin
    {
        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string PinKind { get; }

        /// <inheritdoc/>
        public bool IsSiteItem { get; }

        /// <summary/>
        public SystemPin(string name)
        {
            Name = name;
            PinKind = nameof(SystemPin);
            IsSiteItem = false;
        }
    }
}
