/*
 * Converts one rule-function argument to a bool, with an optional second argument used as a
 * fallback. MakeSignature registers a one-argument form and a two-argument form on the base class,
 * and Execute tells them apart only by the length of pars. Both arguments are turned into text and
 * parsed with bool.TryParse, so only text such as "true" or "False" succeeds, while a numeric 1
 * does not.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using BooleanConvert = System.Convert;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Boolean {
    public class ConvertToBooleanFunction : FunctionMember {

        public override string Name {
            get { return "ConvertToBoolean"; }
        }

        public override string Category {
            get { return "Boolean Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        /// <summary>
        /// Two signatures are registered in this order: Value alone, then Value plus DefaultValue.
        /// Both accept any type and declare a Bool result.
        /// </summary>
        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Convert the value in boolean",
                ReturnDescription = "Returns the Boolean Value",
                ReturnType = TypeEnum.Bool
            };
            sign.AddParameter(new RuleParameterFunctionVO() {
                Name = "Value",
                Description = "Value to Convert",
                Type = TypeEnum.Any
            });
            base.AddNewSignature(sign);

            var sign2 = new SignatureFunction() {
                Description = "Convert the value in boolean",
                ReturnDescription = "Returns the Boolean Value",
                ReturnType = TypeEnum.Bool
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
           
            // Convert.ToString gives an empty string for null, and bool.TryParse rejects that, so
            // a null value falls through to the default.
            var value = BooleanConvert.ToString(pars[0]);

            var defaultValue = string.Empty;
            // Any count other than 2 leaves the default empty. pars must hold at least one
            // element, because pars[0] is read above without a check.
            if(pars.Length == 2) {
                defaultValue = BooleanConvert.ToString(pars[1]);
            }

            bool result;
            if(bool.TryParse(value, out result)) {
                return result;
            }

            if(bool.TryParse(defaultValue, out result)) {
                return result;
            }

            // Reached when neither text parses, and the default's text is then returned as a
            // string. For example, pars {"1", "x"} yields "x", and pars {"1"} yields an empty
            // string.
            return defaultValue;
        }

        public override void Dispose() {
        }
    }
}
