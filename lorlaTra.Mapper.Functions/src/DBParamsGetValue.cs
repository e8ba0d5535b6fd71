/*
 * Looks up one named value in a serialized parameter list. Execute deserializes the first
 * parameter as XML into DBParamsVO, searches its DBParams entries for the name in the second
 * parameter, and returns that entry's Value. Any failure along the way, a missing name included,
 * yields an empty string.
 */
using lorlaTra.Client.Core.Util;
using lorlaTra.Client.Data.Model;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System;
using System.Linq;

namespace lorlaTra.Mapper.Functions
{
    public class DBParamsGetValue : FunctionMember
    {
        public override string Name => "DBParamsGetValue";

        public override string Category => "SpecificFunctions";

        public override string OwnerName => "ObvoNo - Map4Connect";

        public override void MakeSignature()
        {
            SignatureFunction sign = new SignatureFunction()
            {
                Description = "Função que busca um valor do DBParam pelo seu nome",
                ReturnDescription = "Retorna o value encontrado pelo Name do DBParams",
                ReturnType = TypeEnum.STRING
            };

            sign.AddParameter(new RuleParameterFunctionVO() { Name = "Content", Description = "Parâmetro com o documento original", Type = TypeEnum.STRING });
            sign.AddParameter(new RuleParameterFunctionVO() { Name = "ParameterName", Description = "Parâmetro com o Name a ser buscado no xml", Type = TypeEnum.STRING });

            AddNewSignature(sign);
        }

        public override object Execute(object[] pars)
        {
            try
            {
                var dbParam = SerializerHelper.XmlDeserialize<DBParamsVO>(pars[0].ToString());
                // Both sides are lowered, so "Timeout" matches an entry named "TIMEOUT". With
                // duplicate names, the first entry in list order wins.
                var valueFind = dbParam.DBParams.FirstOrDefault(x => x.Name.ToLower() == pars[1].ToString().ToLower());

                // When nothing matches, valueFind is null, so this line throws and the catch below
                // turns that into an empty string.
                return valueFind.Value;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public override void Dispose()
        {
        }
    }
}
