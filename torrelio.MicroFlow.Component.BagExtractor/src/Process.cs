/*
 * Filters the bag's parameters by name and value and emits each match as its own XML document.
 * Execute reads the step configuration from the bag, tests names and values through one
 * LogicalChain with the configured text and rule, and combines the two tests according to
 * OperatorCondition. The matches are serialized into OutputProcess.Documents. If that
 * serialization throws InvalidOperationException and RemoveSpecialCharacter is on, carriage
 * returns are stripped from the values and serialization runs once more. Every failure ends up in
 * the bag's HasErrors and Exception instead of propagating.
 */
using torrelio.MicroFlow.Model.Interface;
using System.Linq;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Component.BagExtractor.Model;
using System.Collections.Generic;
using torrelio.MicroFlow.Model.Database;
using System.Xml.Serialization;
using torrelio.MicroFlow.Util;
using torrelio.MicroFlow.Operations;
using torrelio.MicroFlow.Operations.Logic;
using torrelio.MicroFlow.Operations.Enum;
using System.Data;
using System.Text.RegularExpressions;

namespace torrelio.MicroFlow.Component.BagExtractor
{
    public class Process : IComponent
    {
        public string GetComponentName()
        {
            return "BAGEXTRACTOR";
        }

        public string GetComponentSample()
        {
            return @"<BagExtractorVO>
	                    <BagNameValidation>Informar os caracteres a serem validados com o nome de cada parametro. Ex: .pdf</BagNameValidation>
	                    <BagNameRule>CONTAINS(Atualmente só está disponível a opção de contains)</BagNameRule>
	                    <BagValueValidation>Informar os caracteres a serem validados com o conteúdo de cada parametro. Ex.: nfeProc</BagValueValidation>
	                    <BagValueRule>CONTAINS(Atualmente só está disponível a opção de contains)</BagValueRule>
	                    <OperatorCondition>Informar E, OU, - (nenhum)</OperatorCondition>
                        <RemoveSpecialCharacter>Informar true ou false</RemoveSpecialCharacter>
                     </BagExtractorVO>";
        } 



        public void Execute(ComponentBag bag)
        {
            try
            {                
                BagExtractorVO config = XmlHelper.XmlDeserialize<BagExtractorVO>(bag.ComponentConfig.ComponentData.ToString());
                // Starts empty, so an OperatorCondition other than and, or, - or empty yields no
                // matches, and so does a - with neither validation set.
                List<BagParameter> filteredParameters = new List<BagParameter>();
                LogicalChain nameSearcherChain = new StarterChain();

                // Lowercasing lets AND or And select this branch, and a null OperatorCondition is
                // read as empty text.
                if ((config.OperatorCondition ?? string.Empty).ToLower().Equals("and"))
                    filteredParameters = bag.Parameters.FindAll(x =>
                            nameSearcherChain.Solve(x.Name, config.BagNameValidation, config.BagNameRule) &&
                            nameSearcherChain.Solve(x.Value, config.BagValueValidation, config.BagValueRule)
                        );
                else if ((config.OperatorCondition ?? string.Empty).ToLower().Equals("or"))
                    filteredParameters = bag.Parameters.FindAll(x =>
                            nameSearcherChain.Solve(x.Name, config.BagNameValidation, config.BagNameRule) ||
                            nameSearcherChain.Solve(x.Value, config.BagValueValidation, config.BagValueRule)
                        );
                else if ((config.OperatorCondition ?? string.Empty).ToLower().Equals("-") || string.IsNullOrEmpty(config.OperatorCondition))
                {
                    if (!string.IsNullOrEmpty(config.BagNameValidation))
                        filteredParameters = bag.Parameters.FindAll(x =>
                            nameSearcherChain.Solve(x.Name, config.BagNameValidation, config.BagNameRule)
                        );

                    // With both validations set, the value test runs only over the name matches.
                    // For example, with names a.pdf and b.xml, name text .pdf and value text
                    // nfeProc, only a.pdf can be kept, and only if its value also matches.
                    if (!string.IsNullOrEmpty(config.BagValueValidation))
                        filteredParameters = (string.IsNullOrEmpty(config.BagNameValidation) ? bag.Parameters : filteredParameters).FindAll(x =>
                            nameSearcherChain.Solve(x.Value, config.BagValueValidation, config.BagValueRule)
                        );
                }


                // An empty result marks the bag as failed, but an output process is still built,
                // with an empty Documents list.
                if (filteredParameters == null || filteredParameters.Count == 0)
                    bag.HasErrors = true;

                try {
                    // It is created before serializing, so the fallback below fills this same
                    // object.
                    bag.OutputProcess = new MicroFlowProcess();
                    bag.OutputProcess.Documents = filteredParameters.Select(x => XmlHelper.XmlSerialize<BagParameter>(x, false, false)).ToList();
                    bag.OutputProcess.Document = "Teste";
                }
                catch(System.InvalidOperationException)
                {
                    if (config.RemoveSpecialCharacter)
                    {
                        string regexSearchPattern = "\r";
                        // Removes every carriage return, so a value holding a, carriage return,
                        // line feed, b becomes a, line feed, b before the retry.
                        filteredParameters.ToList().ForEach(x => x.Value = Regex.Replace(x.Value, regexSearchPattern, "", RegexOptions.Compiled));

                        bag.OutputProcess.Documents = filteredParameters.Select(x => XmlHelper.XmlSerialize<BagParameter>(x, false, false)).ToList();
                        bag.OutputProcess.Document = "Teste";
                    }
                    else
                        throw new System.Exception();
                }                    
            }
            catch (System.Exception ex)
            {
                // This also catches a failed retry and the exception thrown when
                // RemoveSpecialCharacter is false.
                bag.HasErrors = true;
                bag.Exception = ex;
            }            
        }
    }
}
