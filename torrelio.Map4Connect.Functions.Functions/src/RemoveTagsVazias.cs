/*
 * Parses an XML text and removes elements that have no non-whitespace text. In attribute mode,
 * empty elements that carry, or contain, fully non-blank attributes are kept. Execute reads the
 * text and the mode flag, and RemoveTags selects ValidateTag or CheckTagLeavingAttributes as the
 * removal filter. It returns the reserialized document, or null when parsing fails.
 */
using torrelio.Map4Connect.Functions.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class RemoveTagsVazias : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name { get { return "RemoveTagsVazias"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Remove tags vazias de um arquivo XML"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Retorna um xml formatado"; } }
        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get {
                return new List<FunctionParameterInfo>()
                {
                    new FunctionParameterInfo()
                    {
                        Name = "Valor",
                        Description = "Documento XML a ser formatado",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "Verifica Atributos",
                        Description = "Permite manter tags com atributos que tenham valores. (true ou false)",
                        Required = true
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            string value = pars[0].ToString();
            // The second parameter is converted by the ToBoolean extension, and true selects
            // attribute mode.
            bool parametroValidaAtributos = pars[1].ToBoolean();            
            string result = RemoveTags(value, parametroValidaAtributos);
            return result;
        }

        private string RemoveTags(string originalDocument, bool checkAttribute)
        {
            // Starting from an empty document means a null or empty input returns that document's
            // text, an empty string, rather than null.
            XDocument xDocument = new XDocument();
            try
            {
                if (!String.IsNullOrEmpty(originalDocument))
                {
                    // A parse error lands in the catch and makes the whole function return null.
                    xDocument = XDocument.Parse(originalDocument);
                    if (checkAttribute)
                        xDocument.Descendants().Where(CheckTagLeavingAttributes).Remove();
                    else
                        xDocument.Descendants().Where(ValidateTag).Remove();
                }
            }
            catch (Exception)
            {
                return null;
            }

            return xDocument.ToString();
        }

        private bool ValidateTag(XElement e)
        {
            // Value joins the text of the element and all its descendants. So <a><b/><c> </c></a>
            // is empty as a whole, while <x><y>1</y></x> is not.
            return e.IsEmpty || String.IsNullOrWhiteSpace(e.Value);            
        }

        /// <summary>
        /// In attribute mode, &lt;a id="1"/&gt; is kept, while &lt;a id=" "/&gt;, &lt;a id="1"
        /// x=""/&gt; and &lt;a/&gt; are removed. &lt;a&gt;&lt;b k="v"/&gt;&lt;/a&gt; keeps both
        /// elements.
        /// </summary>
        private bool CheckTagLeavingAttributes(XElement e)
        {
            // An empty tag is kept when it, or one of its descendants, has attributes and none of them is blank.
            return ValidateTag(e) && (!e.HasAttributes || e.Attributes().Where(a => String.IsNullOrWhiteSpace(a.Value)).ToList().Count != 0)
                && !e.Descendants().Any(d => d.HasAttributes && !d.Attributes().Any(a => String.IsNullOrWhiteSpace(a.Value)));
        }
    }
}
