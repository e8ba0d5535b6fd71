/*
 * Looks up a named parameter in an XML document and returns its value. The first argument is
 * deserialized into DBParamsVO through XmlHelper, and entries are matched by name without regard
 * to letter case. The value of the first match is returned. Any exception raised while
 * deserializing or looking up ends in an empty string rather than reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using lorlaTra.Client.Data.Model;
using torrelio.Map4Connect.Functions.Helpers;
using torrelio.Map4Connect.Functions.Interface;

namespace torrelio.Map4Connect.Functions.Functions
{
    public class DBParamsGetValue : FunctionMemberImpl
    {
        [ExcludeFromCodeCoverage]
        public override string Name => "DBParamsGetValue";

        [ExcludeFromCodeCoverage]
        public override string FunctionDescription => "Busca um valor do DBParam pelo seu nome";

        [ExcludeFromCodeCoverage]
        public override string FunctionReturnDescription => "Retorna o value encontrado pelo Name do DBParams";

        [ExcludeFromCodeCoverage]
        public override List<FunctionParameterInfo> FunctionParameterInfo => new List<FunctionParameterInfo>
                                                                                 {
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Conteúdo",
                                                                                             Description = "Documento original com conteúdo DBParams",
                                                                                             Required = true
                                                                                         },
                                                                                     new FunctionParameterInfo
                                                                                         {
                                                                                             Name = "Nome do parâmetro",
                                                                                             Description = "Nome do parâmetro a ser buscado no xml do DBParams",
                                                                                             Required = true
                                                                                         }
                                                                                 };

        public override object Execute(object[] pars)
        {
            // Both arguments are read outside the try, so a missing or null argument throws to the
            // caller instead of giving an empty string.
            var inputValue = pars[0].ToString();
            // This is lowercased once here and compared with each lowercased entry name below, so
            // "Host" matches "HOST".
            var paramName = pars[1].ToString().ToLower();

            try
            {
                var dbParamas = XmlHelper.XmlDeserialize<DBParamsVO>(inputValue);
                // With duplicate names, only the first entry in document order is used.
                var param = dbParamas.DBParams.FirstOrDefault(x => x.Name.ToLower() == paramName);
                // When no entry matches, param is null and reading Value throws. The catch turns
                // that into an empty string, the same result as XML that fails to deserialize.
                var realValue = param.Value;

                return realValue;
            }
            catch (Exception)
            {
                // A found parameter whose value is empty also returns an empty string, so callers
                // cannot tell it apart from a missing name.
                return string.Empty;
            }
        }
    }
}
