/*
 * Exposes a mapper function that rewrites every non-empty occurrence of a tag in an XML fragment
 * as a new element, one per line. The new element's name comes from a numbered template. It strips
 * a leading XML declaration and wraps the fragment in a synthetic root the same way
 * DistinctXmlValues does.
 */
namespace lorlaTra.Mapper.Functions
{
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;

    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

    public class ListTagIncrement : FunctionMember
    {
        public override string Name
        {
            get { return "ListTagIncrement"; }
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
                                    Description = "Função que verifica valores de uma tag específica que se repete em um xml.",
                                    ReturnDescription = "Retorna os valores dessas tags em uma lista sem repetição e retonar novas tags conforme configuração realizada",
                                    ReturnType = TypeEnum.String
                                };
            //Adicione um ou mais parametros
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Xml", Description = "Xml que será verificado", Type = TypeEnum.String });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Nome da Tag", Description = "Nome da tag que se repete no Xml para capturar os valores", Type = TypeEnum.String });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Nova Tag", Description = "Nome da tag que será retornada para o mapeador. A repetição do campo deve ser informado entre chaves conforme apresentado no exemplo. Exemplo de preenchiemento: Fatura.{0}.", Type = TypeEnum.String });

            //Adicione a assinatura da função
            this.AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            var xml = pars[0].ToString();
            var trimmedXml = xml.TrimStart();
            if (trimmedXml.StartsWith("<?xml", System.StringComparison.Ordinal) && trimmedXml.Length > 5 && char.IsWhiteSpace(trimmedXml[5]))
                xml = trimmedXml.Substring(trimmedXml.IndexOf("?>", System.StringComparison.Ordinal) + 2);
            var tagName = pars[1].ToString();
            var newTag = pars[2].ToString();

            XmlDocument xmlDoc = new XmlDocument();
            // Malformed XML throws XmlException.
            xmlDoc.LoadXml("<rootndd>" + xml + "</rootndd>");

            var stringBuilder = new StringBuilder();
            var uniqueValues = new List<string>();

            XmlNodeList tag = xmlDoc.GetElementsByTagName(tagName);
            // i counts every matched element, including skipped empty ones, so numbering can have
            // gaps. For example, '<v>A</v><v/><v>B</v>' with template 'Item{0}' yields
            // '<Item0>A</Item0>' and '<Item2>B</Item2>'.
            for (int i = 0; i < tag.Count; i++)
                if (tag[i].InnerXml.Length > 0)
                {
                    // The template goes through string.Format, so braces other than the index
                    // placeholder must be doubled or a FormatException is thrown. With no
                    // placeholder, every element gets the same name.
                    var tagReplaced = string.Format(newTag, i);
                    // InnerXml is copied as markup, so child elements and escaped text are kept as
                    // they appear in the source.
                    var newXml = string.Format("<{0}>{1}</{2}>", tagReplaced, tag[i].InnerXml, tagReplaced);

                    // AppendLine adds Environment.NewLine after each element, so the result ends
                    // with a line break. Repeated values are all emitted, and no matches return an
                    // empty string.
                    stringBuilder.AppendLine(newXml);
                    uniqueValues.Add(tag[i].InnerXml);
                }

            return stringBuilder.ToString();
        }

        public override void Dispose()
        {
            
        }
    }
}
