/*
 * Converts one rule-function argument to a char, with an optional second argument as a fallback.
 * MakeSignature registers a one-argument form and a two-argument form, and Execute distinguishes
 * them only by pars.Length. Each argument is turned into text and parsed with char.TryParse, which
 * succeeds only when the text is exactly one character long.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using ConverterChar = System.Convert;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Char {
    public class ConvertToCharFunction : FunctionMember {

        public override string Name {
            get { return "ConvertToChar"; }
        }

        public override string Category {
            get { return "Char Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Convert the value in Char",
                ReturnDescription = "Returns the Char Value",
                ReturnType = TypeEnum.Char
            };
            sign.AddParameter(new RuleParameterFunctionVO() {
                Name = "Value",
                Description = "Value to Convert",
                Type = TypeEnum.Any
            });
            base.AddNewSignature(sign);

            var sign2 = new SignatureFunction() {
                Description = "Convert the value in Char",
                ReturnDescription = "Returns the Char Value",
                ReturnType = TypeEnum.Char
            };
            sign2.AddParameter(new RuleParameterFunctionVO() {
                Name = "Value",
                Description = "Value to Convert",
                Type = TypeEnum.Any
            });

            sign2.AddParameter(new RuleParameterFunctionVO() {
                Name = "DefaultValue",
                Description = "Value to Return case value not will converted",
                Type = TypeEnum.Any
            });

            base.AddNewSignature(sign2);
        }

        public override object Execute(object[] pars) {

            // A number such as 5 becomes "5" and parses to the character '5', not to the char
            // whose code is 5.
            var value = ConverterChar.ToString(pars[0]);

            var defaultValue = string.Empty;
            // With one argument the default stays empty, and an empty string never parses as a
            // char.
            if(pars.Length == 2) {
                defaultValue = ConverterChar.ToString(pars[1]);
            }

            char result;
            if(char.TryParse(value, out result)) {
                return result;
            }

            if(char.TryParse(defaultValue, out result)) {
                return result;
            }

            // Reached when neither text is a single character, and the default text is then
            // returned as a string. For example, pars {"AB", "XY"} yields "XY", and pars {"AB"}
            // yields an empty string.
            return defaultValue;
        }

        public override void Dispose() {
        }
    }
}
