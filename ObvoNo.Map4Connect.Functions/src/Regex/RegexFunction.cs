/*
 * Tests a text value against a regular expression supplied at run time and reports the match as a
 * boolean. MakeSignature declares the pattern first and the value second, and Execute reads them
 * in that same order.
 */
using System;
using System.Text.RegularExpressions;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Regex
{
    public class RegexFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "Regex"; }
        }

        public override string Category
        {
            get { return "Regex Manipulations"; }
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
                Description = "Execute a regular expression and returns the result (true or false)",
                ReturnDescription = "Returns the Boolean result, of regular expression",
                ReturnType = TypeEnum.Boolean
            };

            signNew.AddParameter(new RuleParameterFunctionVO {Name = "RegexPattern", Description = "Pattern of regex to validate string", Type = TypeEnum.String});
            signNew.AddParameter(new RuleParameterFunctionVO {Name = "Value", Description = "Value to validate with a pattern", Type = TypeEnum.String});

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Example: ("^[0-9]{3}$", "123") returns true and ("^[0-9]{3}$", "12a") returns false. A
        /// pattern without anchors matches anywhere, so ("[0-9]", "a1") is true.
        /// </summary>
        public override object Execute(object[] pars)
        {
            var paramRegex = Convert.ToString(pars[0]);
            // A null value becomes an empty string, so it can still match patterns such as "^$".
            var paramValue = Convert.ToString(pars[1]);
            // An empty or null pattern short-circuits to false instead of matching everything. An
            // invalid pattern makes IsMatch throw, and nothing here catches it.
            return !string.IsNullOrEmpty(paramRegex)
                        ? System.Text.RegularExpressions.Regex.IsMatch(paramValue, paramRegex)
                        : false;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
