namespace NationalInstruments.Semiconductor.Specifications
{
    /// <inheritdoc/>
    public class InstrumentResource : IInstrumentResource
    {
        /// <inheritdoc/>
        public string Name { get; internal set; }
    }
}
