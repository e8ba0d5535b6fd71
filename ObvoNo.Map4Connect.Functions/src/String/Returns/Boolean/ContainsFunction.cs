/*
 * Exposes a case-sensitive substring test as a rule function. MakeSignature registers one
 * signature with two string parameters and a boolean result. Execute converts its arguments to
 * strings and reports whether the second occurs in the first. Name, Category and OwnerName return
 * fixed literals that describe the function.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.Boolean
{
    /// <summary>
    /// Function of Contains that exists parameters informations
    /// Create the Contains Function return a boolean
    /// The function have the name Contains and have category of "String Manipulations"
    /// </summary>
    public class ContainsFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "Contains";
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
            // The boolean return type matches the bool that Execute hands back boxed as object.
            SignatureFunction f = new SignatureFunction
            {
                Description = "Searches strings and checks if one substring is contained in another",
                ReturnDescription = "Returns true or false, if string contains value",
                ReturnType = TypeEnum.BOOLEAN
            };

            // Parameters are declared in the order Execute reads them: SourceValue from pars[0],
            // then ValueToVerify from pars[1].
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

            // Only one signature is registered, so the function has a single two-argument form.
            base.AddNewSignature(f);
        }

        //Execute the Contains in values
        public override object Execute(object[] pars)
        {
            // Starts false, so any argument count other than two yields false instead of a search.
            bool contains = false;

            // Convert.ToString turns a null argument into an empty string, so a null source is
            // searched as "".
            string sourceToVerify = Convert.ToString(pars[0]);
            
            if (pars.Length == 2)
            {
                string valueToVerify = Convert.ToString(pars[1]);
                
                // String.Contains compares ordinally and is case-sensitive, and an empty
                // ValueToVerify always matches. For example, ("abc", "") gives true and ("abc",
                // "B") gives false.
                contains = sourceToVerify.Contains(valueToVerify);
            }

            return contains;
        }

        //End the execution of the function
        public override void Dispose()
        {
        }
    }
}
