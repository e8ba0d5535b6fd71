/*
 * Registers a list search function named ListIndexOf. MakeSignature declares one signature with
 * three parameters, and Execute reads its arguments by position in that same order. Execute
 * returns a boxed int from List<object>.IndexOf, or null when any argument check fails.
 */
using System;
using System.Collections.Generic;

using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.ListObject
{
    /// <summary>
    /// Classe que serve para manipulações de lista
    /// </summary>
    public class ListIndexOfFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            // ReturnType is Object so it can cover both the int position and the null that Execute
            // can return.
            var signatureFunction = new SignatureFunction
                {
                    Description = "Returns the index of a specified value in the list (System.Collections.IList)",
                    ReturnDescription = "Returns the findend item in the list, case not find, returns null",
                    ReturnType = TypeEnum.Object
                };
            // Parameters are added in the order Execute reads them from pars: the list at 0, the
            // position at 1 and the value at 2.
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "List",
                    Description = "List for verify value",
                    Type = TypeEnum.ObjectList
                });
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "IndexPosition",
                    Description = "Index of position for validate value in List",
                    Type = TypeEnum.Int32
                });
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "Value",
                    Description = "Value to verify if exists",
                    Type = TypeEnum.Object
                });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// Returns the index of the value in the list, searching from IndexPosition, or -1 when
        /// it is not found; null when the arguments are missing. Argument order is list, index,
        /// value.
        /// </summary>
        public override object Execute(object[] pars)
        {
            object returnValue = null;
            if (pars.Length == 3)
            {
                // Only a List<object> passes this cast, so an array or a typed list such as
                // List<string> makes the call return null.
                var item1Collection = pars[0] as List<object>;
                if (item1Collection != null)
                {
                    if (pars[1] != null && pars[2] != null)
                    {
                        // Convert.ToInt32 accepts numeric types and numeric strings, so "2"
                        // becomes 2.
                        var index = Convert.ToInt32(pars[1]);
                        var itemValue = pars[2];
                        // A start position at or past the end returns null instead of -1: with
                        // three items, index 3 gives null.
                        if (item1Collection.Count > index)
                        {
                            // The search begins at index and compares with Equals. For [a, b, a],
                            // index 1 and value a, it skips position 0 and returns 2.
                            returnValue = item1Collection.IndexOf(itemValue, index);
                        }
                    }
                }
            }

            return returnValue;
        }

        #endregion

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "ListIndexOf"; }
        }

        public override string Category
        {
            get { return "List Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        /// <summary>
        /// The class holds no resources, so there is nothing to release.
        /// </summary>
        public override void Dispose()
        {

        }

        #endregion

        #endregion
    }
}
