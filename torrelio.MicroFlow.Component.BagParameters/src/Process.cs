/*
 * Reads an XML list of parameter definitions from the component configuration and resolves each
 * one into a named value stored in the bag's parameter list. Execute deserializes the
 * configuration, resolves each definition through a type-specific rule handler, then inserts or
 * replaces the result by name. Finally it copies the input document to a fresh output process, so
 * the document passes through unchanged and the parameters are the component's only effect.
 */
using System.Diagnostics.CodeAnalysis;
using torrelio.MicroFlow.Component.BagParameters.Model;
using torrelio.MicroFlow.Model.Components;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Operations.Parameter;
using torrelio.MicroFlow.Util;

namespace torrelio.MicroFlow.Component.BagParameters
{
    public class Process : IComponent
    {
        [ExcludeFromCodeCoverage]
        public string GetComponentName()
        {
            return "BAGPARAMETERS";
        }

        [ExcludeFromCodeCoverage]
        public string GetComponentSample()
        {
            // Sample configuration listing one entry for each supported Type, with the Rule format
            // each one expects.
            return @"<BagParametersVO>
                    	<BagParameterInfo>
                    		<Name>Nome do parametro 1</Name>
                    		<Type>XPATH</Type>
                    		<Rule>xpath/do/qual/deseja/extrair/o/valor</Rule>
                    	</BagParameterInfo>
                    	<BagParameterInfo>
                    		<Name>Nome do parametro 2</Name>
                    		<Type>XPATH2</Type>
                    		<Rule>xpath/do/qual/deseja/extrair/o/valor (XPATH2 permite usar funções de XPATH 2.0)</Rule>
                    	</BagParameterInfo>
                    	<BagParameterInfo>
                    		<Name>Nome do parametro 3</Name>
                    		<Type>VALUETXT</Type>
                    		<Rule>Numero da linha,seguido do separador '§', depois separador de valores na linha, seguido novamente do separador §, terminando com a posição do valor na linha. EX: 1000§;§7</Rule>
                    	</BagParameterInfo>
                    	<BagParameterInfo>
                    		<Name>Nome do parametro 4</Name>
                    		<Type>SUBSTRING</Type>
                    		<Rule>Posição inicial de substring seguido da quantidade de caractéres para o substring, separados por vírgula. EX: 10;25</Rule>
                    	</BagParameterInfo>
                    	<BagParameterInfo>
                    		<Name>Nome do parametro 5</Name>
                    		<Type>ORIGINALDOCUMENT</Type>
                    		<Rule>Aqui a RULE fica sem valor, pois este parametro será populado com o ORIGINALDOCUMENT, que é sempre documento que chegou para o processamento no BagParameters</Rule>
                    	</BagParameterInfo>
                    	<BagParameterInfo>
                    		<Name>Nome do parametro 6</Name>
                    		<Type>STATIC</Type>
                    		<Rule>Aqui o valor do parâmetro é estático, e será utilizado o valor que estiver dentro da RULE</Rule>
                    	</BagParameterInfo>
                        <BagParameterInfo>
                            <Name>Nome do parametro 7</Name>
                			<Type>BAGPARAMETER</Type>
                			<Rule>Deve-se passar o nome do parametro que está dentro da bag nesta tag, sendo possível utilizar o valor dele dentro do String format.</Rule>
                		</BagParameterInfo>
                		<BagParameterInfo>
                            <Name>Nome do parametro 8</Name>
                			<Type>INPUTPROCESS</Type>
                			<Rule>Atualmente é capaz de trazer para o String format as seguintes propriedades do bag.InputProcess: OwnerName, OwnerDescription, WorkFlowKind, WorkFlowName</Rule>
                		</BagParameterInfo>
                    </BagParametersVO>";
        }

        /// <summary>
        /// Definitions are handled one at a time and each result is stored before the next rule
        /// runs, so a rule evaluated later can see parameters added earlier, since every handler
        /// receives the whole bag.
        /// </summary>
        public void Execute(ComponentBag bag)
        {
            BagParametersVO bagParametersVO =
                XmlHelper.XmlDeserialize<BagParametersVO>(bag.ComponentConfig.ComponentData.ToString());

            // Only a null list needs creating here; replacing an existing empty list has no
            // visible effect.
            if (bag.Parameters == null || bag.Parameters.Count == 0)
                bag.Parameters = new System.Collections.Generic.List<BagParameter>();

            foreach (BagParameterInfo bagParameterInfo in bagParametersVO.BagParameterInfo)
            {
                var bagParameter = BagParameterResolve(bag, bagParameterInfo);
                UpdateBagParameters(bag, bagParameter);
            }

            // Must run after the loop; it does not depend on the parameters but sets the output
            // the next component reads.
            ResolveOutputProcess(bag);
        }

        /// <summary>
        /// A new MicroFlowProcess is built, so any output set earlier in the bag is discarded and
        /// only the Document is carried over, as the same reference as the input.
        /// </summary>
        private void ResolveOutputProcess(ComponentBag bag)
        {
            bag.OutputProcess = new MicroFlowProcess();
            bag.OutputProcess.Document = bag.InputProcess.Document;
        }

        private BagParameter BagParameterResolve(ComponentBag bag, BagParameterInfo bagParameterInfo)
        {
            BagParameter bagParameter = new BagParameter();

            bagParameter.Name = bagParameterInfo.Name;

            // The Type enum picks the handler; the Rule string is passed to it unchanged and only
            // the handler interprets it.
            IParamType paramType = ParamCreator.CreateInstanceParamType(bagParameterInfo.Type);

            bagParameter.Value = paramType.ParamRule(bag, bagParameterInfo.Rule);

            return bagParameter;
        }

        /// <summary>
        /// Upsert by exact, case-sensitive name match. Example: the bag holds A=1 and the
        /// configuration defines A=2 then A=3; the list ends with a single A whose value is 3, kept
        /// at A's original position.
        /// </summary>
        private void UpdateBagParameters(ComponentBag bag, BagParameter bagParameter)
        {
            // When matches exist, FindIndex returns the first one, so only that entry is replaced.
            if (bag.Parameters.Exists(x => x.Name == bagParameter.Name))
                bag.Parameters[bag.Parameters.FindIndex(x => x.Name == bagParameter.Name)] = bagParameter;
            else
                bag.Parameters.Add(bagParameter);
        }
    }
}
