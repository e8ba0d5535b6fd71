/*
 * Exposes a mapper function that encodes the text of its single parameter as Base64 of its UTF-16
 * little-endian bytes.
 */
namespace lorlaTra.Mapper.Functions
{
    using System;
    using System.Text;

    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

    public class ConvertToBase64String : FunctionMember
    {
        public override string Name
        {
            get { return "ConvertToBase64String"; }
        }

        public override string Category
        {
            get { return "SpecificFunctions"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {

            //Defina informações da função
            var signature = new SignatureFunction
            {
                Description = "Função que converte um valor string para base64",
                ReturnDescription = "Retorna um valor base64 a partir de um string",
                ReturnType = TypeEnum.String
            };
            //Adicione um ou mais parametros
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Valor1", Description = "Parâmetro com a string a ser codificada.", Type = TypeEnum.String });

            //Adicione a assinatura da função
            this.AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // A null parameter throws NullReferenceException here, while an empty string encodes
            // to an empty string.
            var decompact = pars[0].ToString();
            return EncondeBase64FromString(decompact);
        }

        public override void Dispose()
        {

        }

        private string EncondeBase64FromString(string toEncode)
        {
            // Encoding.Unicode writes two bytes per UTF-16 code unit, so 'A' becomes 0x41 0x00 and
            // encodes as 'QQA='. A decoder must use the same encoding, because reading these bytes
            // as UTF-8 yields a zero character after each ASCII character.
            var plainTextBytes = Encoding.Unicode.GetBytes(toEncode);
            var result = Convert.ToBase64String(plainTextBytes);
            return result;
        }
    }
}
