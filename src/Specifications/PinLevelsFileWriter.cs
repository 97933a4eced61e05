/*
 * Serializes formula-based pin levels sheets to XML in the pin levels file format. Every public
 * overload funnels into the overload that takes a sequence of sheets. That overload first converts
 * the sheets into the serializer's schema types, from PinLevelsFileType down to the per-pin set
 * types, and then writes them to the stream through XmlSerializer. InstrumentAffectingSettingsOnly
 * is read during conversion, so its value at call time decides whether the sheet and set comments
 * are kept. Empty strings are turned into null throughout, so the schema objects carry null rather
 * than empty text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using NationalInstruments.Semiconductor.Internal;
using NationalInstruments.Semiconductor.Specifications.Properties;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Supplies methods to write files in the pin levels file format.
    /// </summary>
    public class PinLevelsFileWriter
    {
        /// <summary>
        /// If true, only settings that affect the instrument behavior are saved to the pin levels file.
        /// </summary>
        public bool InstrumentAffectingSettingsOnly { get; set; }

        /// <summary>
        /// Writes the pin levels to a file at the specified path.
        /// </summary>
        /// <param name="pinLevelsSheet">A pin levels sheet for which you want to create a file.</param>
        /// <param name="filePath">The path of the file that you want to create.</param>
        public void WritePinLevels(IFormulaBasedPinLevelsSheet pinLevelsSheet, string filePath)
        {
            // FileMode.Create replaces any existing file at the path. The using block closes the
            // file after the stream overload returns or throws, so a failed conversion or write
            // can leave a truncated or partial file behind.
            using (var file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                WritePinLevels(pinLevelsSheet, file);
            }
        }

        /// <summary>
        /// Writes the given pin levels sheet to the specified stream.
        /// </summary>
        /// <param name="pinLevelsSheet">A pin levels sheet that you want to serialize.</param>
        /// <param name="stream">The stream to which you want to serialize the pin levels sheet.</param>
        public void WritePinLevels(IFormulaBasedPinLevelsSheet pinLevelsSheet, Stream stream)
        {
            // Wraps the single sheet in a one-element array so it passes the one-sheet check in
            // CreateSaveablePinLevelsFile.
            WritePinLevels(new[] { pinLevelsSheet }, stream);
        }

        /// <summary>
        /// Writes the given pin levels sheets to the specified stream.
        /// </summary>
        /// <param name="pinLevelsSheets">Pin levels sheets that you want to serialize.</param>
        /// <param name="stream">The stream to which you want to serialize the pin levels sheets.</param>
        public void WritePinLevels(IEnumerable<IFormulaBasedPinLevelsSheet> pinLevelsSheets, Stream stream)
        {
            // The whole schema object graph is built before anything is written, so conversion
            // errors (an unsupported enum value, or a sheet count other than one) throw without
            // touching the stream.
            var pinLevelsFile = CreateSaveablePinLevelsFile(pinLevelsSheets);
            WritePinLevelsFileToStream(pinLevelsFile, stream);
        }

        private PinLevelsFileType CreateSaveablePinLevelsFile(IEnumerable<IFormulaBasedPinLevelsSheet> pinLevelsSheets)
        {
            // The schema version is fixed at 1.0 for every file written.
            var pinLevelsFile = new PinLevelsFileType { schemaVersion = 1.0M };

            // ToArray converts every supplied sheet before the count is checked, so the input is
            // enumerated once and a conversion error in any sheet surfaces before the count error.
            var saveablePinLevelsSheets = pinLevelsSheets.Select(CreateSaveablePinLevelsSheet).ToArray();
            // The file holds exactly one sheet: an empty sequence and a sequence of two sheets
            // both throw ArgumentException.
            if (saveablePinLevelsSheets.Length != 1)
            {
                throw new ArgumentException(Resources.SchemaSupportsOnlyOneSheetPerFile);
            }

            pinLevelsFile.PinLevelsSheet = saveablePinLevelsSheets[0];
            return pinLevelsFile;
        }

        private PinLevelsSheetType CreateSaveablePinLevelsSheet(IFormulaBasedPinLevelsSheet pinlevelSheet)
        {
            // When InstrumentAffectingSettingsOnly is set, the sheet comment is replaced by an
            // empty string, which TranslateOptionalString then turns into null; a null or empty
            // source comment ends up the same way.
            var saveablePinlevelSheet = new PinLevelsSheetType
            {
                name = pinlevelSheet.Name,
                Comment = TranslateOptionalString(InstrumentAffectingSettingsOnly ? string.Empty : pinlevelSheet.Comment),
            };

            var saveableDigitalPinLevelSets = pinlevelSheet.DigitalPinLevelSets.Select(CreateSaveableDigitalPinLevelSet).ToArray();
            // A category with no sets leaves its array property unassigned rather than holding an
            // empty array; the PPMU and power sets below follow the same rule.
            if (saveableDigitalPinLevelSets.Length != 0)
            {
                saveablePinlevelSheet.DigitalPinLevelSets = saveableDigitalPinLevelSets;
            }

            var saveablePpmuPinLevelSets = pinlevelSheet.PpmuPinLevelSets.Select(CreateSaveablePpmuPinLevelSet).ToArray();
            if (saveablePpmuPinLevelSets.Length != 0)
            {
                saveablePinlevelSheet.PpmuPinLevelSets = saveablePpmuPinLevelSets;
            }

            var saveablePowerPinLevelSets = pinlevelSheet.PowerPinLevelSets.Select(CreateSaveablePowerPinLevelSet).ToArray();
            if (saveablePowerPinLevelSets.Length != 0)
            {
                saveablePinlevelSheet.PowerPinLevelSets = saveablePowerPinLevelSets;
            }

            return saveablePinlevelSheet;
        }

        private DigitalPinLevelSetType CreateSaveableDigitalPinLevelSet(IFormulaBasedDigitalPinLevelSet digitalPinLevelSet)
        {
            // Each level is copied from its formula's definition text, not from an evaluated
            // value, and empty definitions become null.
            var saveableDigitalPinLevelSet = new DigitalPinLevelSetType
            {
                pin = digitalPinLevelSet.Pin,
                Vil = CreatePinDefinitionString(digitalPinLevelSet.Vil),
                Vih = CreatePinDefinitionString(digitalPinLevelSet.Vih),
                Vol = CreatePinDefinitionString(digitalPinLevelSet.Vol),
                Voh = CreatePinDefinitionString(digitalPinLevelSet.Voh),
                Vterm = CreatePinDefinitionString(digitalPinLevelSet.Vterm),
                Iol = CreatePinDefinitionString(digitalPinLevelSet.Iol),
                Ioh = CreatePinDefinitionString(digitalPinLevelSet.Ioh),
                Vcom = CreatePinDefinitionString(digitalPinLevelSet.Vcom),
                TerminationModeSpecified = digitalPinLevelSet.TerminationMode != TerminationMode.NotSpecified,
                Comment = TranslateOptionalString(InstrumentAffectingSettingsOnly ? string.Empty : digitalPinLevelSet.Comment),
            };

            // TerminationModeSpecified follows the XmlSerializer Specified convention, so the mode
            // is written only when it is true. Translating only in that case keeps NotSpecified
            // out of TranslateTerminationMode, which would throw on it.
            if (saveableDigitalPinLevelSet.TerminationModeSpecified)
            {
                saveableDigitalPinLevelSet.TerminationMode = TranslateTerminationMode(digitalPinLevelSet.TerminationMode);
            }
            return saveableDigitalPinLevelSet;
        }

        private PpmuPinLevelSetType CreateSaveablePpmuPinLevelSet(IFormulaBasedPpmuPinLevelSet ppmuPinLevelSet)
        {
            return new PpmuPinLevelSetType
            {
                pin = ppmuPinLevelSet.Pin,
                Vf = CreatePinDefinitionString(ppmuPinLevelSet.Vf),
                If = CreatePinDefinitionString(ppmuPinLevelSet.If),
                Vch = CreatePinDefinitionString(ppmuPinLevelSet.Vch),
                Vcl = CreatePinDefinitionString(ppmuPinLevelSet.Vcl),
                IRange = CreatePinDefinitionString(ppmuPinLevelSet.IRange),
                Comment = TranslateOptionalString(InstrumentAffectingSettingsOnly ? string.Empty : ppmuPinLevelSet.Comment),
            };
        }

        private PowerPinLevelSetType CreateSaveablePowerPinLevelSet(IFormulaBasedPowerPinLevelSet powerPinLevelSet)
        {
            var saveablePowerPinLevelSet = new PowerPinLevelSetType
            {
                pin = powerPinLevelSet.Pin,
                Vf = CreatePinDefinitionString(powerPinLevelSet.Vf),
                Ic = CreatePinDefinitionString(powerPinLevelSet.Ic),
                If = CreatePinDefinitionString(powerPinLevelSet.If),
                Vc = CreatePinDefinitionString(powerPinLevelSet.Vc),
                IRange = CreatePinDefinitionString(powerPinLevelSet.IRange),
                VRange = CreatePinDefinitionString(powerPinLevelSet.VRange),
                SenseSpecified = powerPinLevelSet.Sense != DCPowerMeasurementSense.NotSpecified,
                Comment = TranslateOptionalString(InstrumentAffectingSettingsOnly ? string.Empty : powerPinLevelSet.Comment),
            };

            // Sense is handled like the digital termination mode: SenseSpecified decides whether
            // it is written, and NotSpecified is never passed to TranslateDCPowerMeasurementSense.
            if (saveablePowerPinLevelSet.SenseSpecified)
            {
                saveablePowerPinLevelSet.Sense = TranslateDCPowerMeasurementSense(powerPinLevelSet.Sense);
            }

            return saveablePowerPinLevelSet;
        }

        private static string CreatePinDefinitionString(Formula formula)
        {
            // The formula itself must be non-null, because its Definition is read directly.
            return TranslateOptionalString(formula.Definition);
        }

        private static string TranslateOptionalString(string optionalString)
        {
            // Null and empty both map to null: for example, "" becomes null, while "1.8" passes
            // through unchanged.
            if (!string.IsNullOrEmpty(optionalString))
            {
                return optionalString;
            }

            return null;
        }

        private TerminationModeType TranslateTerminationMode(TerminationMode terminationMode)
        {
            // Maps the public enum onto the schema enum one to one. Any other value, including
            // NotSpecified, throws ArgumentException.
            switch (terminationMode)
            {
                case TerminationMode.HighZ:
                    return TerminationModeType.HighZ;
                case TerminationMode.ActiveLoad:
                    return TerminationModeType.ActiveLoad;
                case TerminationMode.Vterm:
                    return TerminationModeType.Vterm;
                default:
                    throw new ArgumentException("Invalid enum value specified for TerminationMode");
            }
        }

        private DCPowerMeasurementSenseType TranslateDCPowerMeasurementSense(DCPowerMeasurementSense sense)
        {
            // Only Local and Remote have schema counterparts; every other value throws.
            switch (sense)
            {
                case DCPowerMeasurementSense.Local:
                    return DCPowerMeasurementSenseType.Local;
                case DCPowerMeasurementSense.Remote:
                    return DCPowerMeasurementSenseType.Remote;
                default:
                    throw new ArgumentException("Invalid enum value specified for DCPowerMeasurementSense");
            }
        }

        private void WritePinLevelsFileToStream(PinLevelsFileType pinLevelsFile, Stream stream)
        {
            // The StreamWriter is not disposed, because disposing it would also close the caller's
            // stream; it is only flushed in the finally block.
            var textWriter = new StreamWriter(stream);
            try
            {
                // CloseOutput set to false stops the XmlWriter from closing the StreamWriter when
                // the using block disposes it, and Indent makes the output indented by nesting
                // level.
                var xmlWriterSettings = new XmlWriterSettings { CloseOutput = false, Indent = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, xmlWriterSettings))
                {
                    var serializer = new XmlSerializer(typeof(PinLevelsFileType));
                    serializer.Serialize(xmlWriter, pinLevelsFile);
                }
            }
            finally
            {
                // Disposing the XmlWriter flushes it into the StreamWriter, but the StreamWriter
                // keeps its own buffer, so this Flush is what moves the text into the stream. It
                // runs even when serialization throws.
                textWriter.Flush();
            }
        }
    }
}
