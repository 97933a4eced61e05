/*
 * Turns a DUT bring-up XML file into a FormulaBasedDutBringupConfiguration. The path overload
 * opens the file and hands its stream to the stream overload. That overload calls
 * ReadDutBringupFile to check the schema version, validate against the embedded schema and
 * deserialize, then copies each section that is present into a new configuration. Validation and
 * deserialization problems are gathered into one InvalidOperationException, and invalid pins,
 * sites or units can also throw while the configuration is built.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using NationalInstruments.Semiconductor.Internal;
using NationalInstruments.Semiconductor.Specifications.Properties;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Provides operations to load DUT bring-up files from disk or another stream.
    /// </summary>
    public class DutBringupFileLoader : SchemaFileLoader, IDutBringupFileLoader
    {
        /// <summary>
        /// Loads the bring-up settings for a PXI DUT from the specified DUT bring-up configuration file.
        /// </summary>
        /// <param name="dutBringupFilePath">The path of the file on disk containing the DUT bring-up configuration.</param>
        /// <returns>
        /// The loaded DUT bring-up configuration.
        /// </returns>
        public FormulaBasedDutBringupConfiguration LoadDutBringupFile(string dutBringupFilePath)
        {
            // The using block disposes the file stream after parsing finishes or throws; the
            // readers made in ReadDutBringupFile are set to leave the stream open.
            using (var fileStream = new FileStream(dutBringupFilePath, FileMode.Open, FileAccess.Read))
            {
                return LoadDutBringupFile(fileStream);
            }
        }
        /// <summary>
        /// Loads the bring-up settings for a PXI DUT from the specified stream.
        /// </summary>
        /// <param name="stream">The stream containing the DUT bring-up configuration.</param>
        /// <returns>
        /// The loaded DUT bring-up configuration.
        /// </returns>
        public FormulaBasedDutBringupConfiguration LoadDutBringupFile(Stream stream)
        {
            var dutBringupFile = ReadDutBringupFile(stream);
            // The pattern name stays null when the file has no bring-up pattern element, which is
            // what the writer emits for an empty name.
            var configuration = new FormulaBasedDutBringupConfiguration
            {
                Comment = dutBringupFile.Comment,
                DutBringupPatternName = dutBringupFile.DutBringupPattern?.PatternName,
            };
            var relayConfiguration = dutBringupFile.RelayConfiguration;
            if (relayConfiguration != null)
            {
                configuration.RelayConfiguration.RelayConfigurationName = relayConfiguration.RelayConfigurationName;
                // An empty or missing post delay leaves PostDelay null. Otherwise the text is
                // parsed with base unit s, and the PostDelay setter throws FormatException for any
                // other base unit.
                if (!string.IsNullOrEmpty(relayConfiguration.PostDelaySeconds))
                {
                    configuration.RelayConfiguration.PostDelay = UnitAwareNumericValue.Parse(
                        relayConfiguration.PostDelaySeconds,
                        "s",
                        string.Empty,
                        false,
                        CultureInfo.InvariantCulture);
                }
            }
            var continuityTest = dutBringupFile.ContinuityTest;
            if (continuityTest != null)
            {
                foreach (var continuityTestItem in continuityTest.ContinuityTestItems)
                {
                    // The item constructor rejects an empty or non-identifier pin and normalizes
                    // the site text, throwing FormatException on bad entries; for example "3, 1,1"
                    // is stored as "1, 3". Formula texts are only stored here, not evaluated.
                    var configItem = new FormulaBasedContinuityTestItem(
                        continuityTestItem.pin,
                        continuityTestItem.site,
                        continuityTestItem.CurrentLevel,
                        continuityTestItem.VoltageLimit,
                        continuityTestItem.MaxVoltageDrop,
                        continuityTestItem.MinVoltageDrop);
                    configuration.ContinuityTest.AddContinuityTestItem(configItem);
                }
                // Without a continuity test section, aperture and settling time keep the empty
                // definitions set by the default constructor.
                configuration.ContinuityTest.SetApertureTime(continuityTest.ApertureTime);
                configuration.ContinuityTest.SetSettlingTime(continuityTest.SettlingTime);
            }
            var powerSequence = dutBringupFile.PowerSequence;
            if (powerSequence != null)
            {
                foreach (var powerSequenceItem in powerSequence.PowerSequenceItems)
                {
                    var configItem = new FormulaBasedPowerSequenceItemConfiguration(
                        powerSequenceItem.pin,
                        powerSequenceItem.PostSourceDelay,
                        powerSequenceItem.Comment);
                    configuration.PowerSequence.AddPowerSequenceItem(configItem);
                }
            }
            return configuration;
        }
        private DutBringupFileType ReadDutBringupFile(Stream stream)
        {
            string readErrorMessage;
            DutBringupFileType dutBringupFile = null;
            // Receives the root element name and the accepted versions. Only when it returns true
            // is the stream parsed; otherwise its error message, if any, is thrown below.
            if (ValidateXmlSchemaVersion(stream, "DutBringupFile", new[] { "1.0" }, out readErrorMessage))
            {
                XmlSchema dutBringupSchema;
                using(StringReader stringReader = new StringReader(Resources.DutBringupSchema))
                {
                    dutBringupSchema = XmlSchema.Read(stringReader, SchemaValidationCallback);
                }

                var settings = new XmlReaderSettings();
                settings.Schemas.Add(dutBringupSchema);
                // Keeps the caller's stream open after the XmlReader is disposed, leaving disposal
                // to whoever opened it.
                settings.CloseInput = false;
                settings.ValidationType = ValidationType.Schema;
                // Warnings are reported as well as errors, and schema keys and uniqueness
                // constraints are enforced, so both kinds of event reach the error message.
                settings.ValidationFlags = XmlSchemaValidationFlags.ReportValidationWarnings | XmlSchemaValidationFlags.ProcessIdentityConstraints;
                settings.ValidationEventHandler += (sender, args) =>
                {
                    // Each event appends its own line with a line number, so several problems in
                    // one file are reported together.
                    string message = string.Format("Error (line {0}): {1}\n", args.Exception.LineNumber.ToString(CultureInfo.InvariantCulture), args.Message);
                    readErrorMessage += message;
                };
                try
                {
                    using(StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.UTF8, true, 1024, leaveOpen: true))
                    {
                        using (XmlReader xmlReader = XmlReader.Create(streamReader, settings))
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(DutBringupFileType));
                            dutBringupFile = (DutBringupFileType)xmlSerializer.Deserialize(xmlReader);
                        }
                    }
                }
                catch (InvalidOperationException ex)
                {
                    // XmlSerializer wraps parse failures in InvalidOperationException. Messages
                    // already collected by validation take priority; only without them are the
                    // exception message and its inner message used.
                    if (string.IsNullOrEmpty(readErrorMessage))
                    {
                        readErrorMessage = ex.Message;
                        if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                        {
                            readErrorMessage += "\n" + ex.InnerException.Message;
                        }
                    }
                }
            }
            // Any collected message throws, even if deserialization produced an object, so a file
            // with only validation warnings is still rejected.
            if (!string.IsNullOrEmpty(readErrorMessage))
            {
                throw new InvalidOperationException(readErrorMessage);
            }
            return dutBringupFile;
        }
    }
}
