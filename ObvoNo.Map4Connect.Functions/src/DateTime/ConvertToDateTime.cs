/*
 * Converts one rule-function argument to a DateTime, with an optional second argument as a
 * fallback. MakeSignature registers a one-argument form and a two-argument form, and Execute tells
 * them apart only by pars.Length. Both arguments become text through Convert.ToString and are
 * parsed with DateTime.TryParse in the current culture, so the same text can parse differently
 * under different regional settings.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using DateTimeConvert = System.Convert;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DateTime {
    public class ConvertToDateTime : FunctionMember {

        public override string Name {
            get { return "ConvertToDateTime"; }
        }

        public override string Category {
            get { return "DateTime Manipulations"; }
        }

		public override string OwnerName {
			get { return "ObvoNo - Map4Connect"; }
		}

        public override void MakeSignature() {
            var sign = new SignatureFunction() {
                Description = "Convert the value in DateTime",
                ReturnDescription = "Returns the DateTime Value",
                ReturnType = TypeEnum.Date
            };
            sign.AddParameter(new RuleParameterFunctionVO() {
                Name = "Value",
                Description = "Value to Convert",
                Type = TypeEnum.Any
            });
            base.AddNewSignature(sign);

            var sign2 = new SignatureFunction() {
                Description = "Convert the value in DateTime",
                ReturnDescription = "Returns the DateTime Value",
                ReturnType = TypeEnum.Date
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

            // A DateTime argument is turned into its current-culture text and parsed back. The
            // default text form omits fractions of a second, so those are dropped.
            var value = DateTimeConvert.ToString(pars[0]);

            var defaultValue = string.Empty;
            // Only exactly two arguments supply a fallback. Otherwise the default stays empty, and
            // empty text cannot parse.
            if(pars.Length == 2) {
                defaultValue = DateTimeConvert.ToString(pars[1]);
            }

            System.DateTime result;
            if(System.DateTime.TryParse(value, out result)) {
                return result;
            }

            if(System.DateTime.TryParse(defaultValue, out result)) {
                return result;
            }

            // When neither text parses, the default text comes back as a string, which is empty if
            // no second argument was given.
            return defaultValue;
        }

        public override void Dispose() {
        }
    }
}
