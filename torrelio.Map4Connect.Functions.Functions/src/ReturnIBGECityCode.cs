/*
 * Finds a municipality in the city table held as XML in ConstCityXML. A search term made only of
 * digits returns the name for that code, and any other term returns the code for that name,
 * optionally limited to one state. Execute uppercases the term and passes it through
 * StringHelper.RemoveAccents. The City.Name getter does the same to each table name, so both sides
 * compare in one form. ReturnCityCode then matches names with all whitespace removed.
 */
using torrelio.Map4Connect.Functions.Constants;
using torrelio.Map4Connect.Functions.Functions;
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.Interface;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.Linq;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class ReturnIBGECityCode : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "ReturnIBGECode";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Busca o código do IBGE pelo nome do município e UF (opcional) ou busca o nome do município pelo código IBGE";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna o código do IBGE ou o nome do município";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
        {
            new FunctionParameterInfo{Name = "Pesquisa", Description = "    Nome do municipio ou código IBGE do município", Required = true},
            new FunctionParameterInfo{Name = "UF", Description = "    Sigla do estado", Required = false},
        };

        public override object Execute(params object[] pars)
        {
            string cityName = StringHelper.RemoveAccents(pars[0].ToString().ToUpper());
            string uf = string.Empty;

            // A missing or null second argument leaves uf empty, which means no state filter.
            if (pars.Length > 1)
                if (pars[1] != null)
                    uf = pars[1].ToString();

            // Only an empty term returns early; a term of only whitespace goes on to the name
            // search.
            if (string.IsNullOrEmpty(cityName))
            {
                return string.Empty;
            }

            return ReturnCityCode(cityName, uf);
        }

        private string ReturnCityCode(string city, string uf)
        {
            // The table is deserialized again on every call; nothing is cached.
            var myCities = XmlHelper.XmlDeserialize<CityDataListVO>(ConstCityXML.Xml);

            // The code match is exact on the untrimmed term, and an unknown code makes First throw
            // InvalidOperationException.
            if (EntryIsCode(city))
                return myCities.Cities.First(x => x.Code == city).Name;

            city = city.Trim();
            uf = uf.Trim();

            // For example, "SAO  PAULO" becomes "SAOPAULO", and table names are stripped the same
            // way before comparing.
            city = CleanAllWhiteSpaces(city);

            // Without a state, the first table entry with that name wins.
            if (string.IsNullOrEmpty(uf))
                return myCities.Cities.First(x => CleanAllWhiteSpaces(x.Name).ToUpper() == city.ToUpper()).Code;

            return myCities.Cities.First(x => CleanAllWhiteSpaces(x.Name).ToUpper() == city.ToUpper() && x.State.ToUpper() == uf.ToUpper()).Code;

        }

        private static bool EntryIsCode(string city)
        {
            var regex = new Regex(@"^\d+$");
            var m = regex.Match(city);

            if (m.Success)
                return true;

            return false;
        }


        public string CleanAllWhiteSpaces(string name)
        {
            return Regex.Replace(name, @"\s", "");
        }

        [Serializable]
        [XmlRoot("CityDataList")]
        public class CityDataListVO
        {
            [XmlElement("City")]
            public List<City> Cities { get; set; }
        }

        [Serializable]
        public class City
        {
            public string Code { get; set; }
            public string Name
            {
                get
                {
                    return StringHelper.RemoveAccents(_name);
                }
                set { _name = value; ;}
            }
            public string State { get; set; }

            private string _name;
        }
    }
}
