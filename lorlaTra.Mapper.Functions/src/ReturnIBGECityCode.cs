using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using lorlaTra.Mapper.Functions.Constant;

using lorlaTra.Client.Core.Util;

namespace lorlaTra.Mapper.Functions
{
    /// <summary>
    /// Maps a city name (with optional state) to its IBGE code, or an all-digit code back to the
    /// city name.
    /// </summary>
    public class ReturnIBGECityCode : FunctionMember
    {
        /// <summary>
        /// Nome da função
        /// </summary>
        public override string Name
        {
            // The engine looks the function up by this name, which differs from the class name;
            // mappings must use "ReturnIBGECode".
            get { return "ReturnIBGECode"; }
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
                Description = "Função que retorna o código do IBGE pelo nome do município e UF (opcional) ou retorna o nome do município pelo código IBGE",
                ReturnDescription = "Retorna o código do IBGE ou o nome do município",
                ReturnType = ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child.TypeEnum.CapturedValue
            };

            function.AddParameter(new RuleParameterFunctionVO() { Name = "Pesquisa", Description = "Nome do municipio ou código IBGE do município", Type = TypeEnum.CapturedValue });
            function.AddParameter(new RuleParameterFunctionVO() { Name = "UF", Description = "Sigla do estado, opicional", Type = TypeEnum.CapturedValue });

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
            // Both parameters are required in the array; a null entry is treated as empty.
            string city = Convert.ToString(pars[0]);
            string uf = Convert.ToString(pars[1]);

            // Upper-casing and stripping accents makes the input match the normalized City.Name,
            // e.g. "São Paulo" becomes "SAO PAULO".
            city = StringHelper.RemoveAccents(city.ToUpper());

            if (String.IsNullOrEmpty(city))
                return String.Empty;

            return ReturnCityCode(city, uf);

        }

        private string ReturnCityCode(string city, string uf)
        {
            // The whole embedded XML is deserialized on every call; nothing is cached between
            // executions.
            CityDataListVO _cities = SerializerHelper.XmlDeserialize<CityDataListVO>(ConstCityData.Xml);

            // First throws InvalidOperationException when no city matches, so an unknown code or
            // name fails the mapping instead of returning empty.
            if (EntryIsCode(city))
                return _cities.Cities.First(x => x.Code == city).Name;
            else
            {
                // Without a state the first city with that name wins, so names shared across
                // states resolve to whichever comes first in the data.
                if (String.IsNullOrEmpty(uf))
                    return _cities.Cities.First(x => x.Name == city).Code;
                else
                    return _cities.Cities.First(x => x.Name == city && x.State == uf).Code;
            }
        }

        /// <summary>
        /// True only for a non-empty run of ASCII-range digits, e.g. "3550308"; any space or sign
        /// makes it a name lookup.
        /// </summary>
        private bool EntryIsCode(string city)
        {
            Regex regex = new Regex("^\\d+$");
            Match match = regex.Match(city);
            if (match.Success)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Este método será utilizado para realizar a liberação de memória alocada na execução da função
        /// </summary>
        public override void Dispose()
        {

        }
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

        private string _name;
        /// <summary>
        /// The getter normalizes on every read so comparisons match the upper-case, accent-free
        /// search text regardless of how the XML stores names.
        /// </summary>
        public string Name
        {
            get
            {
                return StringHelper.RemoveAccents(_name).ToUpper();
            }
            set { _name = value; }
        }

        public string State { get; set; }
    }


}
