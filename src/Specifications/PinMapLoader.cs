using System.IO;
using System.Xml;
using System.Xml.Serialization;
using NationalInstruments.Semiconductor.Internal;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Supplies methods to load pin map files.
    /// </summary>
    public class PinMapLoader : IPinMapLoader
    {
        /// <summary>
        /// Loads a pin map from a pin map file.
        /// </summary>
        /// <param name="pinMapPath">The path of the pin map file to load.</param>
        /// <returns>A pin map with the contents of the pin map file.</returns>
        public PinMap LoadPinMap(string pinMapPath)
        {
            // FileMode.Open throws if the file does not exist; the stream is disposed after
            // parsing completes.
            using (var file = new FileStream(pinMapPath, FileMode.Open, FileAccess.Read))
            {
                return LoadPinMap(file);
            }
        }

        /// <summary>
        /// Loads a pin map from a stream containing the pin map.
        /// </summary>
        /// <param name="pinMapStream">A stream containing the pin map.</param>
        /// <returns>A pin map with the contents of the pin map stream.</returns>
        public PinMap LoadPinMap(Stream pinMapStream)
        {
            return new PinMap(ReadPinMap(pinMapStream));    
        }

        private Internal.PinMap ReadPinMap(Stream stream)
        {
            Internal.PinMap pinMap;   
            
            // CloseInput = false keeps the XmlReader from closing its input when disposed.
            var xmlReaderSettings = new XmlReaderSettings { CloseInput = false };
            try
            {
                // leaveOpen keeps the StreamReader from closing the caller's stream as well.
                using (var textReader = new StreamReader(stream, System.Text.Encoding.UTF8, true, 1024, leaveOpen: true))
                {       
                    using (var xmlReader = XmlReader.Create(textReader, xmlReaderSettings))
                    {
                        var serializer = new XmlSerializer(typeof(Internal.PinMap));
                        pinMap = (Internal.PinMap)serializer.Deserialize(xmlReader);
                    }
                }
            }
            catch (System.InvalidOperationException e)
            {
                var message = e.Message;
                // The inner message usually names the actual problem and its position, so it is
                // appended to the generic outer message.
                if (!string.IsNullOrEmpty(e.InnerException?.Message))
                {
                    message += "\n" + e.InnerException.Message;
                }

                // Only the combined message is kept; the original exception and its stack trace
                // are not attached.
                throw new System.InvalidOperationException(message);
            }
            return pinMap;
        }
    }
}
