/*
 * Looks up a city by its numeric code in a table built from the ConstCityCSV text and returns one
 * of its fields, chosen by a mode number. The table is parsed lazily on the first lookup of each
 * instance and reused afterwards. Modes 1, 2 and 3 return CodeSiafi, CityName and UF; any other
 * mode returns an empty string without a lookup. An unknown code or a malformed table throws to
 * the caller.
 */
using torrelio.Map4Connect.Functions.Constants;
using torrelio.Map4Connect.Functions.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ReturnCityDetailByIBGE : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name { get { return "ReturnCityDetailByIBGE"; } }

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription { get { return "Converte o código IBGE em código Siafi ou nome do município"; } }
        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription { get { return "Retorna o valor convertido"; } }

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo
        {
            get
            {
                return new List<FunctionParameterInfo>()
                {
                    new FunctionParameterInfo()
                    {
                        Name = "CodigoIBGE",
                        Description = "Informação do código IBGE do município.",
                        Required = true
                    },
                    new FunctionParameterInfo()
                    {
                        Name = "TipoPesquisa",
                        Description = "1 = Retorno do código SIAFI, 2 = Retorno nome da cidade, 3 = Retorno da UF",
                        Required = true
                    }
                };
            }
        }

        public override object Execute(object[] pars)
        {
            // Convert.ToInt32 accepts numeric strings and turns null into 0, while non-numeric
            // text throws FormatException. Leading zeros disappear, so "0123" and "123" find the
            // same city.
            int codigoIBGE = Convert.ToInt32(pars[0]);

            switch (Convert.ToInt32(pars[1]))
            {
                case 1:
                    return GetCityByIBGE(codigoIBGE).CodeSiafi;
                case 2:
                    return GetCityByIBGE(codigoIBGE).CityName;
                case 3:
                    return GetCityByIBGE(codigoIBGE).UF;
                // An unrecognised mode, such as 4, returns an empty string even if the code is
                // invalid, because no lookup happens.
                default:
                    return string.Empty;
            }
        }

        internal CityDetail GetCityByIBGE(int ibgeCode)
        {
            // The dictionary indexer throws KeyNotFoundException for a code that is not in the
            // table, and this is not caught.
            return LazyCitiesStore.Value[ibgeCode];
        }

        /// <summary>
        /// Each function instance has its own table, built once on first access. Lazy's default
        /// mode builds it only once even under concurrent first calls. If the factory throws, Lazy
        /// caches the exception and every later lookup on the instance fails the same way.
        /// </summary>
        internal Lazy<Dictionary<int, CityDetail>> LazyCitiesStore = new Lazy<Dictionary<int, CityDetail>>(() =>
        {
            var result = new Dictionary<int, CityDetail>();
            var cities = ConstCityCSV.Csv;

            // Lines must be separated by the running platform's newline sequence, and blank lines
            // are dropped.
            string[] citiesCsv = cities.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var line in citiesCsv)
            {
                // The column order is name;UF;IBGE code;SIAFI code. A line with fewer than four
                // fields throws IndexOutOfRangeException and fails the whole table.
                var lineSplited = line.Split(';');
                CityDetail city = new CityDetail()
                {
                    CityName = lineSplited[0],
                    UF = lineSplited[1],
                    CodeIBGE = lineSplited[2],
                    CodeSiafi = lineSplited[3]
                };
                // int.Parse requires the IBGE column to be an integer, and Add throws on a
                // repeated code, so each code must occur exactly once.
                result.Add(int.Parse(city.CodeIBGE), city);
            }
            return result;
        });

        /// <summary>
        /// Holds one table row. All four columns are kept as strings, and the numeric key exists
        /// only in the dictionary.
        /// </summary>
        public class CityDetail
        {

            public string CityName { get; set; }
            public string UF { get; set; }
            public string CodeIBGE { get; set; }
            public string CodeSiafi { get; set; }
        }
    }
}
