using System;
using System.Collections.Generic;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    /// <summary>
    /// Function of RemoveZerosLeft that exists parameters informations
    /// Create the RemoveZerosLeft Function for remove the zeros on the left of a string
    /// The function have the name RemoveZerosLeft and have category of "String Manipulations"
    /// </summary>
    public class RemoveZerosLeftFunction : FunctionMember
    {
        #region Properties
        public override string Name
        {
            get
            {
                return "RemoveZerosLeft";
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

        /// <summary>
        /// Declares the single parameter Value.
        /// </summary>
        public override void MakeSignature()
        {
            SignatureFunction f = new SignatureFunction
            {
                Description = "Remove zeros on left string",
                ReturnDescription = "Returns the string changed",
                ReturnType = TypeEnum.STRING
            };

            f.AddParameter(new RuleParameterFunctionVO
            {
                Name = "Value",
                Description = "Value for remove zeros in left",
                Type = TypeEnum.STRING
            });       

            base.AddNewSignature(f);
        }

        //Execute the RemoveZerosLeft in values
        public override object Execute(object[] pars)        
        {
            // A null value becomes an empty string, so the helper always gets a non-null string.
            string content = Convert.ToString(pars[0]);            
            return RemoveZerosLeft(content);
        }       

        /// <summary>
        /// Method for remove all zeros on left
        /// </summary>
        /// <param name="contentMessage">Message to remove zeros if occurs</param>
        /// <returns>String without zeros on left</returns>
        private string RemoveZerosLeft(string contentMessage)
        {
            // Counts the leading '0' characters; the loop stops at the first character that is not
            // '0'.
            int lastPosition = 0;

            foreach (char character in contentMessage.ToCharArray())
            {
                if (character != '0')
                {
                    break;
                }
                else
                {
                    lastPosition++;
                }
            }

            // "000120" gives "120", and an all-zero value such as "000" gives an empty string, not
            // "0". Only the character '0' is removed, so leading spaces or signs stop the scan.
            return contentMessage.Remove(0, lastPosition);
        }

        //End the execution of the function
        public override void Dispose()
        {
        }
    }
}
