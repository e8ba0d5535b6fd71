/*
 * Builds a text document from a configured template and stores it as the component's output.
 * Execute deserializes the component's XML configuration and then resolves the template in two
 * passes. The first pass replaces each {Name} token with the value of the bag parameter of that
 * name. The second pass fills positional {0}, {1}… items through string.Format, using values
 * computed from FormatParams in list order. Any exception is recorded on the bag rather than
 * thrown.
 */
using torrelio.MicroFlow.Component.StringFormat.Model;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Operations.Parameter;
using torrelio.MicroFlow.Util;
using torrelio.MicroFlow.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace torrelio.MicroFlow.Component.StringFormat
{
    public class Process : torrelio.MicroFlow.Model.Interface.IComponent
    {
        [ExcludeFromCodeCoverage]
        public string GetComponentName()
        {
            return "STRINGFORMAT";
        }

        [ExcludeFromCodeCoverage]
        public string GetComponentSample()
        {
            // The returned sample lists one Field per supported ParamType, with text in each
            // ParamRule that describes what its rule expects.
            return @"<StringFormatVO>
                	<Content>Aqui pode-se utilizar a palavra ORIGINALDOCUMENT, para que o conteúdo do String format seja o documento de entrada do componente, ou utilizar um texto fixo com os parametros definidos nele. Em ambos pode-se definir um format com o nome de um BagParameter entre chaves e ele será substuido assim {NOMEDOBAGPARAMETER}. Por último pode-se utilizar dos comuns String format posicionais como {0}, {1}, {2}, etc. Neste último caso, deverá respeitar a ordem de parâmetros na lista de FormatParams abaixo.</Content>
                	<FormatParams>
                		<Field>
                			<ParamType>XPATH</ParamType>
                			<ParamRule>xpath/do/qual/deseja/extrair/o/valor</ParamRule>
                		</Field>
                		<Field>
                			<ParamType>XPATH2</ParamType>
                			<ParamRule>xpath/do/qual/deseja/extrair/o/valor (XPATH2 permite usar funções de XPATH 2.0)</ParamRule>
                		</Field>
                		<Field>
                			<ParamType>SUBSTRING</ParamType>
                			<ParamRule>Posição inicial de substring seguido da quantidade de caractéres para o substring, separados por vírgula. EX: 10;25</ParamRule>
                		</Field>
                		<Field>
                			<ParamType>ORIGINALDOCUMENT</ParamType>
                			<ParamRule>Aqui a RULE fica sem valor, pois este parametro será populado com o ORIGINALDOCUMENT, que é sempre documento que chegou para o processamento no BagParameters</ParamRule>
                		</Field>
                		<Field>
                			<ParamType>BAGPARAMETER</ParamType>
                			<ParamRule>Deve-se passar o nome do parametro que está dentro da bag nesta tag, sendo possível utilizar o valor dele dentro do String format.</ParamRule>
                		</Field>
                		<Field>
                			<ParamType>INPUTPROCESS</ParamType>
                			<ParamRule>Atualmente é capaz de trazer para o String format as seguintes propriedades do bag.InputProcess: OwnerName, OwnerDescription, WorkFlowKind, WorkFlowName</ParamRule>
                		</Field>
                        <Field>
                    		<ParamType>VALUETXT</ParamType>
                    		<ParamRule>Numero da linha,seguido do separador '§', depois separador de valores na linha, seguido novamente do separador §, terminando com a posição do valor na linha. EX: 1000§;§7</ParamRule>
                    	</Field>
                        <Field>
                            <ParamType>STATIC</ParamType>
                    		<ParamRule>Aqui o valor do parâmetro é estático, e será utilizado o valor que estiver dentro da RULE</ParamRule>
                        </Field>
                	</FormatParams>
                </StringFormatVO>";
        }


        public void Execute(ComponentBag bag)
        {
            try
            {
                // Invalid XML makes deserialization fail, and that failure lands in the catch
                // block below.
                StringFormatVO config = XmlHelper.XmlDeserialize<StringFormatVO>(bag.ComponentConfig.ComponentData.ToString());
                string stringFormatResult = ResolveStringFormat(bag, config);
                // A new MicroFlowProcess replaces whatever OutputProcess the bag held before.
                ResolveOutputProcess(bag, stringFormatResult);
                bag.LogHelper.Debug("{0} Conteúdo de saída do stringFormat: {1}", bag.DefaultLogMessage, stringFormatResult);
            }
            catch (Exception e)
            {
                // Callers must check HasErrors and Exception, because nothing is rethrown. If the
                // failure happens before the output step, OutputProcess is left unchanged.
                bag.HasErrors = true;
                bag.Exception = e;
            }
        }
        private string ResolveStringFormat(ComponentBag bag, StringFormatVO config)
        {
            // The comparison is exact and case-sensitive. Only Content equal to "ORIGINALDOCUMENT"
            // switches the template to the incoming document.
            string stringFormatResult = config.Content == "ORIGINALDOCUMENT" ? bag.InputProcess.Document : config.Content;
            // When Parameters is null, the name-substitution pass is skipped and only the
            // positional formatting runs.
            if (bag.Parameters != null)
                stringFormatResult = FormatStringBagParams(config, stringFormatResult, bag);
            // FormatStringParams reads its template from config.Content. Without this write, the
            // bag-parameter substitutions would be discarded.
            config.Content = stringFormatResult;
            stringFormatResult = FormatStringParams(config, bag);
            return stringFormatResult;
        }
        private void ResolveOutputProcess(ComponentBag bag, string stringFormatResult)
        {
            bag.OutputProcess = new MicroFlowProcess();
            bag.OutputProcess.Document = stringFormatResult;
        }
        /// <summary>
        /// Each field yields one argument, and index n holds the nth field's value. For example,
        /// with Content "Id {0}, total {1}" and two fields returning "7" and "30", the result is
        /// "Id 7, total 30".
        /// </summary>
        private string FormatStringParams(StringFormatVO config, ComponentBag bag)
        {
            IParamType param;
            List<string> ruleParams = new List<string>();
            foreach (Field param_temp in config.FormatParams)
            {
                // A fresh IParamType implementation is obtained for every field, chosen by its
                // ParamType.
                param = ParamCreator.CreateInstanceParamType(param_temp.ParamType);
                ruleParams.Add(param.ParamRule(bag, param_temp.ParamRule));
            }
            string stringFormated = config.Content;
            // A format item whose index is at least the number of fields, or a stray brace, makes
            // string.Format throw. This includes a {Name} token with no matching bag parameter,
            // and braces that came in through substituted values. Execute catches that exception.
            return string.Format(stringFormated, ruleParams.ToArray());
        }
        private string FormatStringBagParams(StringFormatVO config, string stringFormatResult, ComponentBag bag)
        {
            // Replace matches case-sensitively and replaces every occurrence. For example, a
            // parameter named CODE with value 42 turns "{CODE}-{CODE}" into "42-42". A value
            // inserted by an earlier parameter can itself be matched by a later one.
            foreach (BagParameter param_temp in bag.Parameters)
                stringFormatResult = stringFormatResult.Replace("{" + param_temp.Name + "}", param_temp.Value);
            return stringFormatResult;
        }
    }
}
