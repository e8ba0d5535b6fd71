/*
 * Registers a rule function that rewrites a point-decimal number string with a comma before the
 * decimals and points between thousands; for example, "1234567.89" becomes "1.234.567,89". Execute
 * passes the first argument's text to FormaterNumber, and an empty argument list gives the empty
 * string.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    public class FormaterNumberFunction : FunctionMember
    {
        public override string Name
        {
            get { return "FormaterNumber"; }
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
                Description = "Returns the formatted a standard number decimal and thousand",
                ReturnDescription = "Returns the string with formatted number",
                ReturnType = TypeEnum.String
            };

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Value",
                Description = "Value for manipulate",
                Type = TypeEnum.String
            });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            if (pars.Length != 0)
            {
                return FormaterNumber(pars[0].ToString());
            }

            return string.Empty;
        }

        private string FormaterNumber(string value)
        {
            string origValue = value;
            try
            {
                string[] Valores = value.Split('.');
                // A value without a point has no second element, so this throws and the catch
                // hands the value back unchanged; "1234" is not grouped. Text after a second point
                // is dropped.
                string retorno = "," + Valores[1];
                string val = Valores[0];

                // The minus sign is left out of the length test, so "-123.5" gives "-123,5" with
                // no separator right after the sign.
                while (val.TrimStart('-').Length > 3)
                {
                    retorno = "." + val.Substring(val.Length - 3, 3) + retorno;
                    val = val.Substring(0, val.Length - 3);
                }

                if (val.TrimStart('-').Length <= 3)
                {
                    retorno = val + retorno;
                }

                value = retorno;
            }
            catch
            {
                // Any point becomes a comma. In the no-point case this returns the input as it
                // was.
                value = origValue.Replace('.', ',');
            }

            return value;
        }

        public override void Dispose()
        {
        }
    }
}
