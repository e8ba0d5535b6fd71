/*
 * Exposes substring replacement as a rule function. MakeSignature registers one signature taking
 * the text, the value to find and its replacement. When exactly three arguments arrive, Execute
 * replaces every occurrence; otherwise it returns the text as converted. Name, Category and
 * OwnerName return fixed literals.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    /// <summary>
    /// Function of Replace that Changing All Occurrences of One Substring into Another Substring
    /// The function have the name Replace and have category of "String Manipulations"
    /// </summary>
    public class ReplaceFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "Replace";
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
            // The STRING return type matches the string Execute gives back.
            SignatureFunction f = new SignatureFunction
            {
                Description = "Changes all occurrences of one substring into another substring",
                ReturnDescription = "Return the string changed",
                ReturnType = TypeEnum.STRING
            };

            // Declared in the order Execute reads them: Value from pars[0], OldValue from pars[1]
            // and NewValue from pars[2].
            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Value",
                Description = "Value for replace information",
                Type = TypeEnum.STRING
            });
            
            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "OldValue",
                Description = "Old value for substitute",
                Type = TypeEnum.STRING
            });
            
            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "NewValue",
                Description = "New Value for replace",
                Type = TypeEnum.STRING
            });

            base.AddNewSignature(f);
        }

        //Execute the Replace in values
        public override object Execute(object[] pars)
        {
            // Converted first, so a call with the wrong argument count still returns the text,
            // with null turned into an empty string.
            string content = Convert.ToString(pars[0]);

            // Only the full three-argument form performs a replacement.
            if (pars.Length == 3)
            {
                string valueToSubstitute = Convert.ToString(pars[1]);
                // A null NewValue becomes an empty string, so occurrences of OldValue are deleted.
                string newValue = Convert.ToString(pars[2]);

                // String.Replace(string, string) matches ordinally and replaces every occurrence.
                // For example, ("a-b-c", "-", "/") gives "a/b/c".
                content = content.Replace(valueToSubstitute, newValue);
            }
            
            return content;
        }

        //End the execution of the function
        public override void Dispose()
        {
        }
    }
}
