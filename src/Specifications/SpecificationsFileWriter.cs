using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using InternalSpecs = NationalInstruments.Semiconductor.Internal.Specifications.Specifications;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Type for saving Specifications into files or streams.
    /// </summary>
    public class SpecificationsFileWriter
    {
        /// <summary>
        /// When true, comments are left out of the written file.
        /// </summary>
        public bool InstrumentAffectingSettingsOnly { get; set; }

        /// <summary>
        /// Writes the Specifications object out in XML file format.
        /// </summary>
        /// <param name="specifications">Specifications object to write and save.</param>
        /// <param name="filePath">The XML file to be written to.</param>
        public void WriteSpecifications(Specifications specifications, string filePath)
        {
            // FileMode.Create truncates an existing file, so a failed write can leave a partly
            // written file behind.
            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                WriteSpecifications(specifications,stream);
            }
        }

        /// <summary>
        /// Writes the Specifications object out to a stream in an XML file format.
        /// </summary>
        /// <param name="specifications">Specifications object to write and save.</param>
        /// <param name="stream">The output stream the XML file is written to.</param>
        public void WriteSpecifications(Specifications specifications, Stream stream)
        {
            var saveableSpecifications = CreateSaveableSpecifications(specifications);
            WriteSpecificationsToStream(saveableSpecifications, stream);
        }

        /// <summary>
        /// Writes the Specifications object out to a stream in an XML file format.
        /// </summary>
        /// <param name="formulas">IEnumerable of Formula objects to write and save.</param>
        /// <param name="comment">Specifications comment</param>
        /// <param name="stream">The output stream the XML file is written to.</param>
        public void WriteSpecifications(IEnumerable<Formula> formulas, string comment, Stream stream)
        {
            var saveableSpecifications = CreateSaveableSpecifications(formulas, comment);
            WriteSpecificationsToStream(saveableSpecifications, stream);
        }

        /// <summary>
        /// XmlSpecifications-object-saving helper function - Given a Specifications formula collection list, and it's string comment, saves out the XmlSpecifications file.
        /// </summary>
        /// <param name="formulas">IEnumerable of Formula objects to write and save.</param>
        /// <param name="comment">Specifications object comment</param>
        /// <returns>The Specifications file format object</returns>
        private InternalSpecs CreateSaveableSpecifications(IEnumerable<Formula> formulas, string comment)
        {
            InternalSpecs saveableSpecifications = new InternalSpecs()
            {
                Item = TranslateOptionalString(InstrumentAffectingSettingsOnly ? string.Empty : comment),
                ItemElementName = Internal.Specifications.ItemChoiceType1.Comment,
                schemaVersion = Specifications.CurrentSchemaVersion,
                Section = CreateSaveableSections(from formula in formulas
                                                 group formula by formula.Section into formulasWithSameSection
                                                 select new SpecificationsSection(formulasWithSameSection)).ToArray()
            };
            return saveableSpecifications;
        }

        /// <summary>
        /// XmlSpecifications-object-saving helper function - Given a Specifications object, and it's whole list of formula collections and the Comment string, saves out the XmlSpecifications file.
        /// </summary>
        /// <param name="specifications">Specifications object to write and save.</param>
        /// <returns>The Specifications file format object</returns>
        private InternalSpecs CreateSaveableSpecifications(Specifications specifications)
        {
            InternalSpecs saveableSpecifications = new InternalSpecs()
            {
                Item = TranslateOptionalString(InstrumentAffectingSettingsOnly ? string.Empty : specifications.Comment),
                ItemElementName = Internal.Specifications.ItemChoiceType1.Comment,
                schemaVersion = Specifications.CurrentSchemaVersion,
                Section = CreateSaveableSections(specifications.Sections).ToArray()
            };

            return saveableSpecifications;
        }
            
        /// <summary>
        /// InternalSpecifications-object-saving helper function - Given a list of formula collections, saves out the collections as
        /// XmlSection objects.
        /// </summary>
        /// <param name="sections">IEnumerable of sections to be saved</param>
        private IEnumerable<Internal.Specifications.SpecificationsSection> CreateSaveableSections(IEnumerable<SpecificationsSection> sections)
        {
            return from section in sections
                   select CreateSaveableSection(section);
        }

        /// <summary>
        /// InternalSpecifications-object-saving helper function - Given a formula collection, saves out the collection as an XmlSection object.
        /// </summary>
        /// <param name="section">SpecificationsSection to be saved</param>
        /// <returns>InternalSpecifications struct object of a section</returns>
        private Internal.Specifications.SpecificationsSection CreateSaveableSection(SpecificationsSection section)
        {
            Internal.Specifications.SpecificationsSection saveableSection = new Internal.Specifications.SpecificationsSection()
            {
                name = section.Name,
                Formula = CreateSaveableFormulas(section.Formulas).ToArray(),
            };
            return saveableSection;
        }

        /// <summary>
        /// InternalSpecifications-object-saving helper function - Given an IEnumerable of Formula object, saves out the formula as an XmlFormula object.
        /// </summary>
        /// <param name="formulas">IEnumerable of Formula objects.</param>
        /// <returns></returns>
        private IEnumerable<Internal.Specifications.FormulaType> CreateSaveableFormulas(IEnumerable<Formula> formulas)
        {
            return from formula in formulas
                   select CreateSaveableFormula(formula);
        }

        /// <summary>
        /// InternalSpecifications-object-saving helper function - Given a Formula object, saves out the formula as an XmlFormula object.
        /// This function also excludes the namespace operator from being saved out, since that's not a characteristic of the formula per se.
        /// </summary>
        /// <param name="formula">A Formula object to save</param>
        /// <returns>InternalSpecifications struct object of a formula</returns>
        private Internal.Specifications.FormulaType CreateSaveableFormula(Formula formula)
        {
            Internal.Specifications.FormulaType saveableFormula = new Internal.Specifications.FormulaType()
            {
                symbol = formula.Symbol,
                Definition = formula.Definition,
                Item = TranslateOptionalString(InstrumentAffectingSettingsOnly ? string.Empty : formula.Comment),
                ItemElementName = Internal.Specifications.ItemChoiceType.Comment,
            };
            return saveableFormula;
        }

        /// <summary>
        /// InternalSpecifications-object-saving helper function - takes "" or null and returns null. Takes a valid string and returns
        /// that string.
        /// </summary>
        private static string TranslateOptionalString(string optionalString)
        {
            // Null makes the serializer omit the element, so an empty comment and a missing one
            // round-trip the same way.
            return string.IsNullOrEmpty(optionalString) ? null : optionalString;
        }

        /// <summary>
        /// Given a strongly-typed struct "XmlSpecifications", complete with namespaces for serialization as an XML file format, this function
        /// writes out an XmlSpecifications file.
        /// </summary>
        /// <param name="saveableSpecifications">Internal Specifications file format object.</param>
        /// <param name="stream">The output stream where the file is to be saved</param>
        private void WriteSpecificationsToStream(InternalSpecs saveableSpecifications, Stream stream)
        {
            // The StreamWriter is not disposed, because disposing it would close the caller's
            // stream; it is only flushed.
            StreamWriter sw = new StreamWriter(stream);
            try // the writer is flushed but not closed, so the caller's stream stays open
            {
                // Write UTF-8 encoding at the top of the file by getting a StreamWriter with the XmlWriterSettings
                XmlWriterSettings settings = new XmlWriterSettings()
                {
                    CloseOutput = false,
                    Indent = true
                };
                using (XmlWriter myXmlWriter = XmlWriter.Create(sw, settings))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(InternalSpecs));

                    // Set these namespaces so that the XML serializer knows to print out the Formula namespace prefix
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // Maps the Formula schema namespace to the prefix "f" so formula elements use
                    // that prefix instead of a generated one.
                    ns.Add("f", "http://schemas.vendor.example/Semiconductor/Formula.xsd");
                    xmlSerializer.Serialize(myXmlWriter, saveableSpecifications, ns);
                }
            }
            finally
            {
                // The flush runs in finally so whatever the XmlWriter wrote reaches the stream
                // even if serialization throws.
                sw.Flush();
            }
        }
    }
}
