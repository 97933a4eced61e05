namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// .NET class containing constants in NationalInstruments.Semiconductor.Specifications namespace.
    /// </summary>
    /// <exclude/>
    public class Constants
    {
        /// <summary>
        /// Identifier for public key.
        /// </summary>
        public const string PublicKeyIdentifier = "";
    }
}
