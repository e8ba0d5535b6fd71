/*
 * Registers a ConvertToString rule function that turns its first argument into a string with
 * Convert.ToString, and falls back to the empty string when that fails.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    public class ConvertToStringFunction : FunctionMember
    {
        public override string Name
        {
            get { return "ConvertToString"; }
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
                Description = "Convert the value in String",
                ReturnDescription = "Returns the String Value",
                ReturnType = TypeEnum.StringBuilder
            };

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Value",
                Description = "Value to Convert",
                Type = TypeEnum.Array
            });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            try
            {
                // A null argument yields the empty string. Formattable values such as numbers use
                // the current culture, so 1.5 may come back as "1,5".
                return Convert.ToString(pars[0]);
            }
            catch (Exception)
            {
            }

            // Reached only when reading or converting the first argument throws, for example when
            // the argument array is empty.
            return string.Empty;
        }

        public override void Dispose()
        {
        }
    }
}
