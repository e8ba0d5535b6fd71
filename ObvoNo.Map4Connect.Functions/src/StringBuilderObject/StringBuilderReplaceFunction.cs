/*
 * Replaces every occurrence of one text with another inside a StringBuilder and returns that
 * builder. The arguments are builder, old value and new value, the last two taken through
 * ToString. Errors from the replace are swallowed and become a null result.
 */
using System;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.StringBuilderObject
{
    public class StringBuilderReplaceFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "StringBuilderReplace"; }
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
                Description = "Replace a value of StringBuilder",
                ReturnDescription = "Returns StringBuilder with replaced value",
                ReturnType = TypeEnum.StringBuilder
            };

            signNew.AddParameter(new RuleParameterFunctionVO { Name = "StringBuilder", Description = "StringBuilder for manipulate", Type = TypeEnum.StringBuilder });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "OldValue", Description = "Old value for substitute in StringBuilder", Type = TypeEnum.String });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "NewValue", Description = "New Value for replace in StringBuilder", Type = TypeEnum.String });

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Example: builder "a-b-c" with "-" and "+" becomes "a+b+c"; with "-" and "" it becomes
        /// "abc".
        /// </summary>
        public override object Execute(object[] pars)
        {
            try
            {
                // A null argument stops the call, so removing text needs an empty string as the
                // new value rather than null.
                if (pars.Length == 3 && (pars[0] != null && pars[1] != null && pars[2] != null))
                {
                    var sb = pars[0] as StringBuilder;
                    if (sb != null)
                    {
                        // An empty old value makes Replace throw ArgumentException, which is
                        // caught below. Matching is ordinal and case-sensitive, so "A" does not
                        // replace "a".
                        var oldValue = pars[1].ToString();
                        var newValue = pars[2].ToString();
                        // When the old value does not occur, the builder is left as it is and
                        // still returned.
                        sb.Replace(oldValue, newValue);
                        return sb;
                    }
                }
            }
            catch (Exception)
            { }

            // The buffer is edited in place; null is returned when the arguments are invalid or
            // the replace fails.
            return null;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
