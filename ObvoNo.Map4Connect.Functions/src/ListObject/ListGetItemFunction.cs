/*
 * Provides the ListGetItem rule function, which reads the item at a position in a rule-supplied
 * list and can fall back to a default. MakeSignature registers two forms, (list, index) and (list,
 * index, default). Both reach the same Execute, which tells them apart only by the argument count.
 * The list is only read, never changed.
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
    public class ListGetItemFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Returns the value of a specified index in the list (System.Collections.IList)",
                    ReturnDescription = "Returns the value of the specified index, case index not exists, returns null",
                    ReturnType = TypeEnum.Object
                };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "List",
                    Description = "List for get value",
                    Type = TypeEnum.ObjectList
                });
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "IndexPosition",
                    Description = "Index of position for return value in List",
                    Type = TypeEnum.Int32
                });

            AddNewSignature(signatureFunction);

            #endregion

            #region Assinatura 2

            // The second form repeats the first and adds a third parameter. Execute reads that
            // parameter at pars[2] as the fallback.
            var signatureFunction2 = new SignatureFunction
            {
                Description = "Returns the value of a specified index in the list (System.Collections.IList)",
                ReturnDescription = "Returns the value of the specified index, case index not exists, returns null",
                ReturnType = TypeEnum.Object
            };
            signatureFunction2.AddParameter(new RuleParameterFunctionVO
            {
                Name = "List",
                Description = "List for get value",
                Type = TypeEnum.ObjectList
            });
            signatureFunction2.AddParameter(new RuleParameterFunctionVO
            {
                Name = "IndexPosition",
                Description = "Index of position for return value in List",
                Type = TypeEnum.Int32
            });
            signatureFunction2.AddParameter(new RuleParameterFunctionVO
            {
                Name = "DefaultValue",
                Description = "Value to Return case not find value",
                Type = TypeEnum.Object
            });

            AddNewSignature(signatureFunction2);

            #endregion
        }

        /// <summary>
        /// Returns the item at the index when the list is a List&lt;object&gt; and the index is
        /// below Count. Otherwise it returns the third argument when present and non-null, and null
        /// in every other case. Example: list [a, b] with index 1 gives b; index 5 with default x
        /// gives x; index 5 with no default gives null.
        /// </summary>
        public override object Execute(object[] pars)
        {
            object returnValue = null;
            if (pars.Length >= 2)
            {
                var item1Collection = pars[0] as List<object>;
                if (item1Collection != null)
                {
                    // A null index skips both the lookup and the default, so the result stays null
                    // even when a default was supplied.
                    if (pars[1] != null)
                    {
                        // Convert.ToInt32 accepts numbers and numeric strings, so an index given
                        // as "1" or as 1.0 both read position 1. Text that is not a number raises
                        // FormatException, which propagates out of Execute.
                        var index = Convert.ToInt32(pars[1]);
                        if (item1Collection.Count > index)
                        {
                            returnValue = item1Collection[index];
                        }
                        else if (pars.Length == 3 && pars[2] != null)
                            returnValue = pars[2];
                    }
                }
                else
                {
                    // A first argument that is not a list still falls back to the default, and on
                    // this path the index is not examined at all.
                    if (pars.Length >= 3 && pars[2] != null)
                        returnValue = pars[2];
                }
            }

            return returnValue;
        }

        #endregion

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "ListGetItem"; }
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
