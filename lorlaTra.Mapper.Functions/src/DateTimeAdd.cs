using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Adds a signed amount to one field of a date and returns it formatted with the given pattern.
    /// </summary>
    public class DateTimeAdd : FunctionMember
    {
        /// <summary>
        /// Nome da função
        /// </summary>
        public override string Name
        {
            get { return "DateTimeAdd"; }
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
                Description = "Função para adicionar anos, meses, dias, horas, minutos OU segundos na data informada",
                ReturnDescription = "Retorna uma data manipulada",
                ReturnType = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.CapturedValue
            };

            function.AddParameter(new RuleParameterFunctionVO() { Name = "Data", Description = "Parâmetro com o a data para ser manipulada", Type = TypeEnum.Time });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "Campo", Description = "Parâmetro que informa a qual campo vai ser alterado (year, month, day, hour, minute, second, millisecond)", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "Valor", Description = "Parâmetro que informa valor do campo para adicionar, pode ser negativo", Type = TypeEnum.Numeric });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "Formato", Description = "Parâmetro que define o formato que a data deve ser retornada", Type = TypeEnum.CapturedValue });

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
            // Conversion follows the current culture for string dates; an unparseable value
            // throws.
            DateTime dt = Convert.ToDateTime(pars[0]);
            String campo = Convert.ToString(pars[1]);
            // Only whole numbers are used; Convert.ToInt32 rounds a fractional value to the
            // nearest even integer, e.g. 2.5 becomes 2.
            int add = Convert.ToInt32(pars[2]);

            // Field names are matched case-sensitively; an unknown name leaves the date unchanged
            // but still formats it.
            switch (campo)
            {
                case "year":
                    dt = dt.AddYears(add);
                    break;
                case "month":
                    // AddMonths clamps to the month's last day, e.g. 31 January plus 1 month gives
                    // 28 or 29 February.
                    dt = dt.AddMonths(add);
                    break;
                case "day":
                    dt = dt.AddDays(add);
                    break;
                case "hour":
                    dt = dt.AddHours(add);
                    break;
                case "minute":
                    dt = dt.AddMinutes(add);
                    break;
                case "second":
                    dt = dt.AddSeconds(add);
                    break;
                case "millisecond":
                    dt = dt.AddMilliseconds(add);
                    break;
                default:
                    break;
            }

            // An empty format gives the default general date and time text for the current
            // culture.
            return dt.ToString(Convert.ToString(pars[3]));
        }

        /// <summary>
        /// Este método será utilizado para realizar a liberação de memória alocada na execução da função
        /// </summary>
        public override void Dispose()
        {

        }

        
    }
}
