/*
 * Reads a TDR XML document from a path or a stream into a TdrConfiguration. The path overload
 * opens the file read-only and hands the stream to the stream overload. ReadTdrFile checks the
 * schema version, then deserializes into TdrFileType while validating against the schema text in
 * the resources. NewTdrConfiguration turns each value string into a UnitAwareNumericValue and adds
 * one pin entry per instrument and channel. Collected validation messages and unparsable values
 * both end in InvalidOperationException.
 */
using NationalInstruments.Semiconductor.Internal;
using NationalInstruments.Semiconductor.Specifications.Properties;
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Allows users to load a TDR file into a TdrConfiguration object using a predefined schema.
    /// </summary>
    public class TdrFileLoader : SchemaFileLoader, ITdrFileLoader
    {
        /// <summary>
        /// Loads an instance of the TdrConfiguration from a file on the disk.
        /// </summary>
        /// <param name="tdrFilePath">The TDR file to load.</param>
        /// <returns>A TdrConfiguration representing the TDR load from file.</returns>
        public TdrConfiguration LoadTdrFile(string tdrFilePath)
        {
            TdrConfiguration tdrConfiguration;
            // FileMode.Open throws if the file does not exist. The stream overload leaves its
            // stream open, so this using block is what closes the file.
            using (var stream = new FileStream(tdrFilePath, FileMode.Open, FileAccess.Read))
            {
                tdrConfiguration = LoadTdrFile(stream);
            }

            return tdrConfiguration;
        }

        /// <summary>
        /// Loads an instance of the TdrConfiguration from a stream.
        /// </summary>
        /// <param name="stream">The stream from which to load the TDR file.</param>
        /// <returns>A TdrConfiguration representing the TDR load from file.</returns>
        public TdrConfiguration LoadTdrFile(Stream stream)
        {
            var internalTdrFile = ReadTdrFile(stream);
            return NewTdrConfiguration(internalTdrFile);
        }

        private TdrConfiguration NewTdrConfiguration(TdrFileType internalTdrFile)
        {
            var configuration = new TdrConfiguration();

            // A missing comment becomes an empty string, so Comment is never null after loading.
            configuration.Comment = (internalTdrFile.Comment ?? string.Empty);

            //populate the pin instrument and channel information
            if (null != internalTdrFile.TdrValue)
            {
                // A document with no value elements leaves TdrValue null and yields a
                // configuration with no pins.
                foreach (var tdrValue in internalTdrFile.TdrValue)
                {
                    var channel = tdrValue.channel;
                    UnitAwareNumericValue tdrInfo;

                    // The invariant culture is used with no previous unit. Base units may be set,
                    // so "50 Ω" splits into the number 50 and the unit Ω with no prefix.
                    if (!UnitAwareNumericValue.TryParse(tdrValue.Value, CultureInfo.InvariantCulture, out tdrInfo))
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidTdrValue, channel, tdrValue.instrument));
                    }
                    
                    // A second entry for the same instrument and channel throws ArgumentException
                    // from AddTdrPinInfo.
                    configuration.AddTdrPinInfo(tdrValue.instrument, channel, tdrInfo, tdrValue.apply);
                }
            }

            return configuration;
        }

        private TdrFileType ReadTdrFile(Stream stream)
        {
            string readErrorMessage;
            TdrFileType tdrFile = null;
            // Schema reading and deserialization run only when the root "TdrFile" carries the
            // version "1.0". Any message this call leaves in readErrorMessage is thrown below.
            if (ValidateXmlSchemaVersion(stream, "TdrFile", new string[] { "1.0" }, out readErrorMessage))
            {
                XmlSchema schema;
                using (var strReader = new StringReader(Resources.TdrSchema))
                {
                    schema = XmlSchema.Read(strReader, SchemaValidationCallback);
                }

                var xmlSchemaSettings = new XmlReaderSettings();
                xmlSchemaSettings.Schemas.Add(schema);
                // CloseInput false and leaveOpen below keep the caller's stream open.
                xmlSchemaSettings.CloseInput = false;
                xmlSchemaSettings.ValidationType = ValidationType.Schema;
                // Warnings are reported to the handler too, so they also end the load.
                xmlSchemaSettings.ValidationFlags = XmlSchemaValidationFlags.ReportValidationWarnings
                                                        | XmlSchemaValidationFlags.ProcessIdentityConstraints;

                xmlSchemaSettings.ValidationEventHandler += new ValidationEventHandler((sender, args) =>
                {
                    readErrorMessage += $"Error (line {args.Exception.LineNumber.ToString(CultureInfo.InvariantCulture)}): {args.Message}\n";
                });

                try
                {
                    using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8, true, 1024, leaveOpen: true))
                    using (var xmlReader = XmlReader.Create(reader, xmlSchemaSettings))
                    {
                        //validate with the Xml Schema
                        var serializer = new XmlSerializer(typeof(TdrFileType));
                        // Validation happens during this single deserializing read.
                        tdrFile = (TdrFileType)serializer.Deserialize(xmlReader);
                    }
                }
                catch (InvalidOperationException schemaValidationException)
                {
                    // Messages already collected by the handler take priority. Only when none
                    // exist are the exception's message and its inner message used.
                    if (string.IsNullOrEmpty(readErrorMessage))
                    {
                        readErrorMessage = schemaValidationException.Message;
                        if (schemaValidationException.InnerException != null 
                            && !string.IsNullOrEmpty(schemaValidationException.InnerException.Message))
                        {
                            readErrorMessage += $"\n{schemaValidationException.InnerException.Message}";
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(readErrorMessage))
            {
                throw new InvalidOperationException(readErrorMessage);
            }

            return tdrFile;
        }
    }
}
