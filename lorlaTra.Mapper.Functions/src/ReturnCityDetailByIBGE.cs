/*
 * Exposes a mapper function that takes an IBGE municipality code and returns one field of the
 * matching city: its SIAFI code, its name or its UF. CityDetail holds those fields as strings.
 * Execute converts both arguments to integers and looks the city up through
 * CitiesCSVLoader.GetCityByIBGE. The second argument chooses which field of the result is
 * returned.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

using lorlaTra.Client.Data;


namespace lorlaTra.Mapper.Functions
{
    public partial class CityDetail
    {
        /// <summary>
        /// CityDetail carries all its values as strings, including both codes, even though Execute
        /// looks cities up by an integer IBGE code.
        /// </summary>
        public string CityName { get; set; }
        public string UF { get; set; }
        public string CodeIBGE { get; set; }
        public string CodeSiafi { get; set; }
    }

    public class ReturnCityDetailByIBGE : FunctionMember
    {
        public override string Name
        {
            get
            {
                return "ReturnCityDetailByIBGE";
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
            SignatureFunction _sig = new SignatureFunction()
            {
                Description = "Função que converte o código IBGE em código Siafi ou nome do município.",
                ReturnDescription = "?",
                ReturnType = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.String
            };

            _sig.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "CodigoIBGE",
                Description = "Parâmetro com a informação do código IBGE do município.",
                Type = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.String
            });

            // Although this parameter is declared as a string, Execute converts it to an integer,
            // so "2" selects the city name.
            _sig.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "TipoPesquisa",
                Description = "1=Retorno do código SIAFI, 2=Retorno nome da cidade, 3=Retorno da UF",
                Type = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.String
            });


            this.AddNewSignature(_sig);
        }

        public override object Execute(object[] pars)
        {
            // Convert.ToInt32 turns a null argument into 0 and throws FormatException for text
            // that is not a whole number. A value such as "3550308" becomes 3550308.
            Int32 _filtroIBGE = Convert.ToInt32(pars[0]);
            Int32 _type = Convert.ToInt32(pars[1]);

            // Each case makes its own lookup call and reads a single property from the city it
            // returns.
            switch (_type)
            {
                case 1:
                    return CitiesCSVLoader.GetCityByIBGE(_filtroIBGE).CodeSiafi;
                case 2:
                    return CitiesCSVLoader.GetCityByIBGE(_filtroIBGE).CityName;
                case 3:
                    return CitiesCSVLoader.GetCityByIBGE(_filtroIBGE).UF;
                // Any selector other than 1, 2 or 3, including 0 from a null argument, returns an
                // empty string without a lookup.
                default:
                    return string.Empty;
            }
        }

        public override void Dispose()
        {
        }


    }
}
