using System;
using System.IO;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using ObvoNo.Map4Connect.API.Service;
using ObvoNo.Map4Connect.Interface.ValueObject.API;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Runs another mapping from inside a mapping and returns its transformed document.
    /// </summary>
    public class ExecuteMapper : FunctionMember
    {
        /// <summary>
        /// Nome da função
        /// </summary>
        public override string Name
        {
            get { return "ExecuteMapper"; }
        }

        /// <summary>
        /// As funções do map4connect são divididas em categorias que auxiliam o
        /// mapeador a visualizar melhor quais funções ele pode e deve utilizar.
        /// </summary>
        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        /// <summary>
        /// Nome do fornecedor da biblioteca, também utilizado pelo mapeador.
        /// </summary>
        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }


        public override void MakeSignature()
        {
            SignatureFunction function = new SignatureFunction()
            {
                Description = "Função que executa um mapeamento",
                ReturnDescription = "Retorna um valor transformado",
                ReturnType = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.CapturedValue
            };

            function.AddParameter(new RuleParameterFunctionVO() { Name = "Documento", Description = "Parâmetro com o conteudo a ser mapeado", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "MapperId", Description = "Parâmetro com o mapeador a ser executado", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "Package", Description = "Parâmetro com o identificador do pacote a ser utilizado", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "GlobalConfigPath", Description = "Parâmetro com o caminho do global.config a ser utilizado", Type = TypeEnum.CapturedValue });

            AddNewSignature(function);
        }


        /// <summary>
        /// Este método será utilizado quando a função for executada pelo motor.
        /// </summary>
        /// <param name="pars">
        /// Array de parâmetros que terá a mesma ordem que foi inserida na chamada da função.
        /// </param>
        /// <returns></returns>
        public override object Execute(object[] pars)
        {
            // The global config path is set on a static member, so it stays in effect for every
            // later call in the process, not just this one.
            if (!String.IsNullOrEmpty(pars[3].ToString()))
                APIManager.GlobalConfigurationFileName = Path.Combine(pars[3].ToString(), "global.config");

            // The executor is found by the package identifier alone; the first argument is passed
            // empty.
            APIExecutor executor = APIManager.Instance.GetApiExecutorByIdentifier(String.Empty, pars[2].ToString());


            // The mapper id comes first and the document second, the reverse of the parameter
            // order in the signature.
            MapperResultBasicVO result = executor.ExecuteMapper(pars[1].ToString(), pars[0].ToString(), true, "");

            return result.TransformedDocument;
        }

        /// <summary>
        /// Este método será utilizado para realizar a liberação de memória alocada na execução da função
        /// </summary>
        public override void Dispose()
        {

        }
    }
}
