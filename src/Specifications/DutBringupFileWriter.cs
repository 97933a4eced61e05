/*
 * Turns a FormulaBasedDutBringupConfiguration back into the XML form that DutBringupFileLoader
 * reads. The CreateSaveable methods map each section onto the serializable file types. They write
 * each formula as its definition text and pass optional text through TranslateOptionalString,
 * which turns empty strings into null. WriteDutBringupFileToStream then serializes the result as
 * indented UTF-8 XML without closing the caller's stream.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using NationalInstruments.Semiconductor.Internal;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Provides operations to save DUT bring-up configurations to disk or another stream.
    /// </summary>
    public class DutBringupFileWriter 
    {
        /// <summary>
        /// Writes the DUT bring-up configuration to disk at the file path provided.
        /// </summary>
        /// <param name="dutBringup">The DUT bring-up configuration.</param>
        /// <param name="filePath">The file path where the DUT bring-up configuration is saved.</param>
        public void WriteDutBringup(FormulaBasedDutBringupConfiguration dutBringup, string filePath)
        {
            // FileMode.Create replaces any existing file at the path; the using block closes the
            // file after writing.
            using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                WriteDutBringup(dutBringup, fileStream);
            }
        }

        /// <summary>
        /// Writes the DUT bring-up configuration to the stream provided.
        /// </summary>
        /// <param name="dutBringup">The DUT bring-up configuration.</param>
        /// <param name="stream">The stream where the DUT bring-up configuration is saved.</param>
        public void WriteDutBringup(FormulaBasedDutBringupConfiguration dutBringup, Stream stream)
        {
            var dutBringupFile = CreateSaveableDutBringup(dutBringup);
            WriteDutBringupFileToStream(dutBringupFile, stream);
        }
        private DutBringupFileType CreateSaveableDutBringup(FormulaBasedDutBringupConfiguration dutBringup)
        {
            // Version 1.0 is the only version the loader accepts, so a different value here would
            // make written files unreadable by it.
            return new DutBringupFileType
            {
                schemaVersion = 1.0m,
                Comment = dutBringup.Comment,
                RelayConfiguration = CreateSaveableRelayConfiguration(dutBringup.RelayConfiguration),
                ContinuityTest = CreateSaveableContinuityTest(dutBringup.ContinuityTest),
                PowerSequence = CreateSaveablePowerSequence(dutBringup.PowerSequence),
                DutBringupPattern = CreateSaveableDutBringupPattern(dutBringup.DutBringupPatternName),
            };
        }

        private DutBringupRelayConfigurationType CreateSaveableRelayConfiguration(DutBringupRelayConfiguration relayConfiguration)
        {
            // A relay configuration element is built even when name and post delay are both unset.
            // A null PostDelay yields null text, which the loader treats as no delay.
            return new DutBringupRelayConfigurationType
            {
                RelayConfigurationName = TranslateOptionalString(relayConfiguration.RelayConfigurationName),
                PostDelaySeconds = TranslateOptionalString(relayConfiguration.PostDelay?.ToString(CultureInfo.InvariantCulture)),
            };
        }

        private ContinuityTestType CreateSaveableContinuityTest(FormulaBasedContinuityTestConfiguration continuityTest)
        {
            var continuityTestItems = new List<ContinuityTestItemType>();
            // Items keep their list order. Each formula is written as its definition text, not its
            // evaluated value, so expressions survive a save and reload.
            foreach (var continuityTestItem in continuityTest.ContinuityTestItems)
            {
                continuityTestItems.Add(CreateSaveableContinuityTestItem(continuityTestItem));
            }
            return new ContinuityTestType
            {
                ApertureTime = TranslateOptionalString(continuityTest.ApertureTime.Definition),
                SettlingTime = TranslateOptionalString(continuityTest.SettlingTime.Definition),
                ContinuityTestItems = continuityTestItems.ToArray(),
            };
        }

        private ContinuityTestItemType CreateSaveableContinuityTestItem(FormulaBasedContinuityTestItem continuityTestItem)
        {
            // Pin and Site are copied as stored, and Site is already in the normalized form the
            // item setter produced, such as "1, 3".
            return new ContinuityTestItemType
            {
                pin = continuityTestItem.Pin,
                site = continuityTestItem.Site,
                CurrentLevel = TranslateOptionalString(continuityTestItem.CurrentLevel.Definition),
                VoltageLimit = TranslateOptionalString(continuityTestItem.VoltageLimit.Definition),
                MaxVoltageDrop = TranslateOptionalString(continuityTestItem.MaxVoltageDrop.Definition),
                MinVoltageDrop = TranslateOptionalString(continuityTestItem.MinVoltageDrop.Definition),
            };
        }

        private PowerSequenceType CreateSaveablePowerSequence(FormulaBasedPowerSequenceConfiguration powerSequence)
        {
            var psItems = new List<PowerSequenceItemType>();
            foreach (var psItem in powerSequence.PowerSequenceItems)
            {
                psItems.Add(CreateSaveablePowerSequenceItem(psItem));
            }
            return new PowerSequenceType
            {
                PowerSequenceItems = psItems.ToArray()
            };
        }

        private DutBringupPatternType CreateSaveableDutBringupPattern(string patternName)
        {
            // A null or empty name yields no pattern element, which the loader reads back as a
            // null pattern name.
            if (!string.IsNullOrEmpty(patternName))
            {
                return new DutBringupPatternType()
                {
                    PatternName = patternName,
                };
            }
            return null;
        }

        private PowerSequenceItemType CreateSaveablePowerSequenceItem(FormulaBasedPowerSequenceItemConfiguration powerSequenceItem)
        {
            // Unlike the other fields, Pin is copied without translation, so an empty pin stays an
            // empty string.
            return new PowerSequenceItemType
            {
                pin = powerSequenceItem.Pin,
                PostSourceDelay = TranslateOptionalString(powerSequenceItem.PostSourceDelay.Definition),
                Comment = TranslateOptionalString(powerSequenceItem.Comment),
            };
        }

        private static string TranslateOptionalString(string optionalString)
        {
            // Null and empty text both become null, so an empty comment and a missing comment are
            // handed to the serializer the same way.
            return string.IsNullOrEmpty(optionalString) ? null : optionalString;
        }

        private void WriteDutBringupFileToStream(DutBringupFileType dutBringupFile, Stream stream)
        {
            // UTF8Encoding(false, true) writes no byte order mark and throws on characters it
            // cannot encode; the last constructor argument leaves the caller's stream open.
            using (StreamWriter streamWriter = new StreamWriter(stream, new UTF8Encoding(false, true), 1024, true))
            {
                // CloseOutput false stops the XmlWriter from closing the StreamWriter. Disposing
                // the XmlWriter and then the StreamWriter flushes all output into the stream.
                XmlWriterSettings settings = new XmlWriterSettings
                {
                    CloseOutput = false,
                    Indent = true,
                };

                using (XmlWriter xmlWriter = XmlWriter.Create(streamWriter, settings))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(DutBringupFileType));
                    xmlSerializer.Serialize(xmlWriter, dutBringupFile);
                }
            }
        }
    }
}
