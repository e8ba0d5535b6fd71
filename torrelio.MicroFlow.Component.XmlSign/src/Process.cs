/*
 * Runs as a pipeline component that reads its settings from the bag and signs the input document
 * with SignXml. The signed XML goes into a new output process. Failures during signing do not
 * propagate; they set the bag's error flag and exception and put the error message in the output
 * document.
 */
using torrelio.MicroFlow.Component.XmlSign.Manager;
using torrelio.MicroFlow.Component.XmlSign.Model;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
using System;

namespace torrelio.MicroFlow.Component.XmlSign
{
    public class Process : IComponent
    {
        public string GetComponentName() => "XMLSIGN";

        public string GetComponentSample()
        {
            string sample = "<SignInformationVO>\r\n" +
                "\t<CertificateName>Nome do certificado para ser utilizado na assinatura do XML</CertificateName>\r\n" +
                "\t<XPathId>XPath da tag a ser assinada com o certificado.</XPathId>\r\n" +
                "\t<SignUsingNewMethod>Usar nova forma de assinar documentos</SignUsingNewMethod>\r\n" +
                "</SignInformationVO>";

            return sample;
        }

        public void Execute(ComponentBag bag)
        {
            // Deserialized outside the try, so invalid component data throws to the caller instead
            // of being recorded in the bag.
            SignInformationVO filter = XmlHelper.XmlDeserialize<SignInformationVO>(bag.ComponentConfig.ComponentData.ToString());
            try
            {
                SignXml xml = new SignXml();

                // Created before signing so the catch blocks always have an output to write the
                // error message into.
                bag.OutputProcess = new MicroFlowProcess();

                bag.LogHelper.Debug($"Assinando documento utilizando o novo método: {filter.SignUsingNewMethod}");
		        bag.LogHelper.Debug("{0} Assinando documento na tag: {1}", bag.DefaultLogMessage, string.IsNullOrEmpty(filter.TagToSign) ? "Sem tag selecionada" : filter.TagToSign);
		        bag.LogHelper.Debug("{0} Documento para assinar: {1}", bag.DefaultLogMessage, bag.InputProcess.Document);
                // A non-empty TagToSign takes precedence; otherwise XPathId is what is passed as
                // the second argument to SignXmlFiles.
                if (!string.IsNullOrEmpty(filter.TagToSign))
                {
                    string Result = xml.SignXmlFiles(bag.InputProcess.Document, 
                                                    filter.TagToSign, 
                                                    filter.CertificateName, 
                                                    filter.SignUsingNewMethod);
                    bag.OutputProcess.Document = Result;
                }
                else
                {
                    string result = xml.SignXmlFiles(bag.InputProcess.Document,  
                                                    filter.XPathId, 
                                                    filter.CertificateName, 
                                                    filter.SignUsingNewMethod);
                    bag.OutputProcess.Document = result;
                }
				bag.LogHelper.Debug("{0} Documento assinado: {1}", bag.DefaultLogMessage, bag.OutputProcess.Document);
            }
			catch (CertificateExpiredException ce)
            {
                bag.HasErrors = true;
				bag.Exception = ce;
                // Only the message is kept as output; the full exception stays available through
                // bag.Exception.
                bag.OutputProcess.Document = ce.Message;
			}
            catch (Exception e)
            {
                bag.HasErrors = true;
                bag.Exception = e;
                bag.OutputProcess.Document = e.Message;
            }
        }
    }
}
