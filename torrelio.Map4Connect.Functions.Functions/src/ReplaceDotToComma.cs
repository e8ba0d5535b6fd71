/*
 * Returns the parameter text with every dot turned into a comma.
 */
using torrelio.Map4Connect.Functions.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace torrelio.Map4Connect.Functions.Functions
{

    public class ReplaceDotToComma : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name { get { return "ReplaceDotToComma"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Substitui ponto por virgula"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Retorna um valor substituido ponto por virgula"; } }
        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>()
                {
                    new FunctionParameterInfo()
                    {
                        Name = "Valor",
                        Description = "Primeiro valor a ser substituido",
                        Required = true
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            // A null parameter throws NullReferenceException here.
            string value = pars[0].ToString();
            // Each dot is replaced, whatever its role in the number: "1.234.56" becomes
            // "1,234,56". No culture or number parsing is involved.
            string replaceValue = value.Replace('.', ',');
            return replaceValue;
        }
    }
}
