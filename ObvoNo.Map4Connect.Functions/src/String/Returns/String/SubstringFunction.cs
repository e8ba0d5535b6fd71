/*
 * Exposes substring extraction as a rule function. MakeSignature registers one signature with the
 * text, a start index and an optional length. Execute returns null for too few arguments or a null
 * text, parses the start and length with TryParse, and extracts either a counted range or the rest
 * of the string. Requests that run past the end of the text give an empty string instead of an
 * exception.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    /// <summary>
    /// Function of Substring that exists parameters informations
    /// Create the Substring Function for Extracting a substring from a string. 
    /// The function have the name Substring and have category of "String Manipulations"
    /// </summary>
    public class SubstringFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "Substring";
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
            SignatureFunction f = new SignatureFunction
            {
                Description = "Execute the Substring Function",
                ReturnDescription = "Returns the String Message",
                ReturnType = TypeEnum.STRING
            };

            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Value",
                Description = "Value for extract information",
                Type = TypeEnum.STRING
            });
            
            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "InitialIndex",
                Description = "The extract starts at a specified character position",
                Type = TypeEnum.INTEGER
            });
            
            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Length",
                Description = "OPTIONAL - Length of characters to extract",
                Type = TypeEnum.INTEGER
            });

            base.AddNewSignature(f);
        }

        //Execute the Substring in values
        public override object Execute(object[] pars)
        {
            // Returns null, not an empty string, when the text or the start index is missing.
            if (pars.Length < 2 || pars[0] == null)
                return null;
            
            string valueToSubstring = Convert.ToString(pars[0]);

            int initialIndex;
            // A start that does not parse leaves initialIndex at 0. The else branch then returns
            // the whole string, even if a length was supplied.
            bool convertedInitialIndex = Int32.TryParse(Convert.ToString(pars[1]), out initialIndex);

            // The counted form is used only when a length argument exists and the start parsed.
            if (pars.Length >= 3 && convertedInitialIndex)
            {
                int legth;
                bool converted = Int32.TryParse(Convert.ToString(pars[2]), out legth);

                // An unparsable length is treated as absent, so ("abcdef", 2, "x") gives "cdef".
                if (!converted && valueToSubstring.Length >= initialIndex)
                    return valueToSubstring.Substring(initialIndex);

                // The range must fit inside the text. ("abcdef", 2, 3) gives "cde", while
                // ("abcdef", 2, 10) fails this check and falls through to the empty result.
                if (converted && valueToSubstring.Length >= initialIndex + legth)
                {
                    return valueToSubstring.Substring(initialIndex, legth);
                }                
            }
            else if (valueToSubstring.Length >= initialIndex)
            {
                // A start equal to the length is allowed and yields an empty string, for example
                // ("abcdef", 6).
                return valueToSubstring.Substring(initialIndex);
            }
            
            // Reached when the start or the range lies beyond the text.
            return string.Empty;
        } 

        //End the execution of the function
        public override void Dispose()
        {
        }
    }
}
