/*
 * Validates an XML string against one XSD file and returns every reported problem as a message
 * line; an empty list means no errors were reported. ValidateXml resets a shared message list,
 * then reads the whole document through a schema-validating XmlReader, while the event handler
 * appends each schema violation to that list and reading continues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using ObvoNo.Map4Connect.Helper.General;

namespace ObvoNo.Map4Connect.Parser.Controller.XmlParser
{
    public class XmlSchemaValidator
    {
        /// <summary>
        /// Shared by ValidateXml and ValidationEventHandler. It is replaced at the start of each
        /// call, and the list returned is this same instance.
        /// </summary>
        private List<string> _errorMessages;

        // Validates the xml
        public List<string> ValidateXml(string schemaFilename, string xmlContent, string encodingName)
        {
            // Instancia a lista de erros
            _errorMessages = new List<string>();

            try
            {
                // Verifica se o xsd existe
                if (File.Exists(schemaFilename))
                {
                    var settings = new XmlReaderSettings
                    {
                        ValidationType = ValidationType.Schema
                    };

                    var schemaSet = new XmlSchemaSet();
                    settings.Schemas = schemaSet;

                    // A null target namespace makes the set use the namespace declared in the
                    // schema file. A schema that fails to load throws and is reported by the outer
                    // catch.
                    schemaSet.Add(null, schemaFilename);
                    // With a handler attached, schema errors are raised as events instead of being
                    // thrown, so one pass can collect several of them.
                    settings.ValidationEventHandler += ValidationEventHandler;

                    // Pega a string que pode ter uma codificação diferente do arquivo e transforma em Stream pr leitura do XMLReader
                    using (XmlReader xmlReader = XmlReader.Create(new MemoryStream(EncodingHelper.GetEncoding(encodingName).GetBytes(xmlContent)), settings))
                    {
                        // Faz a varredura do xml
                        try
                        {
                            // Reading to the end is what drives validation. A well-formedness
                            // error throws XmlException and stops the pass, so errors after that
                            // point are not collected.
                            while (xmlReader.Read()) { }
                        }
                        catch (XmlException ex)
                        {
                            // A well-formedness error is recorded with its line number only.
                            _errorMessages.Add(string.Format("Linha: {0} Erro: {1}", ex.LineNumber, ex.Message));
                        }
                    }
                }
                else
                    _errorMessages.Add(string.Format("O xsd informado não foi encontrado. Caminho informado: '{0}'", schemaFilename));
            }
            
            catch (Exception ex)
            {
                // Any other failure, such as a schema that cannot be loaded, becomes one message
                // instead of an exception.
                _errorMessages.Add(string.Format("Ocorreu uma exceção durante o processamento, as informações enviadas são inválidas. Mensagem: '{0}'", ex.Message));
            }
            return _errorMessages;
        }

        // Exception handler for the events catched
        private void ValidationEventHandler(object sender, ValidationEventArgs args)
        {
            // Each schema message carries the line and column of the validation error.
            _errorMessages.Add(string.Format("Linha: {0} Coluna: {1} Erro: {2}", args.Exception.LineNumber, args.Exception.LinePosition, args.Exception.Message));
        }
    }
}
