using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using NationalInstruments.Semiconductor.Internal.Specifications;
using InternalSpecs = NationalInstruments.Semiconductor.Internal.Specifications.Specifications;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Type for loading Specifications.
    /// </summary>
    public class SpecificationsFileLoader : SchemaFileLoader, ISpecificationsFileLoader
    {
        /// <summary>
        /// Opens a file stream and loads a Specifications object
        /// </summary>
        /// <param name="specificationsFilePath">Filepath to the Specifications file.</param>
        /// <returns>A new Specifications object.</returns>
        public Specifications LoadSpecificationsFile(string specificationsFilePath)
        {
            // The file is opened read-only and closed when loading ends, even if validation
            // throws.
            using (var stream = new FileStream (specificationsFilePath, FileMode.Open, FileAccess.Read)) 
            {
                    return LoadSpecificationsFile(stream);
            }
        }

        /// <summary>
        /// Loads a new Specifications object from the specified stream.
        /// </summary>
        /// <param name="stream">Stream to load the specifications from.</param>
        public Specifications LoadSpecificationsFile(Stream stream)
        {
            string comment;
            // Validation and parsing happen here; the Specifications object is built only once the
            // whole list has loaded without error.
            List<Formula> formulaList = LoadSpecificationsFileAsFormulaList(stream, out comment);
            var newSpecifications = new Specifications();
            // A file without a comment element gives null, which is normalised to empty so Comment
            // never returns null after a load.
            newSpecifications.Comment = comment ?? string.Empty;

            foreach (var formula in formulaList)
            {
                // The internal AddFormula is used so loading does not mark formulas dirty or call
                // Refresh for each one.
                newSpecifications.AddFormula(formula);
            }

            return newSpecifications;
        }

        /// <summary>
        /// Loads the formulas and the comment of a Specifications file from the specified stream.
        /// </summary>
        public List<Formula> LoadSpecificationsFileAsFormulaList(Stream stream, out string comment)
        {
            string validationMessage;
            // The version check reads the stream before the schema reader does, so the stream must
            // be positioned correctly for the second read afterwards.
            bool success = ValidateXmlSchemaVersion(stream, "Specifications", new string[] { "1.0" }, out validationMessage);
            if (!success)
                throw new InvalidOperationException(validationMessage);

            // Read as XML using XmlReaderSettings
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.Schemas = Specifications.CreateXmlSchemaSet();
            // Identity constraints from the schema, such as unique keys, are enforced while
            // reading, so duplicate keys fail during deserialization.
            settings.ValidationFlags = XmlSchemaValidationFlags.ReportValidationWarnings | XmlSchemaValidationFlags.ProcessIdentityConstraints;
            settings.ValidationType = ValidationType.Schema;
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(InternalSpecs));
                InternalSpecs internalSpecifications = (InternalSpecs)xmlSerializer.Deserialize(reader); // Cast to internal struct file format object
                reader.Close();

                var specsFormulaList = new List<Formula>();
                // The comment lives in the choice element Item, and is null when the file has no
                // comment.
                comment = internalSpecifications.Item;

                // A file with no sections yields an empty list rather than a null reference.
                if (internalSpecifications.Section != null)
                {
                    foreach (NationalInstruments.Semiconductor.Internal.Specifications.SpecificationsSection section in internalSpecifications.Section)
                    {
                        // A section with no formulas has a null Formula array and adds nothing.
                        foreach (NationalInstruments.Semiconductor.Internal.Specifications.FormulaType internalFormula in section.Formula ?? Array.Empty<NationalInstruments.Semiconductor.Internal.Specifications.FormulaType>())
                        {
                            var formula = new Formula(false, true, string.Empty);
                            // Example: section "Power" and symbol "Vdd" give "Power.Vdd"; the
                            // writer saves only the symbol part, so the section name is the only
                            // source of the prefix.
                            formula.NamespacedSymbol = section.name + "." + internalFormula.symbol;
                            formula.Definition = internalFormula.Definition;
                            // A missing formula comment becomes empty so later writes can turn it
                            // back into an absent element.
                            formula.Comment = internalFormula.Item ?? string.Empty;
                            specsFormulaList.Add(formula);
                        }
                    }
                }

                return specsFormulaList;
            }
        }
    }
}
