/*
 * Returns the current local date and time as text, in the format given by the single parameter.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    public class DatetimeNowFormat : FunctionMember
    {
        public override string Name => "DatetimeNowFormat";
        public override string Category => "SpecificFunctions";
        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {
            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que retorna a data atual em um determinado formato",
                ReturnDescription = "Retorna data atual formatada",
                ReturnType = TypeEnum.STRING
            };

            sign.AddParameter(new RuleParameterFunctionVO() { Name = "Formato", Description = "Parâmetro com o formato da data desejado", Type = TypeEnum.STRING });

            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            // The format follows .NET DateTime format strings under the current culture, so
            // "yyyyMMdd" yields eight digits. An invalid format throws FormatException and a null
            // parameter throws NullReferenceException; neither is caught here.
            return DateTime.Now.ToString(pars[0].ToString());
        }

        public override void Dispose()
        {
        }
    }
}
