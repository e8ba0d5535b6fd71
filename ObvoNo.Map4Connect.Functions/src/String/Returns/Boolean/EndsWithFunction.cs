/*
 * Exposes a suffix test as a rule function. MakeSignature registers one signature that takes a
 * source and a candidate suffix as strings and returns a boolean. Execute converts both arguments
 * to strings and checks whether the source ends with the candidate. Name, Category and OwnerName
 * return fixed literals.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.Boolean
{
    /// <summary>
    /// Function of EndsWith that exists parameters informations
    /// Create the EndsWith Function return a boolean
    /// The function have the name EndsWith and have category of "String Manipulations"
    /// </summary>
    public class EndsWithFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "EndsWith";
            }
        }

        public override string Category
        {
            get
            {
                return "String Manipulations";
            }
        }

        public override string OwnerName
        {
            get
            {
                return "ObvoNo - Map4Connect";
            }
        }
        #endregion

        public override void MakeSignature()
        {
            // The BOOLEAN return type matches the bool returned by Execute.
            SignatureFunction f = new SignatureFunction
            {
                Description = "Tests the last part of strings",
                ReturnDescription = "Return true or false, if the last part of string is a value sended",
                ReturnType = TypeEnum.BOOLEAN
            };

            // Declared in the order Execute reads them: SourceValue is pars[0] and ValueToVerify
            // is pars[1].
            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "SourceValue",
                Description = "Source value for verify",
                Type = TypeEnum.STRING
            });
            
            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "ValueToVerify",
                Description = "Value to verify if stay inside of source value",
                Type = TypeEnum.STRING
            });

            base.AddNewSignature(f);
        }

        //Execute the EndsWith in values
        public override object Execute(object[] pars)
        {
            // A null first argument becomes an empty string through Convert.ToString.
            string text = Convert.ToString(pars[0]);
            // Remains false when the call does not carry exactly two arguments.
            bool endsWith = false;

            if (pars.Length == 2)
            {
                string textToVerify = Convert.ToString(pars[1]);

                // The single-argument EndsWith overload compares using the current culture rather
                // than ordinally. For example, ("file.xml", ".xml") gives true, and an empty
                // suffix always gives true.
                endsWith = text.EndsWith(textToVerify);
            }

            return endsWith;
        }

        //End the execution of the function
        public override void Dispose()
        {
        }
    }
}
