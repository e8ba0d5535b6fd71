/*
 * Registers a rule function that turns an integer string into a decimal string by placing a point
 * a given number of digits from the right; for example, "12345" with 2 gives "123.45". Execute
 * needs exactly two arguments and hands them to FormaterDecimal. FormaterDecimal returns the value
 * untouched when it already contains a point or when the digit count is not positive.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    public class DecimalFormaterFunction : FunctionMember
    {
        public override string Name
        {
            get { return "DecimalFormater"; }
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
                Description = "Returns the string of format the number as the number of decimal places",
                ReturnDescription = "Returns the string with formatted number",
                ReturnType = TypeEnum.String
            };

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Value",
                Description = "Value for manipulate",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "NumberOfDecimalNumber",
                Description = "Number of decimal numbers after a character",
                Type = TypeEnum.Int32
            });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            string result = string.Empty;

            // Any other argument count returns the empty string, and a null first argument throws
            // on ToString.
            if (pars.Length == 2)
            {
                result = FormaterDecimal(pars[0].ToString(), Convert.ToInt32(pars[1]));
            }

            return result;
        }

        private string FormaterDecimal(string value, int decimalNumber)
        {
            if (!value.Contains(".") && decimalNumber > 0)
            {
                // The sign is removed before padding and restored at the end, so "-5" with 3
                // becomes "-0.005".
                bool negativo = value.StartsWith("-");
                if (negativo) value = value.Substring(1);
                // Padding to the digit count keeps the insert index from going negative: "5" with
                // 3 becomes "005", the point goes at index 0, and the result is ".005".
                value = value.PadLeft(decimalNumber, '0');
                int number = value.Length - decimalNumber;
                value = value.Insert(number, ".");
                char[] val = value.ToCharArray();
                var pre = string.Empty;
                var haveDecimal = false;
                var posDecimals = string.Empty;
                // Walking from the end, characters up to and including the point go into pre (the
                // point plus the fraction) and the rest go into posDecimals (the integer digits).
                // This works because the inserted point is the only one.
                for (int i = val.Length - 1; i >= 0; i--)
                {
                    if (val[i].Equals('.'))
                    {
                        haveDecimal = true;
                        pre = string.Format("{0}{1}", val[i], pre);
                    }
                    else if (haveDecimal)
                    {
                        posDecimals = string.Format("{0}{1}", val[i], posDecimals);
                    }
                    else
                    {
                        pre = string.Format("{0}{1}", val[i], pre);
                    }
                }

                // The integer part is parsed to drop leading zeros, e.g. "00123.45" gives
                // "123.45"; an empty integer part gives 0.
                return string.Format("{0}{1}{2}", negativo ? "-" : string.Empty, Convert.ToInt32(posDecimals == string.Empty ? "0" : posDecimals), pre);
            }

            return value;
        }

        public override void Dispose()
        {
        }
    }
}
