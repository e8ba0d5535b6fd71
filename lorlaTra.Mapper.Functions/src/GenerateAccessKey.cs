/*
 * Builds an access-key string for the rule engine by joining nine text parameters in a fixed
 * order. MakeSignature declares the nine parameters, and Execute reads them by position from pars
 * and hands them to GenerateAccess, so the order of the AddParameter calls must match the indices
 * used in Execute. When the generic number is empty, GenerateAccess fills it with eight digits
 * taken from a new GUID; no other part is padded, checked or trimmed.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using System.Text.RegularExpressions;

namespace lorlaTra.Mapper.Functions
{
    public class GenerateAccessKey : FunctionMember
    {
        #region Propriedades

        public override string Name { get { return "GenerateAccessKey"; } }
        public override string Category { get { return "SpecificFunctions"; } }
        public override string OwnerName{ get { return "ObvoNo - Map4Connect"; } }

        #endregion

        #region Métodos

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Função para gerar a chave de acesso",
                ReturnDescription = "Retorna a chave de acesso",
                ReturnType = TypeEnum.trtString
            };

            // Parameter order here is the order of pars in Execute: index 0 is UF and index 8 is
            // the check digit.
            signature.AddParameter(new RuleParameterFunctionVO { Name = "UF", Description = "Parâmetro que espera receber a UF.", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Ano e Mês", Description = "Parâmetro que espera o ano e mês: AAMM.", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "CNPJ", Description = "Parâmetro que espera o CNPJ.", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Modelo", Description = "Parâmetro que espera o modelo da nota.", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Série", Description = "Parâmetro que espera a série.", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Número da nota", Description = "Parâmetro que espera o número da nota.", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Tipo de Emissão", Description = "Parâmetro que espera o tipo de emissão.", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Número Genérico", Description = "Parâmetro que espera o número genérico, caso não informado deixar valor vazio ''.", Type = TypeEnum.trtString });
            signature.AddParameter(new RuleParameterFunctionVO { Name = "Digito verificador", Description = "Parâmetro que espera o número do digito verificador.", Type = TypeEnum.trtString });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // Each element is converted with ToString, so a null entry or an array with fewer than
            // nine items throws here, outside the try block of GenerateAccess.
            var accessKey = GenerateAccess(
                pars[0].ToString(),
                pars[1].ToString(),
                pars[2].ToString(),
                pars[3].ToString(),
                pars[4].ToString(),
                pars[5].ToString(),
                pars[6].ToString(),
                pars[7].ToString(),
                pars[8].ToString());

            return accessKey;
        }

        public string GenerateAccess(string uf, string anoMes, string cnpj, string modelo, string serie, string numeroNota, string tpEmiss, string numeroGenerico, string digitoVerificador)
        {
            try
            {
                if (string.IsNullOrEmpty(numeroGenerico))
                {
                    // Removing letters and hyphens leaves only the decimal digits of the GUID, so
                    // the result is a random eight-digit string; if fewer than eight digits
                    // remain, Substring throws and the catch below rethrows it.
                    numeroGenerico = Regex.Replace(Guid.NewGuid().ToString(), "([a-z]|[A-Z]|[-])", string.Empty);
                    numeroGenerico = numeroGenerico.Substring(0, 8);
                    numeroGenerico = numeroGenerico.PadLeft(8, '0');
                }

                // Parts are joined with no separator and at their given lengths, so the caller
                // must supply each one already padded to its final width.
                var acessKey = $"{uf}{anoMes}{cnpj}{modelo}{serie}{numeroNota}{tpEmiss}{numeroGenerico}{digitoVerificador}";

                return Convert.ToString(acessKey);
            }
            catch (Exception ex)
            {
                // The original exception text, including its stack trace, is put into the new
                // message rather than kept as InnerException.
                throw new Exception($"Erro ao montar a chave de acesso: {ex}");
            }
        }

        public override void Dispose() { }

        #endregion
    }
}
