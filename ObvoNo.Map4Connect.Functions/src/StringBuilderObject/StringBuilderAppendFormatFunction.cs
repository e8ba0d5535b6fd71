/*
 * Appends a formatted value to a StringBuilder passed in by the rule and returns that same
 * builder. The signature orders the arguments as builder, format, value, and Execute reads them by
 * those positions. Any failure becomes a null result rather than an exception.
 */
using System;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.StringBuilderObject
{
    public class StringBuilderAppendFormatFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "StringBuilderAppendFormat"; }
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
                Description = "Append a string value with format in a StringBuilder (System.Text.StringBuilder)",
                ReturnDescription = "Returns the StringBuilder with Appended formated value",
                ReturnType = TypeEnum.StringBuilder
            };

            signNew.AddParameter(new RuleParameterFunctionVO { Name = "StringBuilder", Description = "StringBuilder for manipulate", Type = TypeEnum.StringBuilder });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "Format", Description = "Format for utilize in Append of StringBuilder", Type = TypeEnum.String });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "ValueToAppend", Description = "Value to append in StringBuilder", Type = TypeEnum.String });

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Example: a builder holding "A", format "-{0}-" and value "7" leaves "A-7-" in the
        /// builder and returns it. The change is in place, so every holder of that builder sees it.
        /// </summary>
        public override object Execute(object[] pars)
        {
            try
            {
                // Exactly three non-null arguments are required; anything else falls through to
                // null.
                if (pars.Length == 3 && (pars[0] != null && pars[1] != null && pars[2] != null))
                {
                    // The as cast yields null for a first argument that is not a StringBuilder,
                    // which also leads to null.
                    var sb = pars[0] as StringBuilder;
                    if (sb != null)
                    {
                        var format = pars[1].ToString();
                        var value = pars[2].ToString();
                        // The value is the only format argument, so a format using {1}, or a
                        // malformed one such as "{0", throws FormatException, which is caught
                        // below.
                        sb.AppendFormat(format, value);

                        return sb;
                    }
                }
            }
            catch (Exception)
            { }

            // Null covers both bad arguments and formatting errors, so a caller cannot tell them
            // apart.
            return null;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
