/*
 * Collects every element with a given tag name from an XML document or fragment. It returns their
 * inner XML rewrapped in new, numbered element names, one element per line. The input is wrapped
 * in a synthetic root so fragments with several top-level elements can load, which is why a
 * leading XML declaration must be stripped first.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ListTagIncrement : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "ListTagIncrement"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Verifica valores de uma tag específica que se repete em um xml"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Retorna os valores dessas tags em uma lista sem repetição e retonar novas tags conforme configuração realizada"; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>
                    {
                        new FunctionParameterInfo{ Name = "Xml", Description = "Xml que será verificado", Required = true },
                        new FunctionParameterInfo{ Name = "Nome da Tag", Description = "Nome da tag que se repete no Xml para capturar os valores", Required = true },
                        new FunctionParameterInfo{ Name = "Nova Tag", Description = "Nome da tag que será retornada para o mapeador. A repetição do campo deve ser informado entre chaves conforme apresentado no exemplo: Fatura.{0}", Required = true }
                    };
            }
        }

        public override object Execute(object[] pars)
        {
            var xmlValue = pars[0].ToString();
            var trimmedXml = xmlValue.TrimStart();
            // Only a real declaration is removed: "<?xml" must be followed by whitespace, so a
            // processing instruction such as <?xml-stylesheet ...?> stays. When it matches,
            // everything up to and including the first "?>" is dropped.
            if (trimmedXml.StartsWith("<?xml", System.StringComparison.Ordinal) && trimmedXml.Length > 5 && char.IsWhiteSpace(trimmedXml[5]))
                xmlValue = trimmedXml.Substring(trimmedXml.IndexOf("?>", System.StringComparison.Ordinal) + 2);
            var tagName = pars[1].ToString();
            var tagToReturn = pars[2].ToString();

            var doc = new XmlDocument();
            // LoadXml throws XmlException on malformed input, and nothing here catches it.
            doc.LoadXml("<rootndd>" + xmlValue + "</rootndd>");

            var xmlReturn = new StringBuilder();
            var nodeListValues = new List<string>();

            // Matches by qualified name at any depth, in document order.
            var xmlNodeList = doc.GetElementsByTagName(tagName);
            for (var i=0;i< xmlNodeList.Count; i++)
            {
                // Elements with no inner content are skipped but still use up an index.
                if (xmlNodeList[i].InnerXml.Length > 0)
                {
                    // The index is the position among all matches, empty ones included. For
                    // example, <Num>10</Num><Num/><Num>30</Num> with Fatura.{0} gives
                    // <Fatura.0>10</Fatura.0> and <Fatura.2>30</Fatura.2>. Braces that do not form
                    // a valid format item make string.Format throw FormatException.
                    var newTagName = string.Format(tagToReturn, i);
                    var xmlAppend = "<" + newTagName + ">" + xmlNodeList[i].InnerXml + "</" + newTagName + ">";
                    xmlReturn.AppendLine(xmlAppend);
                    nodeListValues.Add(xmlNodeList[i].InnerXml);
                }   
            }

            return xmlReturn.ToString();
        }
    }
}
