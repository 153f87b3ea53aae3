/// <summary>
/// Class for validating a xml agains a xml schema xsd
/// </summary>
using Microsoft.Practices.EnterpriseLibrary.Validation;
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Encore.Utilities
{
    /// <summary>
    /// Class for validating a file agains a xml schema xsd
    /// </summary>
    public static class XmlSchemaValidator
    {
        /// <summary>
        /// The results of the ValidateXml call running on this thread.
        /// </summary>
        [ThreadStatic]
        private static ValidationResults _validationResults;

        /// <summary>
        /// Validate a xml document following a specific xml schema xsd.
        /// </summary>
        /// <param name="xml">The xml message to be validated.</param>
        /// <param name="schema">The xml schema defined using xsd.</param>
        public static ValidationResults ValidateXml(string xml, string schema)
        {
            // Reset before reading the schema because schema read errors are also routed to
            // ValidationHandler.
            _validationResults = new ValidationResults();

            // Set up validation
            XmlSchemaSet schemaSet = new XmlSchemaSet();

            // Both strings are read as text, so an encoding named in their declaration is ignored.
            XmlSchema xmlSchema = XmlSchema.Read(new StringReader(schema.ToString()), ValidationHandler);

            schemaSet.Add(xmlSchema);

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas = schemaSet;
            settings.ValidationEventHandler += ValidationHandler;

            XmlReader reader = XmlReader.Create(new StringReader(xml.ToString()), settings);

            // Parse the file and display each of the nodes.
            try
            {
                while (reader.Read()) ;
            }
            catch (System.Exception e)
            {
                ValidationResult validationResult =
                    new ValidationResult(e.Message, null, "XmlSchemaValidationError", "Schema Validation Error", null);
                _validationResults.AddResult(validationResult);
            }

            // The reader is closed only on this path; an exception thrown before this point leaves
            // it open.
            reader.Close();

            return _validationResults;
        }


        /// <summary>
        /// Appends to the results of the ValidateXml call running on this thread.
        /// </summary>
        private static void ValidationHandler(object sender, ValidationEventArgs args)
        {
            ValidationResult validationResult =
                new ValidationResult(args.Message, null, "XmlSchemaValidationError", "Schema Validation Error", null);
            _validationResults.AddResult(validationResult);
        }
    }
}
