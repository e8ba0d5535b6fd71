/*
 * Exposes removal of a character range as a rule function that returns the shortened string.
 * MakeSignature registers one signature with the text, a start index and an optional length.
 * Execute converts what it can, then removes either a counted range or everything from the start
 * index on. It falls back to the unchanged text when an index is missing, negative, unconvertible
 * or out of range. Once the first argument is read, no exception leaves Execute.
 */
using System;
using System.Collections.Generic;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    /// <summary>
    /// Function of Remove that exists parameters informations
    /// Create the Remove Function for remove range of caracters of a string
    /// The function have the name Remove and have category of "String Manipulations"
    /// </summary>
    public class RemoveFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "Remove";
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
            // The STRING return type holds because Execute always returns a string: the input
            // itself when nothing is removed.
            SignatureFunction f = new SignatureFunction
            {
                Description = "Eliminates a range of characters of a one string",
                ReturnDescription = "Returns the new string without range of caracters specified",
                ReturnType = TypeEnum.STRING
            };

            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Value",
                Description = "Value for manipulate",
                Type = TypeEnum.STRING
            });

            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "StartIndexToRemove",
                Description = "Start index for remove value",
                Type = TypeEnum.INTEGER
            });

            // Length is optional, and when it is absent Execute removes from the start index to
            // the end.
            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Length",
                Description = "OPTIONAL - Length of characters to remove",
                Type = TypeEnum.INTEGER
            });

            base.AddNewSignature(f);
        }

        //Execute the Remove Function in values
        public override object Execute(object[] pars)
        {
            string valueOut = Convert.ToString(pars[0]);
            // The result defaults to the input, so every rejected or failed removal returns the
            // original text.
            string ret = valueOut;

            if (pars.Length >= 2)
            {
                // -1 marks a value as absent, so negative arguments behave as if they were not
                // supplied.
                int startIndexToRemove = -1;
                int characterCount = -1;

                try
                {
                    // If the start index cannot be converted, the catch skips the length as well
                    // and the text is returned unchanged.
                    startIndexToRemove = Convert.ToInt32(pars[1]);
                    
                    if (pars.Length >= 3)
                    {
                        // If only the length fails conversion, characterCount stays -1 and the
                        // removal runs to the end of the string.
                        characterCount = Convert.ToInt32(pars[2]);
                    }
                }
                catch (Exception) { }

                if (startIndexToRemove > -1)
                {
                    // String.Remove throws when the range runs past the end, for example ("abc",
                    // 2, 5); the catch keeps ret as the original text.
                    try
                    {
                        // Chooses between a counted range and removing through the end. For
                        // example, ("abcdef", 2, 3) gives "abf" and ("abcdef", 2) gives "ab".
                        if (characterCount > -1)
                        {
                            ret = valueOut.Remove(startIndexToRemove, characterCount);
                        }
                        else
                        {
                            ret = valueOut.Remove(startIndexToRemove);
                        }
                    }
                    catch (Exception) { }
                }               
            }

            return ret;
        } 

        //End the execution of the function
        public override void Dispose()
        {
        }
    }
}
