/*
 * Declares a two-argument function that takes a date and a format string and returns the date
 * rendered as text. MakeSignature publishes the argument list through AddNewSignature, and Execute
 * does the work, turning any failure into an empty string rather than an exception.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DateTime
{
    public class ConvertToDateFormat : FunctionMember
    {
        public override string Name
        {
            get { return "ConvertToDateFormat"; }
        }

        public override string Category
        {
            get { return "DateTime Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {
            // The signature declares one return type and two parameters in this order; Execute
            // reads them by position, so the date must come first and the format second.
            SignatureFunction sigConvertToDateFormat
                = new SignatureFunction
                      {
                          Description = "Convert date by format",
                          ReturnDescription = "Returns the formatted date",
                          ReturnType = TypeEnum.String
                      };
            sigConvertToDateFormat.AddParameter(new RuleParameterFunctionVO
                                                    {
                                                        Name = "Date",
                                                        Description = "Current Data To Use Format",
                                                        Type = TypeEnum.Date
                                                    });
            sigConvertToDateFormat.AddParameter(new RuleParameterFunctionVO
                                                    {
                                                        Name = "Format",
                                                        Description = "Format result Date",
                                                        Type = TypeEnum.String
                                                    });
            AddNewSignature(sigConvertToDateFormat);
        }

        public override object Execute(object[] pars)
        {
            // Empty string is the result for too few arguments, a null argument or any conversion
            // error.
            var returnValue = string.Empty;
            try
            {
                // Arguments past the second are ignored.
                if (pars.Length >= 2)
                {
                    if (pars[0] != null && pars[1] != null)
                    {
                        // The first argument is turned into text and parsed with
                        // Convert.ToDateTime under the current culture, so even a DateTime value
                        // round-trips through its own string form. The second is a standard or
                        // custom .NET format string; for example "yyyyMMdd" gives eight digits
                        // with no separators. An unparseable date or an invalid format throws and
                        // is caught below.
                        returnValue = Convert.ToDateTime(Convert.ToString(pars[0])).ToString(Convert.ToString(pars[1]));
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return returnValue;
        }

        /// <summary>
        /// No resources are held, so there is nothing to release.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
