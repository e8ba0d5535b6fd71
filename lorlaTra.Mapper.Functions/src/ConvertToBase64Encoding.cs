using System;
using System.Text;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;


namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Encodes text to bytes with the named encoding and returns those bytes as base64.
    /// </summary>
    public class ConvertToBase64Encoding : FunctionMember
    {
        /// <summary>
        /// Nome da função
        /// </summary>
        public override string Name
        {
            get { return "ConvertToBase64Encoding"; }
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
                Description = "Função que converte um valor string para base64 TORRELIO",
                ReturnDescription = "Retorna um valor base64 a partir de um string",
                ReturnType = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.CapturedValue
            };

            function.AddParameter(new RuleParameterFunctionVO() { Name = "Content", Description = "Parâmetro com a string a ser codificada.", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "Encoding", Description = "Parâmetro com encoding a ser codificado.", Type = TypeEnum.CapturedValue });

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
            string captureString = pars[0].ToString();
            string encoding = pars[1].ToString();
                             
            // The byte form depends on the encoding chosen: "é" is one byte in ISO-8859-1 but two
            // in UTF-8, so the base64 differs.
            return Convert.ToBase64String(Encoding.GetEncoding(encoding).GetBytes(captureString));  
        }

        /// <summary>
        /// Este método será utilizado para realizar a liberação de memória alocada na execução da função
        /// </summary>
        public override void Dispose()
        {

        }

        // Método para remover o BOM do conteúdo recebido.
        private static string RemoveBOM(string contents)
        {
            // The Length > 1 test means a string holding only the BOM character keeps it.
            if (contents.Length > 1 && contents.Substring(0, 1).ToCharArray()[0] == 0xFEFF)
            {
                contents = contents.Substring(1);
            }

            if (contents.StartsWith("ï»¿"))
            {
                // Replace removes every occurrence of that sequence, not just the leading one.
                contents = contents.Replace("ï»¿", ""); 
            }

            return contents;
        }

    }


}
