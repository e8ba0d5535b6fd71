/*
 * Reports the character count of a StringBuilder passed as the only argument. Any missing, null or
 * wrongly typed argument gives 0, the same result as an empty builder.
 */
using System;
using System.Text;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.StringBuilderObject
{
    public class StringBuilderLengthFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "StringBuilderLength"; }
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
                Description = "Returns a length of StringBuilder",
                ReturnDescription = "Returns a length of StringBuilder",
                ReturnType = TypeEnum.Int32
            };

            signNew.AddParameter(new RuleParameterFunctionVO { Name = "StringBuilder", Description = "StringBuilder for manipulate", Type = TypeEnum.StringBuilder});

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Example: a builder holding "abc" returns 3, while a null argument, the string "abc" or
        /// two arguments all return 0.
        /// </summary>
        public override object Execute(object[] pars)
        {
            try
            {
                if (pars.Length == 1 && (pars[0] != null))
                {
                    // A non-StringBuilder argument, even a string, is not measured because the as
                    // cast yields null.
                    var sb = pars[0] as StringBuilder;
                    if (sb != null) return  sb.Length;
                }
            }
            catch (Exception)
            { }

            // An empty builder also returns 0 from Length above, so callers cannot tell it apart
            // from bad input.
            return 0;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
