using System;
using System.Text;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using lorlaTra.Client.Core.Util;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Decodes base64 and turns the bytes into text with the encoding named in the second
    /// parameter.
    /// </summary>
    public class ConvertFromBase64Encoding : FunctionMember
    {
        /// <summary>
        /// Nome da função
        /// </summary>
        public override string Name
        {
            get { return "ConvertFromBase64Encoding"; }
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
                Description = "Função que converte um valor base64 para string",
                ReturnDescription = "Retorna um valor string a partir de um base64",
                ReturnType = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.CapturedValue
            };

            function.AddParameter(new RuleParameterFunctionVO() { Name = "Content", Description = "Parâmetro com o base64 codificado.", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "Encoding", Description = "Parâmetro com encoding a ser decodificado.", Type = TypeEnum.CapturedValue });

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
            // Invalid base64 throws FormatException here; there is no fallback to an empty result.
            string CaptureString = pars[0].ToString();
            byte[] data = Convert.FromBase64String(CaptureString);
            
            // The name must be one Encoding.GetEncoding accepts, such as "ISO-8859-1" or "utf-8";
            // an unknown name throws ArgumentException.
            return Encoding.GetEncoding(pars[1].ToString()).GetString(data);
            
        }

        /// <summary>
        /// Este método será utilizado para realizar a liberação de memória alocada na execução da função
        /// </summary>
        public override void Dispose()
        {

        }


    }


}
