/*
 * Appends a value's text to a StringBuilder and returns that same builder, changed in place.
 * Execute needs exactly two non-null arguments, the builder and the value, and reports any problem
 * by returning null.
 */
using System;
using System.Linq;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.StringBuilderObject
{
    public class StringBuilderAppendFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "StringBuilderAppend"; }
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
                ReturnDescription = "Returns the StringBuilder with Appended value",
                ReturnType = TypeEnum.StringBuilder
            };

            signNew.AddParameter(new RuleParameterFunctionVO { Name = "StringBuilder", Description = "StringBuilder for manipulate", Type = TypeEnum.StringBuilder });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "ValueToAppend", Description = "Value to append in StringBuilder", Type = TypeEnum.String });

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Example: a builder holding "ab" and value 12 becomes "ab12". The value is turned into
        /// text with ToString, so numbers use their default formatting.
        /// </summary>
        public override object Execute(object[] pars)
        {
            try
            {
                // Null arguments are rejected rather than appended, so appending nothing needs an
                // empty string.
                if (pars.Length == 2 && (pars[0] != null && pars[1] != null))
                {
                    // This is a direct cast, so a first argument of another type throws
                    // InvalidCastException, which the catch below turns into null.
                    var strBuilder = (StringBuilder)pars[0];
                    var value = pars[1].ToString();
                    strBuilder.Append(value);

                    return strBuilder;
                }
            }
            catch (Exception)
            { }

            // Reached on a wrong argument count, a null argument or any caught exception.
            return null;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
