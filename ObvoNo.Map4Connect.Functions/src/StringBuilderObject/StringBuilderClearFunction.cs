/*
 * Empties a StringBuilder in place and returns it. Its parameter is declared as a StringBuilder
 * reference type, and Execute copes with a missing argument by creating a new builder.
 */
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.StringBuilderObject
{
    public class StringBuilderClearFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "StringBuilderClear"; }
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
                Description = "Clear value of StringBuilder",
                ReturnDescription = "Returns StringBuilder cleared, case not inform StringBuilder",
                ReturnType = TypeEnum.StringBuilder
            };

            signNew.AddParameter(new RuleParameterFunctionVO { Name = "StringBuilder", Description = "StringBuilder to clear", Type = TypeEnum.StringBuilderReference });

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// With exactly one argument, the same object comes back after Clear, or null if that
        /// argument is not a StringBuilder. With zero or several arguments, a fresh empty builder
        /// is returned and any builder passed in is left untouched.
        /// </summary>
        public override object Execute(object[] pars)
        {
            if (pars.Length == 1)
            {
                // The as cast returns null instead of throwing for other types, so such an
                // argument is returned as null.
                var sb = pars[0] as StringBuilder;
                if (sb != null) sb.Clear();

                return sb;
            }

            return new StringBuilder();
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
