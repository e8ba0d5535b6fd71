/*
 * Exposes a backward ordinal search as a rule function that returns the zero-based position of the
 * last match, or -1. MakeSignature registers two signatures: one with the source and search text,
 * and one that adds a start position. Execute picks the form from the argument count. The search
 * runs from the start position toward the beginning, and when no position is given it starts from
 * the string's length. Conversion and search failures are absorbed rather than thrown.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.Integer
{
    /// <summary>
    /// Function of LastIndexOf that exists parameters informations
    /// Create the LastIndexOf Function return a Index
    /// The function have the name LastIndexOf and have category of "String Manipulations"
    /// </summary>
    public class LastIndexOfFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "LastIndexOf";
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
            // The first signature is the two-argument form, which searches the whole string.
            SignatureFunction f = new SignatureFunction
            {
                Description = "Searches strings values and returns index of the last occurrence of a letter in a string",
                ReturnDescription = "Returns the Index of last position Element",
                ReturnType = TypeEnum.INTEGER
            };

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

            // Registered separately so the two-argument and three-argument forms each have their
            // own signature.
            base.AddNewSignature(f);
            
            // The second signature repeats the first two parameters and adds InitialIndex, giving
            // the three-argument form.
            SignatureFunction f1 = new SignatureFunction
            {
                Description = "Searches strings values and returns index of the last occurrence of a letter in a string",
                ReturnDescription = "Returns the Index of last position Element",
                ReturnType = TypeEnum.INTEGER
            };

            f1.AddParameter(new RuleParameterFunctionVO
            {
                Name = "SourceValue",
                Description = "Source value for verify",
                Type = TypeEnum.STRING
            });
            
            f1.AddParameter(new RuleParameterFunctionVO
            {
                Name = "ValueToVerify",
                Description = "Value to verify if stay inside of source value",
                Type = TypeEnum.STRING
            });
            
            f1.AddParameter(new RuleParameterFunctionVO
            {
                Name = "InitialIndex",
                Description = "The search starts at a specified character position",
                Type = TypeEnum.INTEGER
            });

            base.AddNewSignature(f1);
        }

        //Execute the LastIndexOf in values
        public override object Execute(object[] pars)
        {
            // Kept as the answer when LastIndexOf throws.
            int index = -1;

            string text = Convert.ToString(pars[0]);
            string textToVerify = Convert.ToString(pars[1]);

            // Defaulting to the length makes the backward search cover the whole string when no
            // start is given.
            int startPosition = text.Length;

            if (pars.Length == 3)
            {
                try
                {
                    // An unconvertible value leaves the start at the string length.
                    startPosition = Convert.ToInt32(pars[2]);
                }
                catch (Exception) { }
            }

            // A start past the end cannot be searched, so -1 is returned straight away.
            if (startPosition > text.Length)
            {
                return -1;
            }

            try
            {
                // Searches backward from startPosition, so a match must lie at or before it. For
                // example, "abcabc" with "c" gives 5 by default and 2 with InitialIndex 3. A
                // negative start throws inside LastIndexOf, and the result stays -1.
                index = text.LastIndexOf(textToVerify, startPosition, StringComparison.Ordinal);
            }
            catch (Exception) { }

            return index;
        }

        //End the execution of the function
        public override void Dispose()
        {
        }    
    }
}
