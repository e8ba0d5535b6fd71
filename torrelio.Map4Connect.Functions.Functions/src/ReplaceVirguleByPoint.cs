/*
 * Returns the parameter text with every comma turned into a dot.
 */
using torrelio.Map4Connect.Functions.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace torrelio.Map4Connect.Functions.Functions
{
  

    public class ReplaceVirguleByPoint : FunctionMemberImpl
    {

        [ExcludeFromCodeCoverage]
        public override string Name { get { return "ReplaceVirguleByPoint"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Substitui virgula por ponto"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Retorna um valor substituido virgula por ponto"; } }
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
                        Description = "Parâmetro com o valor a ser substituido",
                        Required = true
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            // A null parameter throws NullReferenceException here.
            string value = pars[0].ToString();
            // Every comma is replaced, with no number parsing, so "1.234,56" becomes "1.234.56",
            // with both separators now dots.
            string replaceValue = value.Replace(',', '.');
            return replaceValue;
        }
    }
}
