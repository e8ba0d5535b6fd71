/*
 * Exposes a mapper function that collects the distinct inner contents of every element with a
 * given tag name in an XML fragment and joins them with a separator. The fragment is wrapped in a
 * synthetic root so that several top-level elements parse as one document.
 */
namespace lorlaTra.Mapper.Functions
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

    public class DistinctXmlValues : FunctionMember
    {
        public override string Name
        {
            get { return "DistinctXmlValues"; }
        }

        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {

            //Defina informações da função
            var signature = new SignatureFunction
            {
                Description = "Função que verifica valores de uma tag específica que se repete em um xml",
                ReturnDescription = "Retorna os valores dessas tags em uma lista sem repetição",
                ReturnType = TypeEnum.String
            };
            //Adicione um ou mais parametros
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Xml", Description = "Xml que será verificado", Type = TypeEnum.String });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Nome da Tag", Description = "Nome da tag que se repete no Xml para capturar os valores", Type = TypeEnum.String });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Separador", Description = "Separador da LISTA DE RETORNO (string)", Type = TypeEnum.String });

            //Adicione a assinatura da função
            this.AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            var xml = pars[0].ToString();
            var trimmedXml = xml.TrimStart();
            // An XML declaration cannot appear inside the wrapper root, so it is cut off up to the
            // first '?>'. The whitespace check after '<?xml' leaves in place other processing
            // instructions whose target starts with 'xml'.
            if (trimmedXml.StartsWith("<?xml", StringComparison.Ordinal) && trimmedXml.Length > 5 && char.IsWhiteSpace(trimmedXml[5]))
                xml = trimmedXml.Substring(trimmedXml.IndexOf("?>", StringComparison.Ordinal) + 2);
            var tagName = pars[1].ToString();
            var separator = pars[2].ToString();

            XmlDocument xmlDoc = new XmlDocument();
            // Malformed XML throws XmlException, and there is no fallback.
            xmlDoc.LoadXml("<rootndd>" + xml + "</rootndd>");

            var uniqueValues = new List<string>();

            // GetElementsByTagName matches the qualified name at any depth, in document order.
            XmlNodeList tag = xmlDoc.GetElementsByTagName(tagName);
            // Example: '<a>1</a><a>2</a><a>1</a><a/>' with tag 'a' and separator ';' returns
            // '1;2'. Empty elements are skipped, comparison is exact and case-sensitive on
            // InnerXml (child markup included), and first-seen order is kept.
            for (int i = 0; i < tag.Count; i++)
                if (tag[i].InnerXml.Length > 0)
                    if (!uniqueValues.Contains(tag[i].InnerXml))
                        uniqueValues.Add(tag[i].InnerXml);
             
            return string.Join(separator, uniqueValues);
        }

        public override void Dispose()
        {
            
        }
    }
}
