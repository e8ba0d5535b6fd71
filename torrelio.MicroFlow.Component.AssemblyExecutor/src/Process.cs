/*
 * Execute deserializes the component's ComponentData into an AssemblyExecutorVO, asks
 * CustomManager for the ICustomAssembly named by its AssemblyName and ClassName, and resolves each
 * configured parameter to a string through DefineParameters. The resulting array is passed to the
 * custom instance's Execute. The returned string becomes the document of a new output process on
 * the bag. The configuration must be deserialized first because both the instance lookup and the
 * parameter resolution read from it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Component.AssemblyExecutor.Model;
using torrelio.MicroFlow.Util;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Operations.Parameter;

namespace torrelio.MicroFlow.Component.AssemblyExecutor
{
	/// <summary>
    /// Classe principal do componente de execução de assemblies customizados.
	/// Carrega a classe configurada, monta os parâmetros a partir da configuração
    /// e grava o retorno da execução como documento de saída do processo.
	/// </summary>
    public class Process : IComponent
    {
        #region Métodos

        [ExcludeFromCodeCoverage]
        public string GetComponentName()
        {
            return "ASSEMBLYEXECUTOR";
        }

        [ExcludeFromCodeCoverage]
        public string GetComponentSample()
        {
            // The ParamRule text means something different for each of the four ParamType values
            // shown, so one entry per type illustrates how each is filled.
            return @"<AssemblyExecutorVO>
    <AssemblyName>Coloque aqui o namespace em que se encontra o Assembly desejado para processamento</AssemblyName>
    <ClassName>Coloque aqui o nome da Classe que será executado</ClassName>
    <AssemblyParameters>
        <AssemblyParameter>
            <ParamType>ORIGINALDOCUMENT</ParamType>
            <ParamRule>Aqui a RULE fica sem valor, pois este parametro será populado com o ORIGINALDOCUMENT, que é sempre documento que chegou para o processamento no BagParameters</ParamRule>
        </AssemblyParameter>
        <AssemblyParameter>
            <ParamType>BAGPARAMETER</ParamType>
            <ParamRule>Deve-se passar o nome do parametro que está dentro da bag nesta tag, sendo possível utilizar o valor dele como parâmetro do AssemblyExecutor.</ParamRule>
        </AssemblyParameter>
        <AssemblyParameter>
            <ParamType>STATIC</ParamType>
            <ParamRule>Aqui o valor do parâmetro é estático, e será utilizado o valor que estiver escrito aqui</ParamRule>
        </AssemblyParameter>
        <AssemblyParameter>
            <ParamType>INPUTPROCESS</ParamType>
            <ParamRule>É capaz de trazer para os parametros do AssemblyExecutor as seguintes propriedades do bag.InputProcess: OwnerName, OwnerDescription, WorkFlowKind, WorkFlowName</ParamRule>
        </AssemblyParameter>
    </AssemblyParameters>
</AssemblyExecutorVO>";
        }

        public void Execute(ComponentBag bag)
        {
            // ComponentData is turned into text with ToString before deserialization.
            AssemblyExecutorVO xmlContent = XmlHelper.XmlDeserialize<AssemblyExecutorVO>(bag.ComponentConfig.ComponentData.ToString());
            ICustomAssembly customProcess = CustomManager.GetCustomAssemblyInstance(xmlContent.AssemblyName, xmlContent.ClassName);
            // Arguments reach the custom assembly as positional strings, so their order matches
            // the configured entry order.
            string[] parameters = DefineParameters(bag, xmlContent.AssemblyParameters);
            string customProcessContent = customProcess.Execute(parameters);
            // A fresh MicroFlowProcess replaces whatever OutputProcess the bag held, so only
            // Document is set on the output.
            bag.OutputProcess = new MicroFlowProcess();
            bag.OutputProcess.Document = customProcessContent;
        }

        private string[] DefineParameters(ComponentBag bag, List<AssemblyParameter> assemblyParameters)
        {
            List<string> parameters = new List<string>();

            // Each entry yields exactly one string, so the array length equals the entry count,
            // and an empty list gives an empty array.
            foreach (var assemblyParameter in assemblyParameters)
            {
                // A handler is created per entry from its ParamType, and it interprets the entry's
                // rule against the current bag.
                IParamType param = ParamCreator.CreateInstanceParamType(assemblyParameter.ParamType);
                string resultParam = param.ParamRule(bag, assemblyParameter.ParamRule);

                parameters.Add(resultParam);
            }

            return parameters.ToArray();
        }

        #endregion

    }
}
