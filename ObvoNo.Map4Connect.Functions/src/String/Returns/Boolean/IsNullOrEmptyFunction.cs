/*
 * Reports whether a single argument is missing, null or converts to an empty string. The answer is
 * true unless exactly one argument is passed and its text has at least one character.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.Boolean
{
    public class IsNullOrEmptyFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "IsNullOrEmpty"; }
        }

        public override string Category
        {
            get { return "Boolean Manipulations"; }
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
                Description = "Return if values is null",
                ReturnDescription = "Return true or false, if the value is Null Or Empty",
                ReturnType = TypeEnum.Boolean
            };

            signNew.AddParameter(new RuleParameterFunctionVO { Name = "ValueToVerify", Description = "Value to verify if is null or empty", Type = TypeEnum.String });

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Defaults to true. A wrong argument count, a null argument or an empty ToString result
        /// all return true; only a value with non-empty text returns false.
        /// </summary>
        public override object Execute(object[] pars)
        {
            if (pars.Length == 1)
            {
                var param = pars[0];
                // Whitespace is not treated as empty, so " " returns false, and the number 0 gives
                // "0" and therefore false. An object whose ToString returns null or "" returns
                // true.
                if (param != null && !string.IsNullOrEmpty(param.ToString()))
                    return false;
            }
            return true;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
