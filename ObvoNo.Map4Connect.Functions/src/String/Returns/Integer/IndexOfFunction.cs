/*
 * Exposes a forward ordinal search as a rule function that returns the zero-based position of the
 * first match, or -1. MakeSignature registers one signature whose third integer parameter is
 * optional. Execute reads the source and the search text, takes an optional start position,
 * rejects a start past the end, and lets String.IndexOf do the search. Conversion and search
 * failures are absorbed, leaving the default start or a -1 result.
 */
using System;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.Integer
{
    /// <summary>
    /// Function of IndexOf that exists parameters informations
    /// Create the IndexOf Function return a Index
    /// The function have the name IndexOf and have category of "String Manipulations"
    /// </summary>
    public class IndexOfFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "IndexOf";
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
            // The INTEGER return type corresponds to the int index Execute returns, where -1 means
            // not found.
            SignatureFunction f = new SignatureFunction
            {
                Description = "Searches strings values and returns index of the first occurrence of a letter in a string",
                ReturnDescription = "Returns the Index of first position Element",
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
            
            // InitialIndex is the optional third value, and Execute reads it only when exactly
            // three arguments arrive.
            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "InitialIndex",
                Description = "OPTIONAL - The search starts at a specified character position. Default = 0",
                Type = TypeEnum.INTEGER
            });

            base.AddNewSignature(f);
        }

        //Execute the IndexOf in values
        public override object Execute(object[] pars)
        {
            // Default result kept when IndexOf throws, so a failed search reports -1.
            int index = -1;

            string text = Convert.ToString(pars[0]);
            string textToVerify = Convert.ToString(pars[1]);

            // The search starts at the beginning unless a usable third argument is supplied.
            int startPosition = 0;

            if (pars.Length == 3)
            {
                try
                {
                    // A value that cannot be converted to int leaves the start at 0 rather than
                    // failing the call.
                    startPosition = Convert.ToInt32(pars[2]);
                }
                catch (Exception) { }
            }

            // A start beyond the string's end cannot match, so -1 is returned before IndexOf is
            // reached. A start equal to the length is still passed on.
            if (startPosition > text.Length)
            {
                return -1;
            }

            try
            {
                // Ordinal comparison matches exact characters. For example, ("abcabc", "c", 3)
                // starts at position 3 and returns 5. A negative start makes IndexOf throw, and
                // the catch leaves the result at -1.
                index = text.IndexOf(textToVerify, startPosition, StringComparison.Ordinal);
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
