/*
 * Replaces every occurrence of one text in another with a new text and returns the result. The
 * three parameters are read by position: the original, the text to find and the replacement.
 */
using torrelio.Map4Connect.Functions.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace torrelio.Map4Connect.Functions.Functions
{


    public class ReplaceValue : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name { get { return "ReplaceValue"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Substitui um valor por outro"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Retorna o valor substituido"; } }
        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>()
                {
                    new FunctionParameterInfo()
                    {
                        Name = "Valor Original",
                        Description = "Valor original",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "Valor substituido",
                        Description = "Valor a ser substituido",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "Novo valor",
                        Description = "Novo Valor",
                        Required = true
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            // All three parameters must be non-null, or ToString throws here.
            string original_value = pars[0].ToString();
            string replaced_value = pars[1].ToString();
            string new_value = pars[2].ToString();
            // The search is ordinal and case-sensitive and covers every occurrence: "a-b-c" with
            // "-" and "+" gives "a+b+c". An empty search text makes string.Replace throw
            // ArgumentException, and an empty new value deletes each occurrence.
            string replaced = original_value.Replace(replaced_value, new_value);
            return replaced;
        }
    }
}
