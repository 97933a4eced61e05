using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary/>
    public class SchemaFileLoader
    {
        /// <summary/>
        [ExcludeFromCodeCoverage]
        protected static void SchemaValidationCallback(object sender, ValidationEventArgs args)
        {
            // no-op
        }

        /// <summary>
        /// Validates the schemaVersion attribute on a given XML file.
        /// </summary>
        /// <returns>False if the schemaVersion attribute was not valid. True if it was valid OR we couldn't validate it.</returns>
        protected static bool ValidateXmlSchemaVersion(Stream stream, string rootElementName, string[] allowedSchemaVersions, out string errorMessage)
        {
            // The result stays true unless the root element is found and its version is missing or
            // not allowed, so malformed XML passes.
            bool validationSucceeded = true;
            errorMessage = "";
            try
            {
                // CloseInput is false so disposing the reader leaves the caller's stream open for
                // the real load that follows.
                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings() { CloseInput = false };
                using (XmlReader xmlReader = XmlReader.Create(stream, xmlReaderSettings))
                {
                    // skip any irrelevant elements and attributes
                    xmlReader.MoveToContent();

                    // Node Type may be EndElement after an XML parse error is encountered.
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // we're at the root element
                        if (xmlReader.Name == rootElementName)
                        {
                            // The attribute comparison is exact and case-sensitive, and a root
                            // element with a different name is not checked at all.
                            var schemaVersion = xmlReader.GetAttribute("schemaVersion");

                            // Retrieve line from the xmlReader for relevant error messaging
                            var lineNumber = ((IXmlLineInfo)xmlReader).LineNumber;

                            if (schemaVersion == null)
                            {
                                errorMessage = $"XML validation failed at line {lineNumber}: Missing schemaVersion attribute.";
                                validationSucceeded = false;
                            }
                            else if (!allowedSchemaVersions.Contains(schemaVersion))
                            {
                                string innerMessage = string.Format("Invalid schemaVersion '{0}'.", schemaVersion);
                                errorMessage = $"XML validation failed at line {lineNumber}: {innerMessage}";
                                validationSucceeded = false;
                            }
                        }
                    }
                }
            }
            catch (XmlException) { }
            finally
            {
                // Rewinds the stream even after an error so the caller can read it again from the
                // start; the stream must support seeking.
                stream.Position = 0;
            }

            return validationSucceeded;
        }
    }
}
