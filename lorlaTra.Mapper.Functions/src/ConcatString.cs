/*
 * Provides a mapping function that joins two values into one string. The three properties identify
 * the function, MakeSignature registers one signature with two STRING parameters, and Execute
 * builds the result from the first two entries of the argument array.
 */
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System;

namespace lorlaTra.Mapper.Functions
{
    public class ConcatString : FunctionMember
    {
        public override string Name
        {
            get
            {
                return "ConcatString";
            }
        }
        public override string Category
        {
            get
            {
                return "SpecificFunctions";
            }
        }
        public override string OwnerName
        {
            get
            {
                return "ObvoNo - Map4Connect";
            }
        }
        public override void MakeSignature()
        {
            SignatureFunction concatString = new SignatureFunction
            {
                Description = "Função que concatena dois valores",
                ReturnDescription = "Retorna um valor concatenado",
                ReturnType = TypeEnum.STRING
            };

            concatString.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Valor1",
                Description = "Parâmetro com o primeiro valor a ser concatenado",
                Type = TypeEnum.STRING
            });

            // Added after Valor1, matching Execute, which puts the text of pars[0] before the text
            // of pars[1].
            concatString.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Valor2",
                Description = "Parâmetro com o segundo valor a ser concatenado",
                Type = TypeEnum.STRING
            });
            
            AddNewSignature(concatString);
        }
        /// <summary>
        /// Each argument is turned into text with ToString before joining, so "AB" and "12" give
        /// "AB12". Only pars[0] and pars[1] are read, so the array needs at least two entries.
        /// </summary>
        public override object Execute(object[] pars)
        {
            string result = pars[0].ToString() + pars[1].ToString();
            return result;
        }

        public override void Dispose()
        {
        }
    }
}
