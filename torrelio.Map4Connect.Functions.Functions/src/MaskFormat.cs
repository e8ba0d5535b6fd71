/*
 * Fills a mask with the characters of an input string. Each '#' in the mask is replaced, left to
 * right, by the next unused input character, and all other mask characters are copied as they are.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class MaskFormat: FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name
        {
            get { return "MaskFormat"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription
        {
            get { return "Cria uma máscara com os valores informados"; }
        }

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription
        {
            get { return "Retorna um valor com uma máscara"; }
        }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>
                    {
                        new FunctionParameterInfo{ Name = "Valor de entrada", Description = "Valor que será retornado com a máscara", Required = true },
                        new FunctionParameterInfo{ Name = "Máscara", Description = "Máscara que deve ser utilizada. No lugar dos caracteres originais deve ser colocado '#'. Ex: ##.###.###/####-##", Required = true },
                    };
            }
        }

        public override Object Execute(Object[] pars)
        {
            var returnValue = String.Empty;
            // Convert.ToString turns null into an empty string, and an empty mask produces an
            // empty result.
            var originalString = Convert.ToString(pars[0]);
            var mask = Convert.ToString(pars[1]);

            // Working copies: maskChar is overwritten in place, while originalChar shrinks from
            // the front as its characters are used.
            var maskChar = mask.ToList();
            var originalChar = originalString.ToList();

            try {
                for (int i = 0; i < mask.Length; i++)
                {
                    // Example: input 12345678000195 with mask ##.###.###/####-## gives
                    // 12.345.678/0001-95, where the 14 '#' use all 14 digits.
                    if (!mask[i].Equals('#')) continue;

                    // With fewer input characters than '#', originalChar[0] throws
                    // ArgumentOutOfRangeException and the catch returns an empty string. Input
                    // characters beyond the number of '#' are dropped.
                    maskChar[i] = originalChar[0];

                    originalChar.RemoveAt(0);
                }

                returnValue = maskChar.StringJoin(String.Empty);

            }
            catch (Exception)
            {
                return returnValue;
            }

            return returnValue;
        }
    }
}
