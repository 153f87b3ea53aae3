/// <summary>
/// Class for validating a xml agains a xml schema xsd
/// </summary>
using Microsoft.Practices.EnterpriseLibrary.Validation;
using System;
using System.Text;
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
        /// Shared static state: concurrent calls to ValidateXml overwrite each other's results, so
        /// calls must not overlap.
        /// </summary>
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

            // Both strings are re-encoded as UTF-8 bytes; a document declaring another encoding is
            // parsed from these bytes.
            XmlSchema xmlSchema = XmlSchema.Read(new MemoryStream(Encoding.UTF8.GetBytes(schema.ToString())), ValidationHandler);

            schemaSet.Add(xmlSchema);

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas = schemaSet;
            settings.ValidationEventHandler += ValidationHandler;

            XmlReader reader = XmlReader.Create(new MemoryStream(Encoding.UTF8.GetBytes(xml.ToString())), settings);

            // Parse the file and display each of the nodes.
            try
            {
                while (reader.Read()) ;
            }
            catch (System.Exception e)
            {
                ValidationResult _validationResult =
                    new ValidationResult(e.Message, null, "XmlSchemaValidationError", "Schema Validation Error", null);
                _validationResults.AddResult(_validationResult);
            }

            // The reader is closed only on this path; an exception thrown before this point leaves
            // it open.
            reader.Close();

            return _validationResults;
        }


        /// <summary>
        /// Appends to the shared results of the current ValidateXml call, so it must only run
        /// during that call.
        /// </summary>
        private static void ValidationHandler(object sender, ValidationEventArgs args)
        {
            ValidationResult _validationResult =
                new ValidationResult(args.Message, null, "XmlSchemaValidationError", "Schema Validation Error", null);
            _validationResults.AddResult(_validationResult);
        }
    }
}
