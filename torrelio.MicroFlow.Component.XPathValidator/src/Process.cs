/*
 * Validates an input document by reading one value through a configured XPath and comparing it
 * with a configured value under the chosen rule. Execute deserializes the XML configuration, fills
 * bag parameters into the XPath, evaluates it and hands the result to a logic chain. A failed
 * comparison sets HasErrors, and the input document is passed on unchanged.
 */
using torrelio.MicroFlow.Component.XPathValidator.Model;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
using System;

namespace torrelio.MicroFlow.Component.XPathValidator
{
    public class Process : IComponent
    {
        public string GetComponentName()
        {
            return "XPATHVALIDATOR";
        }

        public string GetComponentSample()
        {
            return $"<XPathValidatorVO>\r\n" +
                    $"\t<XPath>XPath para leitura do valor que será validado.</XPath>\r\n" +
                    $"\t<Rule>Escolha qual o tipo de Regra: = ou != ou LESS ou GREATER - somente um pode ser utilizado</Rule>\r\n" +
                    $"\t<Value>Valor qual será comparado com o valor do XPath</Value>\r\n" +
                    $"</XPathValidatorVO>";
        }

        public void Execute(ComponentBag bag)
        {
            // This runs before the try block, so a deserialization failure reaches the caller
            // rather than being stored in the bag.
            XPathValidatorVO xPathValidatorVO = bag.ComponentConfig.ComponentData.ToString().XmlDeserialize<XPathValidatorVO>();

            try
            {
                var xpathFormated = FormatXpathBagParameter(bag, xPathValidatorVO.XPath);

                string text = torrelio.MicroFlow.Util.XmlHelper.GetValueByXPathComplete(bag.InputProcess.Document, xpathFormated, true);

                torrelio.MicroFlow.Operations.Logic.LogicalChain logicalChain = new torrelio.MicroFlow.Operations.Logic.StarterChain();
                // Solve returning false marks the bag as failed. The output document is still set
                // below.
                bag.HasErrors = !logicalChain.Solve(text, xPathValidatorVO.Value, xPathValidatorVO.Rule);

                bag.OutputProcess = new MicroFlowProcess();
                bag.OutputProcess.Document = bag.InputProcess.Document;
            }
            catch (Exception ex)
            {
                bag.HasErrors = true;
                bag.Exception = ex;
            }
        }

        private string FormatXpathBagParameter(ComponentBag bag, string xpathFormated)
        {
            // Each "{Name}" placeholder is replaced with its value, so "/order[@id='{Id}']" with
            // Id=42 becomes "/order[@id='42']".
            foreach (BagParameter bagParameter in bag.Parameters)
                xpathFormated = xpathFormated.Replace("{" + bagParameter.Name + "}", bagParameter.Value);
            return xpathFormated;
        }
    }
}
