/*
 * Turns a timing XML stream into formula-based timing objects. ReadTimingFile checks the schema
 * version, validates against the embedded timing schema and deserializes the file. It gathers
 * every validation or deserialization message and throws them together as one FileReadException.
 * NewTimingSheet then builds one sheet from the file's single TimingSheet element. Each time set
 * gets its pin edges from NewPinEdge, and each pin edge object is shared by its time set and by
 * the sheet. NewPinEdge maps the file's enum choices and checks that second-edge elements match
 * the edge multiplier.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using NationalInstruments.Semiconductor.Specifications.Properties;
using InternalTimingFileType = NationalInstruments.Semiconductor.Internal.TimingFileType;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Loads a timing sheet from an XML timing file. These routines are base routines of many kinds.
    /// Only the first timing sheet is read currently.
    /// </summary>
    public class TimingFileLoader : SchemaFileLoader, ITimingFileLoader
    {
        /// <summary>
        /// Loads a new timing sheet from the XML timing file
        /// </summary>
        /// <returns>A new timing sheet</returns>
        public IEnumerable<IFormulaBasedTimingSheet> LoadTimingFile(string timingFilePath)
        {
            // The stream is opened read-only and disposed once LoadTimingFile returns, which is
            // safe because the returned list is fully built before then.
            using (FileStream stream = new FileStream(timingFilePath, FileMode.Open, FileAccess.Read))
            {
                return LoadTimingFile(stream);
            }
        }

        /// <summary>
        /// Loads the timing sheets from the specified XML timing stream.
        /// </summary>
        /// <returns>A collection of timing sheets. At the time of this writing
        /// <see cref="NationalInstruments.Semiconductor.Specifications.FormulaBasedTimingSheet"/>
        /// is the only concrete implementation of a timing sheet.</returns>
        public IEnumerable<IFormulaBasedTimingSheet> LoadTimingFile(Stream stream)
        {
            // The returned list always holds exactly one sheet, because the file type exposes a
            // single TimingSheet.
            var timingSheets = new List<IFormulaBasedTimingSheet>();
            var internalTimingFile = ReadTimingFile(stream);
            timingSheets.Add(NewTimingSheet(internalTimingFile.TimingSheet));
            return timingSheets;
        }

        private IFormulaBasedTimingSheet NewTimingSheet(NationalInstruments.Semiconductor.Internal.TimingSheetType internalTimingSheet)
        {
            // A missing sheet comment becomes an empty string, as do missing time set and pin edge
            // comments further down.
            var newTimingSheet = new FormulaBasedTimingSheet(internalTimingSheet.name, internalTimingSheet.Comment ?? String.Empty);

            // Populate the time set collection
            if (internalTimingSheet.TimeSets != null)
            {
                foreach (NationalInstruments.Semiconductor.Internal.TimeSetType internalTimeSet in internalTimingSheet.TimeSets)
                {
                    // The period formula text is passed through unevaluated; the time set stores
                    // it as a definition only.
                    var newTimeSet = new FormulaBasedTimeSet(internalTimeSet.name, internalTimeSet.Period, internalTimeSet.Comment ?? string.Empty);
                    foreach (NationalInstruments.Semiconductor.Internal.PinEdgeType internalPinEdge in internalTimeSet.PinEdges)
                    {
                        // The pin edge is given the owning time set's name, so it records which
                        // time set it belongs to.
                        var newPinEdge = NewPinEdge(newTimeSet.Name, internalPinEdge);
                        newTimeSet.AddPinEdgeReference(newPinEdge);
                        // The same pin edge instance goes into both the time set and the sheet, so
                        // an edit through either one is seen by both.
                        newTimingSheet.AddPinEdge(newPinEdge);
                    }
                    newTimingSheet.AddTimeSet(newTimeSet);
                }
            }
            return newTimingSheet;
        }

        private DriveFormat ItemChoiceTypeToDriveFormat(NationalInstruments.Semiconductor.Internal.ItemChoiceType driveItemChoice)
        {
            // NonReturn is the starting value, so any choice not matched below maps to
            // DriveFormat.NonReturn.
            var driveFormat = DriveFormat.NonReturn;
            switch (driveItemChoice)
            {
                case NationalInstruments.Semiconductor.Internal.ItemChoiceType.DriveNonReturn:
                    driveFormat = DriveFormat.NonReturn;
                    break;
                case NationalInstruments.Semiconductor.Internal.ItemChoiceType.ReturnToHigh:
                    driveFormat = DriveFormat.ReturnToHigh;
                    break;
                case NationalInstruments.Semiconductor.Internal.ItemChoiceType.ReturnToLow:
                    driveFormat = DriveFormat.ReturnToLow;
                    break;
                case NationalInstruments.Semiconductor.Internal.ItemChoiceType.SurroundByComplement:
                    driveFormat = DriveFormat.SurroundByComplement;
                    break;
            }
            return driveFormat;
        }

        private EdgeMultiplier EdgeMultiplierTypeToEdgeMultiplier(NationalInstruments.Semiconductor.Internal.EdgeMultiplierType edgeMultiplier, string pin)
        {
            switch (edgeMultiplier)
            {
                case NationalInstruments.Semiconductor.Internal.EdgeMultiplierType.Item1x:
                    return EdgeMultiplier._1X;
                case NationalInstruments.Semiconductor.Internal.EdgeMultiplierType.Item2x:
                    return EdgeMultiplier._2X;
                default:
                    // Any multiplier other than 1x or 2x is rejected with a message naming the
                    // pin.
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidEdgeMultiplierValueInTimingFile, pin));
            }
        }

        private DataSource DataSourceTypeToDataSource(NationalInstruments.Semiconductor.Internal.DataSourceType dataSourceType, string pin)
        {
            // Pattern is the only data source accepted; every other value throws a FormatException
            // naming the pin.
            if (dataSourceType == NationalInstruments.Semiconductor.Internal.DataSourceType.Pattern)
            {
                return DataSource.Pattern;
            }
            else
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidDataSourceInTimingFile, pin));
            }

        }

        private FormulaBasedPinEdge NewPinEdge(string timeSetName, NationalInstruments.Semiconductor.Internal.PinEdgeType internalPinEdge)
        {
            // Construct a new PinEdge with the applicable time set
            if (!Formula.IsValidIdentifier(internalPinEdge.pin))
                throw new FormatException(string.Format(CultureInfo.CurrentCulture,Resources.InvalidIdentifier, internalPinEdge.pin));

            // Compare mode is always Strobe. The drive format comes from ItemElementName, which is
            // the same choice that decides the concrete type of Item in the switch below.
            var newPinEdge = new FormulaBasedPinEdge(internalPinEdge.pin, timeSetName, internalPinEdge.Comment ?? String.Empty) { CompareMode = CompareMode.Strobe, DriveFormat = ItemChoiceTypeToDriveFormat(internalPinEdge.ItemElementName), DataSource = DataSourceTypeToDataSource(internalPinEdge.DataSource, internalPinEdge.pin) };

            // When the file omits the edgeMultiplier attribute, the pin edge keeps its own default
            // multiplier. The checks below then use that default.
            if (internalPinEdge.edgeMultiplierSpecified)
            {
                newPinEdge.EdgeMultiplier = EdgeMultiplierTypeToEdgeMultiplier(internalPinEdge.edgeMultiplier, internalPinEdge.pin);
            }

            newPinEdge.SetCompareStrobe(internalPinEdge.Item1.Strobe);
            // The check runs before SetCompareStrobe2 so that, once the multiplier is at least 2X,
            // Strobe2 is known to be non-null when it is set.
            CheckForMissingOrUnexpectedEdgeMultiplierEdge(newPinEdge.EdgeMultiplier, EdgeMultiplier._2X, "Strobe2", internalPinEdge.Item1.Strobe2, internalPinEdge.pin);
            // This relies on the enum order: _2X must compare greater than _1X for >= to select
            // the doubled edges.
            if (newPinEdge.EdgeMultiplier >= EdgeMultiplier._2X)
            {
                newPinEdge.SetCompareStrobe2(internalPinEdge.Item1.Strobe2);
            }

            // Only the non-return drive has no Return edge. The three return-style formats share
            // DriveReturnType and also set Return, plus Return2 when the multiplier is 2X.
            switch(internalPinEdge.ItemElementName)
            {
                case NationalInstruments.Semiconductor.Internal.ItemChoiceType.DriveNonReturn:
                    var driveNonReturn = internalPinEdge.Item as NationalInstruments.Semiconductor.Internal.DriveNonReturnType;
                    newPinEdge.SetDriveOn(driveNonReturn.On);
                    newPinEdge.SetDriveData(driveNonReturn.Data);
                    newPinEdge.SetDriveOff(driveNonReturn.Off);
                    CheckForMissingOrUnexpectedEdgeMultiplierEdge(newPinEdge.EdgeMultiplier, EdgeMultiplier._2X, "Data2", driveNonReturn.Data2, internalPinEdge.pin);
                    if(newPinEdge.EdgeMultiplier >= EdgeMultiplier._2X)
                    {
                        newPinEdge.SetDriveData2(driveNonReturn.Data2);
                    }
                    break;
                case NationalInstruments.Semiconductor.Internal.ItemChoiceType.ReturnToHigh:
                case NationalInstruments.Semiconductor.Internal.ItemChoiceType.ReturnToLow:
                case NationalInstruments.Semiconductor.Internal.ItemChoiceType.SurroundByComplement:
                    var driveReturn = internalPinEdge.Item as NationalInstruments.Semiconductor.Internal.DriveReturnType;
                    newPinEdge.SetDriveOn(driveReturn.On); 
                    newPinEdge.SetDriveData(driveReturn.Data);
                    newPinEdge.SetDriveReturn(driveReturn.Return);
                    newPinEdge.SetDriveOff(driveReturn.Off);
                    CheckForMissingOrUnexpectedEdgeMultiplierEdge(newPinEdge.EdgeMultiplier, EdgeMultiplier._2X, "Data2", driveReturn.Data2, internalPinEdge.pin);
                    // Data2 and Return2 are checked separately, so a 2X pin edge that is missing
                    // either one fails with a message naming that element.
                    CheckForMissingOrUnexpectedEdgeMultiplierEdge(newPinEdge.EdgeMultiplier, EdgeMultiplier._2X, "Return2", driveReturn.Return2, internalPinEdge.pin);
                    if (newPinEdge.EdgeMultiplier >= EdgeMultiplier._2X)
                    {
                        newPinEdge.SetDriveData2(driveReturn.Data2);
                        newPinEdge.SetDriveReturn2(driveReturn.Return2);
                    }
                    break;
            }

            return newPinEdge;
        }

        /// <summary>
        /// Example: with a 1X multiplier and a Strobe2 value present, the unexpected-element error
        /// is thrown. With 2X and Strobe2 null, the missing-element error is thrown. 1X with null
        /// and 2X with a value both pass.
        /// </summary>
        private void CheckForMissingOrUnexpectedEdgeMultiplierEdge (EdgeMultiplier edgeMultiplier, EdgeMultiplier minRequiredEdgeMultiplier, string edgeMultiplierEdgeName, string edgeMultiplierEdgeValue, string pin)
        {
            if (edgeMultiplier < minRequiredEdgeMultiplier && edgeMultiplierEdgeValue != null)
            {
                throw new FormatException(GetUnexpectedEdgeElementErrorMessage(edgeMultiplierEdgeName, pin));
            }
            else if (edgeMultiplier >= minRequiredEdgeMultiplier && edgeMultiplierEdgeValue == null)
            {
                throw new FormatException(GetMissingExpectedEdgeElementErrorMessage(edgeMultiplierEdgeName, pin));
            }
        }

        internal static string GetUnexpectedEdgeElementErrorMessage(string edgeMultiplierEdgeName, string pin)
        {
            return string.Format(CultureInfo.CurrentCulture, Resources.UnexpectedEdgeElementInTimingFile, edgeMultiplierEdgeName, pin);
        }

        internal static string GetMissingExpectedEdgeElementErrorMessage(string edgeMultiplierEdgeName, string pin)
        {
            return string.Format(CultureInfo.CurrentCulture, Resources.MissingExpectedEdgeElementInTimingFile, edgeMultiplierEdgeName, pin);
        }

        private InternalTimingFileType ReadTimingFile(Stream stream)
        {
            string readErrorMessage;
            InternalTimingFileType timingFile = null;
            InvalidOperationException exception = null;
            // The version check must pass before any schema parsing is done; on failure its
            // message skips the parse and is thrown at the end.
            bool success = ValidateXmlSchemaVersion(stream, "TimingFile", new string[] { "1.0" }, out readErrorMessage);
            if (success)
            {
                XmlSchema schema;
                // The schema text is an embedded resource. SchemaValidationCallback receives any
                // problems found while reading the schema itself.
                using (StringReader reader = new StringReader(Resources.TimingSchema))
                {
                    schema = XmlSchema.Read(reader, SchemaValidationCallback);
                }

                var settings = new XmlReaderSettings();
                settings.Schemas.Add(schema);
                // CloseInput false keeps the XmlReader from closing the stream, as leaveOpen does
                // for the StreamReader around it.
                settings.CloseInput = false;
                settings.ValidationType = ValidationType.Schema;
                // ProcessIdentityConstraints makes key and unique rules in the schema take part in
                // validation, not just element structure.
                settings.ValidationFlags = XmlSchemaValidationFlags.ReportValidationWarnings | XmlSchemaValidationFlags.ProcessIdentityConstraints;
                settings.ValidationEventHandler += (sender, args) =>
                {
                    // Validation problems do not stop reading. Each message, with the line number
                    // the reader reports, is appended so that all of them are shown together.
                    string validationMsg = string.Format("Error (line {0}): {1}\n", args.Exception.LineNumber.ToString(CultureInfo.InvariantCulture), args.Message);
                    readErrorMessage += validationMsg;
                };

                try
                {

                    // Encoding falls back to UTF-8, but a byte order mark overrides it. leaveOpen
                    // keeps the caller's stream open after the reader is disposed.
                    using (StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8, true, 1024, leaveOpen: true))
                    {
                        using (XmlReader myXmlReader = XmlReader.Create(sr, settings))
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(InternalTimingFileType));
                            timingFile = (InternalTimingFileType)xmlSerializer.Deserialize(myXmlReader);
                        }
                    }
                }
                catch (InvalidOperationException exc)
                {
                    // The caught exception is kept as the inner exception of the FileReadException
                    // thrown below.
                    exception = exc;
                    // Messages collected during validation take precedence. The serializer's own
                    // message, plus its inner message if it has one, is used only when no
                    // validation message was collected.
                    if (string.IsNullOrEmpty(readErrorMessage))
                    {
                        readErrorMessage = exc.Message;
                        if (exc.InnerException != null && !string.IsNullOrEmpty(exc.InnerException.Message))
                            readErrorMessage += "\n" + exc.InnerException.Message;
                    }
                }
            }

            // Any message collected so far, from the version check, schema validation or
            // deserialization, ends the load with a FileReadException.
            if (!string.IsNullOrEmpty(readErrorMessage))
            {
                throw new FileReadException(readErrorMessage, exception);
            }

            return timingFile;
        }
    }
}
