/*
 * Converts a rule argument to a 32-bit integer, with an optional fallback value. Two signatures
 * are registered, Value alone and Value plus DefaultValue, and Execute tells them apart by
 * argument count. Execute parses the value, then the default text. When both fail it returns the
 * default text unchanged, so callers may receive an int or a string.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Numeric
{
    public class ConvertToInt32Function : FunctionMember
    {
        #region Propriedades
        public override string Name
        {
            get { return "ConvertToInt32"; }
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
            // One-argument form; the fallback then stays an empty string, which never parses.
            var signNewNoDefaultValue = new SignatureFunction
            {
                Description = "Convert the string value in Integer (Int32)",
                ReturnDescription = "Returns the Integer (Int32) Value",
                ReturnType = TypeEnum.Int32
            };
            signNewNoDefaultValue.AddParameter(new RuleParameterFunctionVO { Name = "Value", Description = "Value to Convert", Type = TypeEnum.StringToConvert });
            AddNewSignature(signNewNoDefaultValue);

            var signNewWithDefaultValue = new SignatureFunction
            {
                Description = "Convert the string value in Integer (Int32)",
                ReturnDescription = "Returns the Integer (Int32) Value",
                ReturnType = TypeEnum.Int32
            };
            signNewWithDefaultValue.AddParameter(new RuleParameterFunctionVO { Name = "Value", Description = "Value to Convert", Type = TypeEnum.StringToConvert });
            signNewWithDefaultValue.AddParameter(new RuleParameterFunctionVO { Name = "DefaultValue", Description = "Value to Return case value not will converted", Type = TypeEnum.StringToConvert });
            AddNewSignature(signNewWithDefaultValue);
        }
        #endregion

        #region Publicos
        /// <summary>
        /// Example: ("2147483648", "-1") overflows Int32 on the first parse and returns -1 from the
        /// default. ("12", "x") returns 12 without looking at the default.
        /// </summary>
        public override object Execute(object[] pars)
        {
            // A null argument becomes an empty string here instead of raising an error.
            var paramValue = Convert.ToString(pars[0]);
            
            var paramDefaultValue = string.Empty;

            // The default is read only when the count is exactly 2; with any other count it stays
            // empty.
            if (pars.Length == 2)
                paramDefaultValue = Convert.ToString(pars[1]);

            int newValue;

            // Parsing uses the current culture and the integer style, so " 42 " and "+42" succeed
            // while "1,000" and "4.2" do not.
            if (int.TryParse(paramValue, out newValue))
                return newValue;

            if (int.TryParse(paramDefaultValue, out newValue))
                return newValue;

            // Both parses failed. The caller gets the raw default string, which is empty when no
            // default was passed.
            return paramDefaultValue;
        }

        public override void Dispose()
        { }
        #endregion
        #endregion
    }
}
