/*
 * Provides the ListRemoveAt rule function, which deletes the item at a given position from a
 * rule-supplied list in place. MakeSignature registers one (list, index) form. Execute reports
 * through a boolean whether anything was removed, and the removed value itself is not handed back.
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
    public class ListRemoveAtFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Removes and returns the value of a specified index from the list",
                    ReturnDescription = "Returns true if removed value, case no, returns false",
                    ReturnType = TypeEnum.Boolean
                };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "List",
                    Description = "List for search key for remove",
                    Type = TypeEnum.ObjectList
                });
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "IndexPosition",
                    Description = "Index of position to remove in List",
                    Type = TypeEnum.Int32
                });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// Returns true only after RemoveAt has run. Null arguments, a count other than two, a
        /// first argument that is not a List&lt;object&gt;, or an index at or past Count all give
        /// false.
        /// </summary>
        public override object Execute(object[] pars)
        {
            if (pars.Length == 2 && pars[0] != null && pars[1] != null)
            {
                var list = pars[0] as List<object>;
                if (list != null)
                {
                    // The index may arrive as a number or a numeric string such as "2", since
                    // Convert.ToInt32 handles both.
                    var index = Convert.ToInt32(pars[1]);

                    if (list.Count > index)
                    {
                        // Later items shift down by one. With [a, b, c] and index 1 the list
                        // becomes [a, c], and c, formerly at index 2, now sits at index 1.
                        list.RemoveAt(index);
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "ListRemoveAt"; }
        }

        public override string Category
        {
            get { return "List Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void Dispose()
        {

        }

        #endregion

        #endregion
    }
}
