using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Wraps the value in a CDATA section; empty input returns empty rather than an empty CDATA.
    /// </summary>
    public class CDataString : FunctionMember
    {
        /// <summary>
        /// Nome da função
        /// </summary>
        public override string Name
        {
            get { return "CDataString"; }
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
                Description = "Função que coloca um conteudo dentro de um CData",
                ReturnDescription = "Retorna um valor dentro de um CData",
                ReturnType = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.CapturedValue
            };

            function.AddParameter(new RuleParameterFunctionVO() { Name = "Valor1", Description = "Parâmetro com o primeiro valor a ser utilizado", Type = TypeEnum.CapturedValue });            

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
            // A value that already contains "]]>" ends the section early, since the content is
            // inserted without escaping.
            string result = String.Format("<![CDATA[{0}]]>", pars[0].ToString());               

            if (String.IsNullOrEmpty(pars[0].ToString()))
                return string.Empty;
            else
                return result;
        }


        /// <summary>
        /// Este método será utilizado para realizar a liberação de memória alocada na execução da função
        /// </summary>
        public override void Dispose()
        {

        }
    }
}
