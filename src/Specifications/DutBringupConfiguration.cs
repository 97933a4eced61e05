/*
 * Wraps a FormulaBasedDutBringupConfiguration and exposes its values read-only; the comment, relay
 * settings and pattern name pass straight through.
 */
namespace NationalInstruments.Semiconductor.Specifications
{
    public class DutBringupConfiguration
    {
        private readonly FormulaBasedDutBringupConfiguration _internalConfiguration;

        public string Comment => _internalConfiguration.Comment;

        public DutBringupRelayConfiguration RelayConfiguration => _internalConfiguration.RelayConfiguration;

        /// <summary>
        /// Each read builds a new wrapper around the inner part, so two reads return distinct
        /// objects.
        /// </summary>
        public ContinuityTestConfiguration ContinuityTest
            => new ContinuityTestConfiguration(_internalConfiguration.ContinuityTest);

        public PowerSequenceConfiguration PowerSequence
            => new PowerSequenceConfiguration(_internalConfiguration.PowerSequence);

        public string DutBringupPatternName => _internalConfiguration.DutBringupPatternName;

        public DutBringupConfiguration(FormulaBasedDutBringupConfiguration internalConfiguration)
        {
            _internalConfiguration = internalConfiguration;
        }
    }
}
