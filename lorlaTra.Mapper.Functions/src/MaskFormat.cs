/*
 * Rule function that fits an input string into a mask: each '#' in the mask is replaced, left to
 * right, by the next input character, and every other mask character is copied as is.
 */
using System;
using System.Linq;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class MaskFormat : FunctionMember
    {
        #region Propriedades

        public override string Name { get { return "MaskFormat"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName { get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Função que cria uma máscara com os valores informados",
                ReturnDescription = "Retorna um valor com uma máscara",
                ReturnType = TypeEnum.trtString
            };

            signature.AddParameter(new RuleParameterFunctionVO { Name = "Valor de entrada", Description = "Parâmetro com o valor que será retornado com a máscara", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Máscara", Description = "Parâmetros informando a máscara que deve ser utilizada. No lugar dos caracteres originais deve ser colocado '#'. Ex: ##.###.###/####-##", Type = TypeEnum.trtString });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // Convert.ToString turns a null argument into an empty string, so a null mask yields
            // an empty result and a null input leaves the mask unchanged.
            var input = Convert.ToString(pars[0]);
            var mask = Convert.ToString(pars[1]);

            var caracteres = mask.ToList();
            var originaInputChar = input.ToList();

            // Example: input "1234" with mask "##-##" gives "12-34"; with input "12" the unused
            // '#' remain, giving "12-##"; surplus input characters are dropped.
            for (int i = 0; i < mask.Length; i++)
                if (mask[i].Equals('#') && originaInputChar.Count > 0)
                {
                    // The first remaining input character is consumed each time, so input order is
                    // preserved.
                    caracteres[i] = originaInputChar[0];
                    originaInputChar.RemoveAt(0);
                }

            var strMaked = caracteres.StringJoin(string.Empty);

            return strMaked;
        }

        public override void Dispose() { }

        #endregion
    }
}
