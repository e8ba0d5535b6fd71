/*
 * Runs a compare step: it reads the rule and target value from the component's XML config, checks
 * the incoming document against them through a logic chain, and passes the document on unchanged.
 */
using torrelio.MicroFlow.Component.Compare.Model;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Operations.Enum;
using torrelio.MicroFlow.Operations.Logic;
using torrelio.MicroFlow.Util;
using System;
using System.Diagnostics.CodeAnalysis;


namespace torrelio.MicroFlow.Component.Compare
{
    public class Process : IComponent
    {
        [ExcludeFromCodeCoverage]
        public string GetComponentName()
        {
            return "COMPARE";
        }

        [ExcludeFromCodeCoverage]
        public string GetComponentSample()
        {
            return "<CompareVO>\r\n\t<Rule>Escolha qual o tipo de Regra: = ou != ou LESS ou GREATER ou CONTAINS - somente um pode ser utilizado</Rule>\r\n\t<Value>Valor a ser comparado. Verifica se o ORIGINALDOCUMENT (que é o valor que chegou para este componente) é igual ao valor determinado nesta tag.</Value>\r\n</CompareVO>";
        }

        public void Execute(ComponentBag bag)
        {
            // Deserialization sits outside the try, so a malformed config throws to the caller
            // rather than being recorded on the bag.
            CompareVO xmlData = XmlHelper.XmlDeserialize<CompareVO>(bag.ComponentConfig.ComponentData.ToString());
            
            try
            {
                LogicalChain logic = new StarterChain();
                
                // A false result marks the bag as errored, and a true one clears the flag.
                bag.HasErrors = !logic.Solve( bag.InputProcess.Document, xmlData.Value, xmlData.Rule);

                // The output carries the input document whether or not the comparison matched.
                bag.OutputProcess = new MicroFlowProcess();
                bag.OutputProcess.Document = bag.InputProcess.Document;
            }
            catch (Exception ex)
            {
                bag.HasErrors = true;
                bag.Exception = ex;
            }
        }
    }
}
