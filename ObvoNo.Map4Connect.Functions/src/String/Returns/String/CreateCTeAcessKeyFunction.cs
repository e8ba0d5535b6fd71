/*
 * Registers a rule function that builds a CT-e access key by joining the state code, year-month,
 * CNPJ, model, series, number and numeric code in that order, then appending the digit from
 * FunctionHelper.CalculateVerifierDigit. MakeSignature describes eight parameters, the last being
 * the check digit, while Execute reads at most the first seven by position and computes the digit
 * itself. Any exception while the arguments are read leaves the builder empty, so the caller gets
 * an empty string instead of an error.
 */
using System;
using System.Text;
using ObvoNo.Map4Connect.Functions.Controller;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    public class CreateCTeAcessKeyFunction : FunctionMember
    {
        public override string Name
        {
            get { return "CreateCTeAcessKey"; }
        }

        public override string Category
        {
            get { return "String Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {
            var signature = new SignatureFunction
            {
                Description = "Convert the parameters in a accessKey CT-e",
                ReturnDescription = "Returns the acesskey CT-e",
                ReturnType = TypeEnum.String
            };

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "cUF",
                Description = "Código da UF do emitente do Documento Fiscal (2 Caracteres)",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "AAMM",
                Description = "Ano e Mês de emissão do CT-e (4 Caracteres)",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "CNPJ",
                Description = "CNPJ do emitente (14 Caracteres)",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "mod",
                Description = "Modelo do Documento Fiscal (2 Caracteres)",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "serie",
                Description = "Série do Documento Fiscal (3 Caracteres)",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "nCT",
                Description = "Número do Documento Fiscal (9 Caracteres)",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "cCT",
                Description = "Código Numérico que compõe a Chave de Acesso (9 Caracteres)",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "cDV",
                Description = "Dígito Verificador da Chave de Acesso (1 Caracter)",
                Type = TypeEnum.String
            });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            StringBuilder accessKey = new StringBuilder();
            try
            {
                // The code is parsed as an integer, so a leading zero is dropped when it is
                // appended ("05" becomes "5"), and a non-numeric code throws before anything is
                // appended.
                int cUF = Convert.ToInt32(pars[0]);
                // Convert.ToString turns a null argument into an empty string, so a missing part
                // shortens the key instead of failing.
                string anoMes = Convert.ToString(pars[1]);
                string cnpj = Convert.ToString(pars[2]);
                string mod = Convert.ToString(pars[3]);
                string serie = Convert.ToString(pars[4]);
                string numero = Convert.ToString(pars[5]);
                // With seven or more arguments the seventh is the numeric code; with fewer
                // the document number is reused in its place.
                string codigoNumerico = pars.Length >= 7 ? Convert.ToString(pars[6]) : numero;

                // All conversions run before this append, so a failing argument leaves the builder
                // empty. With the stated widths, 2+4+14+2+3+9+9 gives 43 digits, which matches the
                // length of the helper's weight table.
                accessKey.Append(cUF).Append(anoMes).Append(cnpj).Append(mod).Append(serie).Append(numero).Append(codigoNumerico);

                // A -1 from the helper is appended as "-1" and does not raise; otherwise a single
                // digit from 0 to 9 is added.
                int verificationDigit = FunctionHelper.CalculateVerifierDigit(accessKey.ToString());
                accessKey.Append(verificationDigit);
            }
            catch (Exception)
            {
            }

            // On the success path, with every part at its stated width, the key is 44 characters
            // long.
            return accessKey.ToString();
        }

        public override void Dispose()
        {
        }
    }
}
