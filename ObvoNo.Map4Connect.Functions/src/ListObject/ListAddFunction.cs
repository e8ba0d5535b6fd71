/*
 * Provides the ListAdd rule function, which appends one value to a list handed in by the rule
 * engine. MakeSignature registers a single form, (list, value), through AddNewSignature. Execute
 * then changes the caller's list object in place, so whoever holds that list sees the new item.
 * Name, Category and OwnerName identify the function to the host, and Dispose has nothing to
 * release.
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
    public class ListAddFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        /// <summary>
        /// The order of parameters registered here must match the positions Execute reads: List at
        /// pars[0] and Value at pars[1].
        /// </summary>
        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Adds a value to the list (System.Collections.IList)",
                    ReturnDescription = "Returns the last added value, if not add, return null",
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
                    Name = "Value",
                    Description = "Value to add in List",
                    Type = TypeEnum.Object
                });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// Returns the appended value, or null when nothing was added. Nothing is added when the
        /// count is not two, when the first argument is not a List&lt;object&gt; (a typed
        /// List&lt;string&gt; or an array fails the cast), or when the value is null. Example: pars
        /// = { [1], 5 } leaves the list as [1, 5] and returns 5.
        /// </summary>
        public override object Execute(object[] pars)
        {
            object returnList = null;
            if (pars.Length == 2)
            {
                var item1Collection = pars[0] as List<object>;
                if (item1Collection != null)
                {
                    var item2Value = pars[1];
                    // Null values are never appended, and a non-null value is always returned once
                    // added, so a null result means exactly that the list was left unchanged.
                    if (item2Value != null)
                    {
                        item1Collection.Add(item2Value);
                        returnList = item2Value;
                    }
                }
            }

            return returnList;
        }

        #endregion

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "ListAdd"; }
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
