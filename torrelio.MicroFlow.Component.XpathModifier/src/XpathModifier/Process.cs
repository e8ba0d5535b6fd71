/*
 * Runs an XPath modifier step. It reads the rule list from the component's configuration XML,
 * copies the input document into a new output process, then applies each rule in order to that
 * output document. Before each rule, placeholders in the rule's value are replaced with bag
 * parameters. Any exception from parsing or editing is caught and recorded on the bag rather than
 * thrown.
 */
using torrelio.MicroFlow.Component.XPathValidator.Model;
using torrelio.MicroFlow.Component.XpathModifier.Model;
using torrelio.MicroFlow.Model;

using torrelio.MicroFlow.Util;
using System;
using System.Diagnostics.CodeAnalysis;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Process;

namespace torrelio.MicroFlow.Component.XpathModifier
{
    public class Process : torrelio.MicroFlow.Model.Interface.IComponent
    {
        [ExcludeFromCodeCoverageAttribute]
        public string GetComponentName()
        {
            return "XPATHMODIFIER";
        }
        [ExcludeFromCodeCoverageAttribute]
        public string GetComponentSample()
        {
            return @"<XpathModifierVO>
	            <XpathModifierInfo>
		            <Xpath>XPath da tag que vai ser aplicada a regra de modificação.</Xpath>
		            <Rule>Regra a qual será aplicado o tipo de modificação no documento. 
                        SET - modifica xpath informado
                        REMOVE - remove nó do xpath informado
                    </Rule>
		            <Value>Valor a ser aplicado na regra de modificação</Value>
                    <RemoveNamespaces>Colocar com o valor true ou false, para retirar os namespaces do documento</RemoveNamespaces>
	            </XpathModifierInfo>
              </XpathModifierVO>";
        }

        public void Execute(ComponentBag bag)
        {
            try
            {
                //Instanciando a classe com as regras passadas no componente
                XpathModifierVO myXpathModifierTemplate = XmlHelper.XmlDeserialize<XpathModifierVO>(bag.ComponentConfig.ComponentData.ToString());

                //passando bag para output process.
                bag.OutputProcess = new MicroFlowProcess();
                // Starting the output from the input document means that an empty rule list passes
                // the document through unchanged.
                bag.OutputProcess.Document = bag.InputProcess.Document;

                //processo de execução das regras informadas no component
                foreach (XpathModifierInfo xpathInfo in myXpathModifierTemplate.XpathModifierInfo)
                {
                    //verificar se contem alguma variavel de bag para formatar o valor
                    string  valueFormated = FormatValueBagParameter(bag, xpathInfo.Value);

                    // A rule value other than Set or Remove matches no case and is skipped without
                    // error.
                    switch (xpathInfo.Rule)
                    {
                        case RuleEnum.Set:
                            // Each rule edits the document left by the rules before it.
                            bag.OutputProcess.Document = XmlHelper.SetValueByXpath(bag.OutputProcess.Document, xpathInfo.Xpath,valueFormated, xpathInfo.RemoveNamespaces);
                            break;
                        case RuleEnum.Remove:
                            bag.OutputProcess.Document = XmlHelper.RemoveNodeByXpath(bag.OutputProcess.Document,xpathInfo.Xpath, xpathInfo.RemoveNamespaces);
                            break;
                    }

                }


            }
            catch (Exception ex)
            {
                // By this point the output process may already be set and partly edited by earlier
                // rules.
                bag.HasErrors = true;
                bag.Exception = ex;
            }
        }
        /// <summary>
        /// Replaces each "{Name}" token with that parameter's value, in the order bag.Parameters
        /// yields them. For example, "id={Code}" with a parameter Code=7 gives "id=7". Tokens with
        /// no matching parameter stay as written, and a null value is returned as null.
        /// </summary>
        private string FormatValueBagParameter(ComponentBag bag, string valueFormated)
        {
            if (valueFormated == null)
            {
                return valueFormated;
            }

            //verificar se tem alguma parte formata no value para colocar o valor da variavel disponivel no bag.
            foreach (BagParameter bagParameter in bag.Parameters)
            {
                // Because replacements run in sequence, a parameter value that itself contains
                // "{Other}" can be expanded by a later parameter.
                valueFormated = valueFormated.Replace("{" + bagParameter.Name + "}", bagParameter.Value);
            }

            return valueFormated;
        }
    }
}
