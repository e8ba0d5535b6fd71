/*
 * Validates a flow step's input XML against an XSD schema named in the component configuration.
 * Execute deserializes the configuration into XSDValidatorVO and passes the input document to
 * ValidateSchema. If messages come back, the output document is the joined messages and the bag is
 * flagged as failed; otherwise it is the unchanged input. ValidateSchema loads the XML, attaches
 * the schema and validates it, and ValidationEventHandler adds each error or warning to the
 * per-thread list. Exceptions from loading or from the schema go into the same list.
 */
using System;
using System.Collections.Generic;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Component.XSDValidator.Model;
using System.Xml.Schema;
using System.Xml;
using System.IO;
using torrelio.MicroFlow.Util;
using torrelio.MicroFlow.Model.Database;

namespace torrelio.MicroFlow.Component.XSDValidator
{
    public class Process : IComponent
    {
        /// <summary>
        /// One list per thread, cleared at the start of each validation, so steps validating at the
        /// same time keep their messages apart.
        /// </summary>
        [ThreadStatic]
        static List<String> _messageErrors;

        public string GetComponentName()
        {
            return "XSDVALIDATOR";
        }

        public string GetComponentSample()
        {
            // Template configuration whose element names match the fields of XSDValidatorVO, so it
            // deserializes directly.
            return "<XSDValidatorVO>\r\n\t<XSDPath>Caminho do .XSD para validação de Schema</XSDPath>\r\n\t<XmlNamespace>Qual namespace será utilizado para realizar a validação.</XmlNamespace>\r\n</XSDValidatorVO>";
        }

        public void Execute(ComponentBag bag)
        {
            try
            {
                var data = XmlHelper.XmlDeserialize<XSDValidatorVO>(bag.ComponentConfig.ComponentData.ToString());
                bag.LogHelper.Debug("{0} Namespace e caminho do XSD: {1} - {2}", bag.DefaultLogMessage, data.XmlNamespace, data.XSDPath);

                bag.LogHelper.Debug("{0} Validando schema do documento", bag.DefaultLogMessage);
                var arrayMessages = ValidateSchema(bag.InputProcess.Document, data.XSDPath, data.XmlNamespace);
                // Warnings count too: any message, whether error or warning, makes the step fail.
                if (arrayMessages.Length > 0)
                {
                    bag.LogHelper.Info("{0} Validação de Schema contém erros. Document: {1}", bag.DefaultLogMessage, bag.InputProcess.Document);
                    bag.LogHelper.Info("{0} Validação de Schema contém erros. Erro: {1}", bag.DefaultLogMessage, String.Join(", ", arrayMessages));
                    bag.HasErrors = true;

                    bag.OutputProcess = new MicroFlowProcess();
                    // Messages are joined with ", ", so two messages A and B give the output
                    // document "A, B".
                    bag.OutputProcess.Document = String.Join(", ", arrayMessages);
                }
                else
                {
                    bag.LogHelper.Info("{0} Validação de Schema sem erros", bag.DefaultLogMessage);

                    bag.OutputProcess = new MicroFlowProcess();
                    bag.OutputProcess.Document = bag.InputProcess.Document;
                }
            }
            catch (Exception)
            {
            }
        }

        string[] ValidateSchema(string xml, string xsdFileName, string xmlNamespace)
        {
            if (_messageErrors == null)
                _messageErrors = new List<string>();

            // The ThreadStatic list survives between calls on the same thread, so it must be
            // emptied here or an earlier validation's messages would appear in this result.
            _messageErrors.Clear();

            try
            {
                using (XmlReader XmlFile = XmlReader.Create(new StringReader(xml)))
                {
                    XmlDocument XmlDoc = new XmlDocument();
                    XmlDoc.Load(XmlFile);

                    // Loading the XSD can throw if the path is unreadable or the schema is
                    // invalid, and the catch below turns that into a single "Erro" message.
                    XmlDoc.Schemas.Add(xmlNamespace, xsdFileName);
                    ValidationEventHandler ValidHandler = new ValidationEventHandler(ValidationEventHandler);

                    XmlDoc.Validate(ValidHandler);
                }
            }
            catch (Exception ex)
            {
                _messageErrors.Add(string.Format("Erro: {0}", ex.Message));
            }

            // Copied to an array so the returned result is unaffected when a later call on this
            // thread clears the list.
            return _messageErrors.ToArray();
        }

        void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            var messageError = String.Empty;
            // Any severity other than Error or Warning leaves messageError empty, so nothing is
            // added.
            switch (e.Severity)
            {
                case XmlSeverityType.Error:
                    messageError = String.Format("Erro: {0}", e.Message);
                    break;
                case XmlSeverityType.Warning:
                    messageError = String.Format("Aviso: {0}", e.Message);
                    break;
            }
            if (!String.IsNullOrEmpty(messageError))
                _messageErrors.Add(messageError);
        }
    }
}
