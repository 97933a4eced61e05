/*
 * Loads a pin levels XML file from a path or a stream and turns it into one formula-based pin
 * levels sheet. ReadPinLevelsFile first checks that the schema version is 1.0, then deserializes
 * the file with XmlSerializer while validating it against a schema read from an embedded resource.
 * Validation messages, version errors and deserialization failures are collected into one message
 * and thrown together as a FileReadException. NewPinLevelsSheet then copies the digital, PPMU and
 * power pin level sets from the deserialized types into FormulaBasedDigitalPinLevelSet,
 * FormulaBasedPpmuPinLevelSet and FormulaBasedPowerPinLevelSet objects on a
 * FormulaBasedPinLevelsSheet.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;
using System.IO;

using NationalInstruments.Semiconductor.Internal;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Parses pin levels files
    /// </summary>
    public class PinLevelsFileLoader : SchemaFileLoader, IPinLevelsFileLoader
    {
        #region Public methods

        /// <summary>
        /// Reads pin levels XML format specifications  within the pinLevelsFilePath
        /// </summary>
        /// <param name="pinLevelsFilePath">The full path to the pin levels file.</param>
        /// <returns>A collection of FormulaBasedPinLevelssSheets </returns>
        public IEnumerable<IFormulaBasedPinLevelsSheet> LoadPinLevelsFile(string pinLevelsFilePath)
        {
            IEnumerable<IFormulaBasedPinLevelsSheet> pinLevelsSheets;

            // The file is opened read-only and disposed when this block ends. That is fine because
            // the stream overload builds and returns a fully populated List rather than a lazy
            // sequence, so nothing reads the stream after it closes.
            using (var stream = new FileStream(pinLevelsFilePath, FileMode.Open, FileAccess.Read))
            {
                pinLevelsSheets = LoadPinLevelsFile(stream);
            }

            return pinLevelsSheets;
        }

        /// <summary>
        /// Reads pin levels XML format specifications from the pinLevelsFileStream 
        /// </summary>
        /// <param name="pinLevelsFileStream">The stream from which pin levels file is read.</param>
        /// <returns>A collection of FormulaBasedPinLevelssSheets </returns>
        public IEnumerable<IFormulaBasedPinLevelsSheet> LoadPinLevelsFile(Stream pinLevelsFileStream)
        {
            // On a successful return the list holds exactly one sheet, because the deserialized
            // file exposes a single PinLevelsSheet.
            List<IFormulaBasedPinLevelsSheet> pinLevelsSheets = new List<IFormulaBasedPinLevelsSheet>();
            PinLevelsFileType pinLevelsFile = ReadPinLevelsFile(pinLevelsFileStream);
            pinLevelsSheets.Add(NewPinLevelsSheet(pinLevelsFile.PinLevelsSheet));
            return pinLevelsSheets;
        }
        #endregion

        #region Private methods

        private PinLevelsFileType ReadPinLevelsFile(Stream stream)
        {
            string readErrorMessage;
            PinLevelsFileType pinLevelsFile = null;
            // Holds the deserialization exception so the FileReadException thrown at the end can
            // carry it as its inner exception.
            InvalidOperationException innerException = null;
            // First validate the version using one XML verification step
            if (ValidateXmlSchemaVersion(stream, "PinLevelsFile", new string[]{"1.0"}, out readErrorMessage))
            {
                XmlSchema schema;

                // Parse the schema XML definition from the embedded resource
                using (var stringReader = new System.IO.StringReader(Properties.Resources.PinLevelsSchema))
                {
                    // The schema text is parsed again on every load. Problems in the schema itself
                    // go to SchemaValidationCallback, not to the file's error message.
                    schema = XmlSchema.Read(stringReader, new ValidationEventHandler(SchemaFileLoader.SchemaValidationCallback));
                }
                
                //With the schema read above, validate the XML file against it while reading.
                //Used for error checking in the file to ensure the XML file will deserialize correctly.
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.Schemas.Add(schema);
                // CloseInput is false so the XmlReader leaves the stream open, as does the
                // StreamReader below.
                readerSettings.CloseInput = false;
                readerSettings.ValidationType = System.Xml.ValidationType.Schema;
                // Because warnings are reported too, a schema warning also ends up in
                // readErrorMessage and fails the load. ProcessIdentityConstraints makes the reader
                // enforce any key, unique and keyref constraints that the schema declares.
                readerSettings.ValidationFlags = System.Xml.Schema.XmlSchemaValidationFlags.ReportValidationWarnings | XmlSchemaValidationFlags.ProcessIdentityConstraints;
                readerSettings.ValidationEventHandler += new ValidationEventHandler((sender, args) =>
                {
                    // When a handler is attached, XmlReader reports validation problems here
                    // instead of throwing, so parsing continues and every problem is gathered. For
                    // example, two invalid elements produce two lines, each starting with "Error
                    // (line N):".
                    string message = String.Format("Error (line {0}): {1}\n", args.Exception.LineNumber.ToString(CultureInfo.InvariantCulture), args.Message);
                    readErrorMessage += message;
                });
                try
                {
                    // leaveOpen is true so that disposing the StreamReader does not close the
                    // caller's stream. The reader starts from UTF-8 but detects the encoding from
                    // a byte order mark if one is present, and uses a 1024-character buffer.
                    using (StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8, true, 1024, leaveOpen: true))
                    {
                        using (XmlReader xmlReader = XmlReader.Create(sr, readerSettings))
                        {
                            var xmlSerializer = new XmlSerializer(typeof(PinLevelsFileType));
                            // XmlSerializer wraps malformed XML and type mismatches in an
                            // InvalidOperationException, which the catch below records instead of
                            // letting it escape.
                            pinLevelsFile = (PinLevelsFileType)xmlSerializer.Deserialize(xmlReader);
                        }
                    }
                }
                // Catch exceptions don't throw them, allow the rest of the validation to run before throwing exceptions.
                catch (InvalidOperationException exc)
                {
                    innerException = exc;
                    // Validation messages take priority because they carry line numbers. The
                    // exception text is used only when validation reported nothing. The inner
                    // exception's message is appended because it usually names the specific cause,
                    // while the outer message is more general.
                    if (string.IsNullOrEmpty(readErrorMessage))
                    {
                        readErrorMessage = exc.Message;
                        if (exc.InnerException != null && !string.IsNullOrEmpty(exc.InnerException.Message))
                        {
                            readErrorMessage += "\n" + exc.InnerException.Message;
                        }
                    }
                }
            }

            // Any collected text fails the load, even if deserialization succeeded. This covers a
            // wrong version, any schema warning or error, and any serializer failure.
            if (!String.IsNullOrEmpty(readErrorMessage))
            {
                throw new FileReadException(readErrorMessage, innerException);
            }
            return pinLevelsFile;
        }

        private IFormulaBasedPinLevelsSheet NewPinLevelsSheet(PinLevelsSheetType internalPinLevelSheet)
        {
            // A missing sheet comment becomes an empty string, which matches the empty Comment
            // that the formula-based sets start with.
            var newPinLevelsSheet = new FormulaBasedPinLevelsSheet(internalPinLevelSheet.name, internalPinLevelSheet.Comment ?? string.Empty);

            DigitalPinLevelSetType[] digitalPinLevelSets = internalPinLevelSheet.DigitalPinLevelSets;
            if (digitalPinLevelSets != null)
            {
                foreach (var digitalPinLevelSetInternal in digitalPinLevelSets)
                {
                    // Every pin name must be a valid formula identifier. The first invalid name
                    // throws a FormatException, so a partly built sheet is never returned.
                    if (!Formula.IsValidIdentifier(digitalPinLevelSetInternal.pin))
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.InvalidIdentifier, digitalPinLevelSetInternal.pin));
                    }

                    // The default constructor gives each level an empty Formula carrying its unit.
                    // A level that is absent from the XML arrives as null and is skipped, so its
                    // formula stays empty and the matching HasX property of the DigitalPinLevelSet
                    // wrapper reports false.
                    var digitalPinLevelSet = new FormulaBasedDigitalPinLevelSet();
                    digitalPinLevelSet.Pin = digitalPinLevelSetInternal.pin;
                    digitalPinLevelSet.Comment = digitalPinLevelSetInternal.Comment ?? string.Empty;

                    if (digitalPinLevelSetInternal.Vil != null)
                        digitalPinLevelSet.SetVil(digitalPinLevelSetInternal.Vil);
                    if (digitalPinLevelSetInternal.Vih != null)
                        digitalPinLevelSet.SetVih(digitalPinLevelSetInternal.Vih);
                    if (digitalPinLevelSetInternal.Vol != null)
                        digitalPinLevelSet.SetVol(digitalPinLevelSetInternal.Vol);
                    if (digitalPinLevelSetInternal.Voh != null)
                        digitalPinLevelSet.SetVoh(digitalPinLevelSetInternal.Voh);
                    if (digitalPinLevelSetInternal.Vterm != null)
                        digitalPinLevelSet.SetVterm(digitalPinLevelSetInternal.Vterm);
                    if (digitalPinLevelSetInternal.Iol != null)
                        digitalPinLevelSet.SetIol(digitalPinLevelSetInternal.Iol);
                    if (digitalPinLevelSetInternal.Ioh != null)
                        digitalPinLevelSet.SetIoh(digitalPinLevelSetInternal.Ioh);
                    if (digitalPinLevelSetInternal.Vcom != null)
                        digitalPinLevelSet.SetVcom(digitalPinLevelSetInternal.Vcom);
                    // TerminationModeSpecified is the XmlSerializer flag that tells whether the
                    // optional value was present. When it is false, the TerminationMode field
                    // holds only its default, so it must not be read.
                    if (!digitalPinLevelSetInternal.TerminationModeSpecified)
                    {
                        digitalPinLevelSet.TerminationMode = TerminationMode.NotSpecified;
                    }
                    else
                    {
                        switch (digitalPinLevelSetInternal.TerminationMode)
                        {
                            case TerminationModeType.ActiveLoad:
                                digitalPinLevelSet.TerminationMode = TerminationMode.ActiveLoad;
                                break;
                            case TerminationModeType.Vterm:
                                digitalPinLevelSet.TerminationMode = TerminationMode.Vterm;
                                break;
                            case TerminationModeType.HighZ:
                                digitalPinLevelSet.TerminationMode = TerminationMode.HighZ;
                                break;
                            // Any enum value without a matching case falls back to NotSpecified
                            // instead of throwing.
                            default:
                                digitalPinLevelSet.TerminationMode = TerminationMode.NotSpecified;
                                break;
                        }
                    }

                    newPinLevelsSheet.AddDigitalPinLevelSet(digitalPinLevelSet);
                }
            }

            // PPMU sets are copied the same way as the digital ones, but they have no termination
            // or sense option to translate.
            PpmuPinLevelSetType[] ppmuPinLevelSets = internalPinLevelSheet.PpmuPinLevelSets;
            if (ppmuPinLevelSets != null)
            {
                foreach (var ppmuPinLevelSetInternal in ppmuPinLevelSets)
                {
                    if (!Formula.IsValidIdentifier(ppmuPinLevelSetInternal.pin))
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.InvalidIdentifier, ppmuPinLevelSetInternal.pin));
                    }

                    var ppmuPinLevelSet = new FormulaBasedPpmuPinLevelSet();
                    ppmuPinLevelSet.Pin = ppmuPinLevelSetInternal.pin;
                    ppmuPinLevelSet.Comment = ppmuPinLevelSetInternal.Comment ?? string.Empty;

                    // Note the Formula property names on the PPMU set: there is a high clamp (Vch)
                    // and a low clamp (Vcl), and no separate current clamp or voltage range.
                    if (ppmuPinLevelSetInternal.Vf != null)
                        ppmuPinLevelSet.SetVf(ppmuPinLevelSetInternal.Vf);
                    if (ppmuPinLevelSetInternal.If != null)
                        ppmuPinLevelSet.SetIf(ppmuPinLevelSetInternal.If );
                    if (ppmuPinLevelSetInternal.Vch != null)
                        ppmuPinLevelSet.SetVch(ppmuPinLevelSetInternal.Vch);
                    if (ppmuPinLevelSetInternal.Vcl != null)
                        ppmuPinLevelSet.SetVcl(ppmuPinLevelSetInternal.Vcl);
                    if (ppmuPinLevelSetInternal.IRange != null)
                        ppmuPinLevelSet.SetIRange(ppmuPinLevelSetInternal.IRange);

                    newPinLevelsSheet.AddPpmuPinLevelSet(ppmuPinLevelSet);
                }
            }

            PowerPinLevelSetType[] powerPinLevelSets = internalPinLevelSheet.PowerPinLevelSets;
            if (powerPinLevelSets != null)
            {
                foreach (var powerPinLevelSetInternal in powerPinLevelSets)
                {
                    if (!Formula.IsValidIdentifier(powerPinLevelSetInternal.pin))
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.InvalidIdentifier, powerPinLevelSetInternal.pin));
                    }

                    var powerPinLevelSet = new FormulaBasedPowerPinLevelSet();
                    powerPinLevelSet.Pin = powerPinLevelSetInternal.pin;
                    powerPinLevelSet.Comment = powerPinLevelSetInternal.Comment ?? string.Empty;

                    if (powerPinLevelSetInternal.Vf != null)
                        powerPinLevelSet.SetVf(powerPinLevelSetInternal.Vf);
                    if (powerPinLevelSetInternal.Ic != null)
                        powerPinLevelSet.SetIc(powerPinLevelSetInternal.Ic);
                    if (powerPinLevelSetInternal.If != null)
                        powerPinLevelSet.SetIf(powerPinLevelSetInternal.If);
                    if (powerPinLevelSetInternal.Vc != null)
                        powerPinLevelSet.SetVc(powerPinLevelSetInternal.Vc);
                    if (powerPinLevelSetInternal.IRange != null)
                        powerPinLevelSet.SetIRange(powerPinLevelSetInternal.IRange);
                    // VRange exists only on power pin level sets. Leaving it unset keeps the empty
                    // voltage formula from the constructor.
                    if (powerPinLevelSetInternal.VRange != null)
                        powerPinLevelSet.SetVRange(powerPinLevelSetInternal.VRange);

                    // Sense follows the same pattern as termination mode: when SenseSpecified is
                    // false it becomes NotSpecified, and unrecognised values also map to
                    // NotSpecified.
                    if (!powerPinLevelSetInternal.SenseSpecified)
                    {
                        powerPinLevelSet.Sense = DCPowerMeasurementSense.NotSpecified;
                    }
                    else
                    {
                        switch (powerPinLevelSetInternal.Sense)
                        {
                            case DCPowerMeasurementSenseType.Local:
                                powerPinLevelSet.Sense = DCPowerMeasurementSense.Local;
                                break;
                            case DCPowerMeasurementSenseType.Remote:
                                powerPinLevelSet.Sense = DCPowerMeasurementSense.Remote;
                                break;
                            default:
                                powerPinLevelSet.Sense = DCPowerMeasurementSense.NotSpecified;
                                break;
                        }
                    }

                    // Within each kind, sets are added in the order they appear in the file.
                    // Digital sets are added first, then PPMU sets, then power sets.
                    newPinLevelsSheet.AddPowerPinLevelSet(powerPinLevelSet);
                }
            }

            return newPinLevelsSheet;
        } 
        #endregion
    }
}
