/*
 * Removes empty elements from an XML string and returns what remains as indented text. Execute
 * hands the whole parameter array to RemoveTags, which parses pars[0]. The boolean in pars[1]
 * picks the filter: VerificaTag alone, or VerificaTagDeixandoAtributos, which also keeps elements
 * that carry filled attributes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class RemoveTagsVazias : FunctionMember
    {

        #region Propriedades

        public override string Name { get { return "RemoveTagsVazias"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName { get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Função que remove tags vazias de um arquivo XML",
                ReturnDescription = "Retorna um xml formatado",
                ReturnType = TypeEnum.trtString
            };

            signature.AddParameter(new RuleParameterFunctionVO { Name = "Valor", Description = "Parâmetro com o documento XML a ser formatado", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Verifica Atributos", Description = "Parâmetro que permite manter tags com atributos que tenham valores. (true ou false)", Type = TypeEnum.trtString });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            //String xml, Boolean verificaAttributes
            var rt = RemoveTags(pars);

            return rt;
        }

        private string RemoveTags(object[] pars)
        {
            var xml = pars[0].ToString();

            var xDocumentRemoveTags = new XDocument();

            try
            {
                // An empty input skips parsing and returns the empty document's text, an empty
                // string; invalid XML, or a pars[1] that Convert.ToBoolean cannot read, ends in
                // the catch and returns null.
                if (!string.IsNullOrEmpty(xml))
                {
                    xDocumentRemoveTags = XDocument.Parse(xml);

                    if (Convert.ToBoolean(pars[1]))
                        xDocumentRemoveTags.Descendants().Where(VerificaTagDeixandoAtributos).Remove();
                    else
                        xDocumentRemoveTags.Descendants().Where(VerificaTag).Remove();
                }
            }
            catch (Exception)
            {
                return null;
            }

            return xDocumentRemoveTags.ToString();
        }

        private bool VerificaTag(XElement e)
        {
            // Value joins the text of all descendants, so a parent whose subtree holds only
            // whitespace matches along with its children; attributes are ignored here, so <x
            // id="1"/> matches.
            return e.IsEmpty || string.IsNullOrWhiteSpace(e.Value);
        }

        private bool VerificaTagDeixandoAtributos(XElement e)
        {
            // An element is kept if it has text, has attributes that are all non-blank, or has a
            // child that is kept; e.g. in <a><b id="1"/></a>, b is kept, so a is kept too, while a
            // single blank attribute makes an element removable.
            return VerificaTag(e) && (!e.HasAttributes || e.Attributes().Where(a => string.IsNullOrWhiteSpace(a.Value)).ToList().Count != 0) && e.Elements().All(VerificaTagDeixandoAtributos);
        }

        public override void Dispose()
        {
            
        }

        #endregion

    }
}
