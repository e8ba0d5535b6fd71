/*
 * Counts the nodes that an XPath expression selects in XML supplied as text, exposed as a mapping
 * function: MakeSignature registers the two string parameters and Execute does the counting.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System.Xml;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Mapping function that counts the nodes selected by the XPath expression in the second parameter, read
    /// from the XML text in the first parameter.
    /// </summary>
    public class CountNodes : FunctionMember
    {
        public override string Name => "CountNodes";
        public override string Category => "SpecificFunctions";
        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {
            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que conta o total de elementos",
                ReturnDescription = "Retorna uma quantidade",
                ReturnType = TypeEnum.STRING
            };

            // Execute reads pars[0] as the XML and pars[1] as the XPath, so the order of these two
            // parameters must stay the same.
            sign.AddParameter(new RuleParameterFunctionVO() { Name = "XML", Description = "Parâmetro com documento xml original", Type = TypeEnum.STRING });
            sign.AddParameter(new RuleParameterFunctionVO() { Name = "XPath", Description = "Parâmetro com o XPath a ser contabilizado", Type = TypeEnum.STRING });

            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, external resources such as DTDs are not fetched while parsing.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(pars[0].ToString());

                // SelectNodes evaluates the second parameter as an XPath expression.
                int count = xmlDocument.SelectNodes(pars[1].ToString()).Count;

                return count;
            }
            catch (Exception)
            {
                // Malformed XML, an invalid XPath, or fewer than two parameters all end here and
                // yield "" instead of a count.
                return string.Empty;
            }
        }

        public override void Dispose()
        {
        }
    }
}
