using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using NationalInstruments.Semiconductor.Internal;
using NationalInstruments.Semiconductor.Specifications.Properties;

using ItemChoiceType = NationalInstruments.Semiconductor.Internal.ItemChoiceType;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>Writer for TimingFile generation.</summary>
    public class TimingFileWriter
    {
        /// <summary>Indicates to the writer wether to just include instrument-affecting settings or to include both
        /// instrument-affecting and non-instrument-affecting settings (such as comments, for example) in the serialized output.</summary>
        public bool InstrumentAffectingSettingsOnly { get; set; }

        /// <summary>Write timing to a file.</summary>
        /// <param name="timingSheet">The timing sheet to write out.</param>
        /// <param name="filePath">The path of the file to write the timing file to. The file will be
        ///     created if it does not exist already, and overwritten if it does exist. </param>
        public void WriteTiming(IFormulaBasedTimingSheet timingSheet, string filePath)
        {
            // FileMode.Create truncates an existing file, so a shorter sheet never leaves stale
            // XML from an earlier, longer one at the end.
            using (var file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                WriteTiming(timingSheet, file);
            }
        }

        /// <summary>Write timing to a stream.</summary>
        /// <param name="timingSheet">The timing sheet to write out.</param>
        /// <param name="stream">The stream to write the timing file to. This stream will remain open after this method exits.</param>
        public void WriteTiming(IFormulaBasedTimingSheet timingSheet, Stream stream)
        {
            // Wrapping the single sheet lets the one-sheet rule be checked in a single place for
            // every overload.
            WriteTiming(new[] {timingSheet}, stream);
        }

        /// <summary>Write timing to a stream.</summary>
        /// <param name="timingSheets">The timing sheets to write out. The current TimingFile specification only allows
        ///     one timing sheet per file.</param>
        /// <param name="stream">The stream to write the timing file to. This stream will remain open after this method exits.</param>
        public void WriteTiming(IEnumerable<IFormulaBasedTimingSheet> timingSheets, Stream stream)
        {
            // The whole file object is built and validated before anything is written, so an
            // invalid sheet throws before a byte reaches the stream.
            var serializableTimingFile = CreateSaveableTimingFile(timingSheets);
            WriteTimingFileToStream(serializableTimingFile, stream);
        }

        /// <summary>
        /// Creates a saveable timingsheet object from the internal formula based TimingSheet object.
        /// </summary>
        /// <param name="timingSheets">The timing sheets to translate. This TimingFile specification only supports one.</param>
        /// <returns>A saveable timing file containing the given timing sheet information.</returns>
        private TimingFileType CreateSaveableTimingFile(IEnumerable<IFormulaBasedTimingSheet> timingSheets)
        {
            var timingFile = new TimingFileType {schemaVersion = 1.0m};

            // ToArray forces every sheet to be translated before the count check, so a translation
            // error on any sheet surfaces first; zero sheets and two or more sheets both throw
            // here.
            var saveableTimingSheets = timingSheets.Select(CreateSaveableTimingSheet).ToArray();
            if (saveableTimingSheets.Length != 1)
                throw new ArgumentException(Resources.SchemaSupportsOnlyOneSheetPerFile);
            timingFile.TimingSheet = saveableTimingSheets[0];

            return timingFile;
        }

        /// <summary>
        /// Creates a saveable timing sheet object from the internal formula based timing sheet object.
        /// </summary>
        /// <param name="timingSheet">The timing sheet to translate.</param>
        /// <returns>A saveable timing sheet object containing the given timing sheet information.</returns>
        private TimingSheetType CreateSaveableTimingSheet(IFormulaBasedTimingSheet timingSheet)
        {
            var saveableTimingSheet = new TimingSheetType();

            saveableTimingSheet.name = timingSheet.Name;
            // When only instrument-affecting settings are wanted, the comment becomes empty and
            // then null, so no Comment element is written at all.
            saveableTimingSheet.Comment = TranslateOptionalString(InstrumentAffectingSettingsOnly ? String.Empty : timingSheet.Comment);

            var saveableTimeSets =
                timingSheet.TimeSets.Select(x => CreateSaveableTimeSet(x, timingSheet.PinEdges)).ToArray();
            // An empty array is left as null so the serializer omits the TimeSets element instead
            // of writing an empty one.
            if (saveableTimeSets.Length > 0)
                saveableTimingSheet.TimeSets = saveableTimeSets;

            return saveableTimingSheet;
        }

        /// <summary>
        /// Creates a saveable timeset object from the internal formula based timeset object.
        /// </summary>
        /// <param name="timeSet">The timeset to translate.</param>
        /// <param name="pinEdges">The pin edges corresponding to every pin present in the overall timing sheet. 
        ///     Only pin edges which refer to the given timeset will be included in the saved timeset.</param>
        /// <returns>A saveable timeset object containing the given timeset information.</returns>
        private TimeSetType CreateSaveableTimeSet(IFormulaBasedTimeSet timeSet, IEnumerable<IFormulaBasedPinEdge> pinEdges)
        {
            var saveableTimeSet = new TimeSetType();

            saveableTimeSet.name = timeSet.Name;
            saveableTimeSet.Comment = TranslateOptionalString(InstrumentAffectingSettingsOnly ? String.Empty : timeSet.Comment);
            // Only the formula text is saved, not an evaluated value, so the file stays
            // formula-based.
            saveableTimeSet.Period = timeSet.Period.Definition;

            // Pin edges are matched to the time set by exact, case-sensitive name; an edge whose
            // reference matches no time set is silently left out of the file.
            var associatedPinEdges = pinEdges.Where(pinEdge => pinEdge.TimeSetReference == timeSet.Name);
            var saveablePinEdges = associatedPinEdges.Select(CreateSaveablePinEdge).ToArray();
            // A time set with no matching pin edge makes the whole write fail, since the schema
            // needs at least one edge per time set.
            if (saveablePinEdges.Length > 0)
            {
                saveableTimeSet.PinEdges = saveablePinEdges;
            }
            else
            {
                throw new ArgumentException(Resources.SchemaRequiresAtLeastOnePinEdge);
            }

            return saveableTimeSet;
        }

        /// <summary>
        /// Creates a saveable pin edge object from the internal formula based pin edge object.
        /// </summary>
        /// <param name="pinEdge">The pin edge to translate.</param>
        /// <returns>A saveable pin edge object containing the given pin edge information.</returns>
        private PinEdgeType CreateSaveablePinEdge(IFormulaBasedPinEdge pinEdge)
        {
            var saveablePinEdge = new PinEdgeType();

            saveablePinEdge.pin = pinEdge.Pin;
            saveablePinEdge.Comment = TranslateOptionalString(InstrumentAffectingSettingsOnly ? String.Empty : pinEdge.Comment);
            saveablePinEdge.ItemElementName = ConvertDriveFormatToSaveableDriveFormat(pinEdge.DriveFormat);
            // The multiplier is written only when it differs from 1x; leaving
            // edgeMultiplierSpecified false lets the serializer omit the attribute, so 1x is the
            // implied default.
            if (pinEdge.EdgeMultiplier != EdgeMultiplier._1X)
            {
                saveablePinEdge.edgeMultiplier = ConvertEdgeMultiplierToSaveableEdgeMultiplier(pinEdge.EdgeMultiplier);
                saveablePinEdge.edgeMultiplierSpecified = true;
            }

            // The drive element type must agree with ItemElementName set above, since both are
            // chosen from the same DriveFormat.
            SetSaveableDriveEdgeData(pinEdge, saveablePinEdge);

            saveablePinEdge.Item1 = new CompareStrobeType();
            saveablePinEdge.Item1.Strobe = pinEdge.CompareStrobe.Definition;
            // Second-edge formulas are read only at 2x or above; at 1x the Strobe2, Data2 and
            // Return2 elements stay null and are not written.
            if (pinEdge.EdgeMultiplier >= EdgeMultiplier._2X)
                saveablePinEdge.Item1.Strobe2 = pinEdge.CompareStrobe2.Definition;
            saveablePinEdge.DataSource = ConvertDataSourceToSaveableDataSource(pinEdge.DataSource);

            return saveablePinEdge;
        }

        private static string TranslateOptionalString(string optionalString)
        {
            // Null rather than empty makes the serializer drop the element, so missing and blank
            // comments save the same way.
            return String.IsNullOrEmpty(optionalString)? null : optionalString;
        }

        #region Convert to Saveable Stuff

        private ItemChoiceType ConvertDriveFormatToSaveableDriveFormat(DriveFormat driveFormat)
        {
            switch (driveFormat)
            {
                case DriveFormat.NonReturn:
                    return ItemChoiceType.DriveNonReturn;
                case DriveFormat.ReturnToHigh:
                    return ItemChoiceType.ReturnToHigh;
                case DriveFormat.ReturnToLow:
                    return ItemChoiceType.ReturnToLow;
                case DriveFormat.SurroundByComplement:
                    return ItemChoiceType.SurroundByComplement;
                default:
                    throw new ArgumentException("Invalid enum specified for DriveFormat");
            }
        }

        private EdgeMultiplierType ConvertEdgeMultiplierToSaveableEdgeMultiplier(EdgeMultiplier edgeMultiplier)
        {
            switch (edgeMultiplier)
            {
                case EdgeMultiplier._1X:
                    return EdgeMultiplierType.Item1x;
                case EdgeMultiplier._2X:
                    return EdgeMultiplierType.Item2x;
                default:
                    throw new ArgumentException("Invalid enum value specified for edgeMultiplier");
            }
        }

        private DataSourceType ConvertDataSourceToSaveableDataSource(DataSource dataSource)
        {
            // Pattern is the only data source the file format accepts; any other value throws.
            if (dataSource == DataSource.Pattern)
                return DataSourceType.Pattern;
            throw new ArgumentException("Invalid enum specified for DataSource");
        }

        private void SetSaveableDriveEdgeData(IFormulaBasedPinEdge pinEdge, PinEdgeType saveablePinEdge)
        {
            // Non-return drive has no return edge, while the three return formats share one
            // element type with a Return edge and, at 2x, a Return2 edge.
            switch (pinEdge.DriveFormat)
            {
                case DriveFormat.NonReturn:
                {
                    var saveableDriveNonReturn = new DriveNonReturnType();
                    saveableDriveNonReturn.On = pinEdge.DriveOn.Definition;
                    saveableDriveNonReturn.Data = pinEdge.DriveData.Definition;
                    if (pinEdge.EdgeMultiplier >= EdgeMultiplier._2X)
                        saveableDriveNonReturn.Data2 = pinEdge.DriveData2.Definition;
                    saveableDriveNonReturn.Off = pinEdge.DriveOff.Definition;
                    saveablePinEdge.Item = saveableDriveNonReturn;
                    break;
                }
                case DriveFormat.ReturnToHigh:
                case DriveFormat.ReturnToLow:
                case DriveFormat.SurroundByComplement:
                {
                    var saveableDriveReturn = new DriveReturnType();
                    saveableDriveReturn.On = pinEdge.DriveOn.Definition;
                    saveableDriveReturn.Data = pinEdge.DriveData.Definition;
                    saveableDriveReturn.Return = pinEdge.DriveReturn.Definition;
                    if (pinEdge.EdgeMultiplier >= EdgeMultiplier._2X)
                    {
                        saveableDriveReturn.Data2 = pinEdge.DriveData2.Definition;
                        saveableDriveReturn.Return2 = pinEdge.DriveReturn2.Definition;
                    }
                    saveableDriveReturn.Off = pinEdge.DriveOff.Definition;
                    saveablePinEdge.Item = saveableDriveReturn;
                    break;
                }
            }
        }

        #endregion

        #region Saving out the xml

        private void WriteTimingFileToStream(TimingFileType timingFile, Stream stream)
        {
            // The StreamWriter is flushed but never disposed, because disposing it would close the
            // caller's stream, which must stay open.
            var writer = new StreamWriter(stream);
            try
            {
                // CloseOutput false keeps the XmlWriter from closing the underlying writer and
                // stream when it is disposed.
                var xmlWriterSettings = new XmlWriterSettings { CloseOutput = false, Indent = true };
                using (var xmlTextWriter = XmlWriter.Create(writer, xmlWriterSettings))
                {
                    var serializer = new XmlSerializer(typeof(TimingFileType));
                    serializer.Serialize(xmlTextWriter, timingFile);
                }
            }
            finally
            {
                // Flush runs in finally so whatever was buffered reaches the stream even if
                // serialization throws.
                writer.Flush();
            }
        }

        #endregion
    }
}
