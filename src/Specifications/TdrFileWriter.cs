using NationalInstruments.Semiconductor.Internal;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Allows users to write a TDR file to disk, based on a TdrConfiguration object and predefined schema.
    /// </summary>
    public class TdrFileWriter
    {
        /// <summary>
        /// Writes a TdrConfiguration object to a file.
        /// </summary>
        /// <param name="tdrConfiguration">The TdrConfiguration object to persist.</param>
        /// <param name="filePath">The file path to write the TDR to.</param>
        public void WriteTdr(TdrConfiguration tdrConfiguration, string filePath)
        {
            // FileMode.Create truncates an existing file.
            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                WriteTdr(tdrConfiguration, stream);
            }
        }

        /// <summary>
        /// Writes a TdrConfiguration object to a stream.
        /// </summary>
        /// <param name="tdrConfiguration">The TdrConfiguration object to persist.</param>
        /// <param name="stream">The stream to write the TDR to.</param>
        public void WriteTdr(TdrConfiguration tdrConfiguration, Stream stream)
        {
            var tdrFile = CreateSaveableTdrFile(tdrConfiguration);
            WriteTdrFileToStream(tdrFile, stream);
        }

        private TdrFileType CreateSaveableTdrFile(TdrConfiguration tdrConfiguration)
        {
            // The version written here must be one that ReadTdrFile accepts, currently "1.0", or
            // the files written cannot be loaded again.
            var fileFormatVersion = 1.0M;

            var tdrValues = tdrConfiguration.TdrPinInfos.Select(CreateSaveableTdrValue).ToArray();

            var saveableConfiguration = new TdrFileType
            {
                schemaVersion = fileFormatVersion,
                Comment = TranslateOptionalString(tdrConfiguration.Comment),
                TdrValue = tdrValues
            };

            return saveableConfiguration;
        }

        private TdrValueType CreateSaveableTdrValue(TdrPinInfo tdrPinInfo)
        {
            var tdrValue = new TdrValueType
            {
                instrument = tdrPinInfo.Instrument,
                channel = tdrPinInfo.Channel,
                Value = tdrPinInfo.TdrValue.ToString(CultureInfo.InvariantCulture),
                apply = tdrPinInfo.Enabled
            };

            return tdrValue;
        }

        private static string TranslateOptionalString(string optionalString)
        {
            // An empty comment becomes null so that XmlSerializer leaves out the optional element.
            return string.IsNullOrEmpty(optionalString) ? null : optionalString;
        }

        private void WriteTdrFileToStream(TdrFileType internalTdrFile, Stream stream)
        {
            // The StreamWriter is not disposed, because disposing it would close the caller's
            // stream. It is flushed in finally so buffered text still reaches the stream.
            var streamWriter = new StreamWriter(stream);

            try
            {
                var xmlWriterSettings = new XmlWriterSettings();
                // The caller's stream stays open after the XML writer is disposed.
                xmlWriterSettings.CloseOutput = false;
                xmlWriterSettings.Indent = true;

                using (var xmlWriter = XmlWriter.Create(streamWriter, xmlWriterSettings))
                {
                    var serializer = new XmlSerializer(typeof(TdrFileType));
                    serializer.Serialize(xmlWriter, internalTdrFile);
                }
            }
            finally
            {
                streamWriter.Flush();
            }
        }
    }
}
