/*
 * Provides the ListUpdate rule function, which overwrites the item at a position in a
 * rule-supplied list. MakeSignature registers one form ordered as list, new value, index, so the
 * value comes before the position, unlike ListGetItem and ListRemoveAt. Execute reads the
 * arguments in that same order and changes the caller's list in place.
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
    public class ListUpdateFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Updates a value in a list by a specified index (System.Collections.IList)",
                    ReturnDescription = "Returns the changed item object, case not changed, returns null",
                    ReturnType = TypeEnum.Object
                };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "List",
                    Description = "List for manipulate",
                    Type = TypeEnum.ObjectList
                });
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "ValueToUpdate",
                    Description = "Value that will be changed",
                    Type = TypeEnum.Object
                });
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "IndexPosition",
                    Description = "Index of position for replace value in List",
                    Type = TypeEnum.Int32
                });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// Returns the new value once it has replaced the old item, and the old item is discarded
        /// rather than returned. Null comes back when nothing changed: a count other than three, a
        /// first argument that is not a List&lt;object&gt;, a null value or index, or an index at
        /// or past Count. Example: [a, b, c] with value z and index 2 becomes [a, b, z] and returns
        /// z.
        /// </summary>
        public override object Execute(object[] pars)
        {
            object returnValue = null;
            if (pars.Length == 3)
            {
                var item1Collection = pars[0] as List<object>;
                if (item1Collection != null)
                {
                    if (pars[1] != null && pars[2] != null)
                    {
                        var itemValue = pars[1];
                        // The index is read from pars[2] and may be any value Convert.ToInt32
                        // accepts, including numeric strings.
                        var index = Convert.ToInt32(pars[2]);
                        // The list never grows here, because only positions already below Count
                        // are written.
                        if (item1Collection.Count > index)
                        {
                            item1Collection[index] = itemValue;
                            returnValue = itemValue;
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
            get { return "ListUpdate"; }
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
