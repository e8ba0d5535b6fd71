/*
 * Appends a value followed by a line terminator to a StringBuilder and returns the same builder.
 * The two arguments are the builder and the value, and any bad call yields null.
 */
using System;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.StringBuilderObject
{
    public class StringBuilderAppendLineFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "StringBuilderAppendLine"; }
        }

        public override string Category
        {
            get { return "StringBuilder Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }
        #endregion

        #region Construtor
        #endregion

        #region Metodos
        #region Privados
        #endregion

        #region Protegidos
        public override void MakeSignature()
        {
            var signNew = new SignatureFunction
            {
                Description = "Append a string value in a StringBuilder (System.Text.StringBuilder)",
                ReturnDescription = "Returns the StringBuilder with Appended value with break line",
                ReturnType = TypeEnum.StringBuilder
            };

            signNew.AddParameter(new RuleParameterFunctionVO { Name = "StringBuilder", Description = "StringBuilder for manipulate", Type = TypeEnum.StringBuilder });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "ValueToAppend", Description = "Value to append in StringBuilder", Type = TypeEnum.String });

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Example: an empty builder and "x" end up holding "x" plus Environment.NewLine, so two
        /// calls with "a" and "b" produce two lines.
        /// </summary>
        public override object Execute(object[] pars)
        {
            try
            {
                // Both arguments must be present and non-null; a null value is not turned into a
                // blank line.
                if (pars.Length == 2 && (pars[0] != null && pars[1] != null))
                {
                    // The direct cast makes a wrong type throw, and the exception is swallowed
                    // below, so the caller only sees null.
                    var strBuilder = (StringBuilder)pars[0];
                    var value = pars[1].ToString();
                    // The terminator is Environment.NewLine, so the output differs by platform:
                    // "\r\n" on Windows, "\n" elsewhere.
                    strBuilder.AppendLine(value);

                    return strBuilder;
                }
            }
            catch (Exception)
            { }

            // Covers both rejected arguments and caught exceptions.
            return null;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
