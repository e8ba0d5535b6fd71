/*
 * Converts a rule argument to a 16-bit integer, with an optional fallback value. MakeSignature
 * registers two call shapes: Value alone, and Value plus DefaultValue. Execute serves both by
 * checking how many arguments arrive. It tries the value first, then the default text. When
 * neither parses it returns the default text itself, so the result is either a short or a string.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Numeric
{
    public class ConvertToInt16Function : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "ConvertToInt16"; }
        }

        public override string Category
        {
            get { return "Numeric Manipulations"; }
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
            // The one-argument shape; with it, paramDefaultValue stays an empty string, which
            // never parses.
            var signNewNoDefaultValue = new SignatureFunction
            {
                Description = "Convert the value in Short (Int16)",
                ReturnDescription = "Returns the Short (Int16) Value",
                ReturnType = TypeEnum.Int16
            };
            signNewNoDefaultValue.AddParameter(new RuleParameterFunctionVO { Name = "Value", Description = "Value to Convert", Type = TypeEnum.StringToConvert });
            AddNewSignature(signNewNoDefaultValue);

            var signNewWithDefaultValue = new SignatureFunction
            {
                Description = "Convert the value in Short (Int16)",
                ReturnDescription = "Returns the Short (Int16) Value",
                ReturnType = TypeEnum.Int16
            };
            signNewWithDefaultValue.AddParameter(new RuleParameterFunctionVO { Name = "Value", Description = "Value to Convert", Type = TypeEnum.StringToConvert });
            signNewWithDefaultValue.AddParameter(new RuleParameterFunctionVO { Name = "DefaultValue", Description = "Value to Return case value not will converted", Type = TypeEnum.StringToConvert });
            AddNewSignature(signNewWithDefaultValue);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Example: ("40000", "0") fails the first parse because 40000 is above 32767, then parses
        /// "0" and returns 0 as a short. ("abc") alone returns an empty string.
        /// </summary>
        public override object Execute(object[] pars)
        {
            // Convert.ToString turns a null argument into an empty string, which TryParse rejects
            // instead of throwing.
            var paramValue = Convert.ToString(pars[0]);

            var paramDefaultValue = string.Empty;

            if (pars.Length == 2)
                paramDefaultValue = Convert.ToString(pars[1]);

            short newValue;

            // TryParse accepts surrounding whitespace and a leading sign, so " -12 " gives -12.
            // Thousands separators and decimals such as "1.5" fail.
            if (short.TryParse(paramValue, out newValue))
                return newValue;

            if (short.TryParse(paramDefaultValue, out newValue))
                return newValue;

            // Reached only when both parses fail. The unparsed default goes back unchanged, or an
            // empty string when only one argument was given.
            return paramDefaultValue;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
