/*
 * Compares two arguments as text and returns whether they are the same. Both are converted to
 * strings first, so numbers and other objects compare by their string form. The result starts as
 * false, and only the two-argument path can change it.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.Boolean
{
    public class EqualsFunction : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "Equals"; }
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
                Description = "Verify if values are equals and returns result",
                ReturnDescription = "Returns true or false, if the values \u200B\u200Bare equal",
                ReturnType = TypeEnum.Boolean
            };

            signNew.AddParameter(new RuleParameterFunctionVO { Name = "SourceValue", Description = "Source value for verify", Type = TypeEnum.String });
            signNew.AddParameter(new RuleParameterFunctionVO { Name = "ValueToVerify", Description = "Value to verify if stay inside of source value", Type = TypeEnum.String });

            AddNewSignature(signNew);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Any argument count other than two gives false without comparing anything.
        /// </summary>
        public override object Execute(object[] pars)
        {
            var result = false;
            if (pars.Length == 2)
            {
                // Convert.ToString maps null to an empty string, so null and "" count as equal
                // here.
                var stringParamenter1 = Convert.ToString(pars[0]);

                var stringParamenter2 = Convert.ToString(pars[1]);

                // String.Equals is ordinal and case-sensitive. "Abc" and "abc" give false, and
                // "10" and "10.0" give false even when both came from numbers.
                result = stringParamenter1.Equals(stringParamenter2);
            }

            return result;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
