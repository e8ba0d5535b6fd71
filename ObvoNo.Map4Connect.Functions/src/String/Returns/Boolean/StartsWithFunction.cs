/*
 * Checks whether the first argument's text begins with the second's and returns the boolean
 * result. Both arguments become strings before the test, and the result stays false unless exactly
 * two are given.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.Boolean
{
    public class StartsWithFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "StartsWith"; }
        }

        public override string Category
        {
            get { return "String Manipulations"; }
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
                Description = "Tests the first part of strings",
                ReturnDescription = "Return true or false, case the first part of string is a value sended",
                ReturnType = TypeEnum.Boolean
            };

            signNew.AddParameter(new RuleParameterFunctionVO { Name = "SourceValue", Description = "Source value for verify", Type = TypeEnum.String });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "ValueToVerify", Description = "Value to verify if stay inside of source value", Type = TypeEnum.String });

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Example: ("ABC-001", "ABC") returns true, while ("ABC-001", "abc") returns false because
        /// the check is case-sensitive.
        /// </summary>
        public override object Execute(object[] pars)
        {
            // The source is read before the argument count is checked, so at least one argument
            // must be present for any call.
            var mainValue = Convert.ToString(pars[0]);

            var result = false;
            if (pars.Length == 2)
            {
                var value = Convert.ToString(pars[1]);

                // A null or empty prefix becomes "", and StartsWith returns true for it. This
                // overload compares using the current culture rather than ordinally.
                result = mainValue.StartsWith(value);
            }

            return result;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
