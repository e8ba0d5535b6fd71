/*
 * Provides a mapping function that escapes or unescapes markup text, chosen by a numeric ID in the
 * first argument. Execute converts the ID and dispatches to EscapeXml or UnescapeXml, which wrap
 * the HTML encoding and decoding of HttpUtility.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System;
using System.Web;

namespace lorlaTra.Mapper.Functions
{
    public class XmlFormater : FunctionMember
    {
        public override string Name
        {
            get { return "XmlFormater"; }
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
            SignatureFunction xmlFormaterSignature = new SignatureFunction
            {
                Description = @"Função que realiza formatação parametrizada de XML",
                ReturnDescription = "Retorna o XML formatado",
                ReturnType = TypeEnum.STRING
            };

            // Declared as STRING, but Execute converts it with Convert.ToInt32, so it must hold
            // numeric text such as "1" or "2".
            xmlFormaterSignature.AddParameter(new RuleParameterFunctionVO
            {
                Name = "FormaterID",
                Description = "1 - Escape\r\n                                2 - Unescape",
                Type = TypeEnum.STRING
            });

            xmlFormaterSignature.AddParameter(new RuleParameterFunctionVO
            {
                Name = "XMLDocument",
                Description = "Documento XML o qual será formatado",
                Type = TypeEnum.STRING
            });

            AddNewSignature(xmlFormaterSignature);
        }

        public override object Execute(object[] pars)
        {
            // A value that is not a number makes Convert.ToInt32 throw, and nothing in this method
            // catches it.
            int formaterID = Convert.ToInt32(pars[0]);
            string xmlDocument = pars[1].ToString();

            switch (formaterID)
            {
                case 1: return EscapeXml(xmlDocument);
                case 2: return UnescapeXml(xmlDocument);
            }

            // Any ID other than 1 or 2 gives an empty string, not the input.
            return string.Empty;
        }

        private string EscapeXml(string xmlDocument)
        {
            // HtmlEncode replaces characters such as <, > and & with entities, so "<a>" becomes
            // "&lt;a&gt;".
            return HttpUtility.HtmlEncode(xmlDocument);
        }

        private string UnescapeXml(string xmlDocument)
        {
            // HtmlDecode turns entities back into characters, so it reverses what EscapeXml
            // produces.
            return HttpUtility.HtmlDecode(xmlDocument);
        }

        public override void Dispose()
        {
        }
    }
}
