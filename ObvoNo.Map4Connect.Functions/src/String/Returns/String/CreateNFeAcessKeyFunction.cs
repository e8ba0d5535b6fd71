/*
 * Registers a rule function that builds an NF-e access key from positional string parts and
 * appends a check digit from FunctionHelper.CalculateVerifierDigit. Execute accepts either seven
 * parts, deriving the numeric code from the document number, or nine parts matching the declared
 * signature, where the eighth part is the numeric code. Unlike the CT-e builder, nothing here
 * catches exceptions, so in the seven-part form a null or short number throws to the caller.
 */
using System;
using System.Text;
using ObvoNo.Map4Connect.Functions.Controller;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    /// <summary>
    /// Builds an NF-e access key from the first seven parts and appends the check digit.
    /// </summary>
    public class CreateNFeAcessKeyFunction : FunctionMember
    {
        public override string Name
        {
            get { return "CreateNFeAcessKey"; }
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
                Description = "Convert the parameters in a accessKey NF-e",
                ReturnDescription = "Returns the acesskey NF-e",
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
                Description = "Ano e Mês de emissão da NF-e (4 Caracteres)",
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
                Name = "nNF",
                Description = "Número do Documento Fiscal (9 Caracteres)",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "tpEmis",
                Description = "Forma de emissão da NF-e (1 Caracter)",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "cNF",
                Description = "Código numérico que compõe a Chave de Acesso (8 Caracteres)",
                Type = TypeEnum.String
            });

            // cDV is declared but never read: in the nine-part form pars[8] is ignored and the
            // digit is always recomputed.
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
            // Any argument count other than seven or nine, or null, gives an empty string.
            if (pars != null && (pars.Length == 7 || pars.Length == 9))
            {
                StringBuilder accessKey = new StringBuilder();
                // StringBuilder.Append(object) adds each part's ToString, and a null part adds
                // nothing. The seven parts are cUF, AAMM, CNPJ, mod, serie, the number and tpEmis.
                string clearAccessKey = accessKey.Append(pars[0]).Append(pars[1]).Append(pars[2]).Append(pars[3]).Append(pars[4]).Append(pars[5]).Append(pars[6]).ToString();

                // With nine parts the eighth is the numeric code. With seven, eight characters
                // starting at index 1 of the sixth part are appended again as the numeric code;
                // that part must be at least nine characters long or Substring throws.
                string codigoNumerico = pars.Length == 9 ? Convert.ToString(pars[7]) : pars[5].ToString().Substring(1, 8);
                // With the stated widths, 2+4+14+2+3+9+1 = 35 characters plus the 8-character code
                // gives the 43 characters the helper's weights cover.
                string accessKeyToVerificationDigit = clearAccessKey + codigoNumerico;

                // A non-digit character, or a key longer than 43 characters, makes the helper
                // return -1.
                int verificationDigit = FunctionHelper.CalculateVerifierDigit(accessKeyToVerificationDigit);

                // With every part at its stated width the result is 44 characters long. When the
                // helper failed, it ends in "-1" instead.
                return accessKeyToVerificationDigit + verificationDigit;
            }

            return string.Empty;
        }

        public override void Dispose()
        {
        }
    }
}
