/*
 * Provides the ListClear rule function, which empties a list supplied by the rule engine and
 * reports how many items it held. MakeSignature registers one form with a single parameter.
 * Execute mutates the caller's list in place.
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
    public class ListClearFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Clears all items of the list (System.Collections.IList)",
                    ReturnDescription = "Returns the number of items removed",
                    ReturnType = TypeEnum.Int32
                };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
                {
                    Name = "List",
                    Description = "List for manipulate",
                    Type = TypeEnum.ObjectList
                });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// A null first argument, or one that is not a List&lt;object&gt;, fails the cast and
        /// leaves the result at 0 without throwing.
        /// </summary>
        public override object Execute(object[] pars)
        {
            int returnCount = 0;
            if (pars.Length == 1)
            {
                var item1Collection = pars[0] as List<object>;
                if (item1Collection != null)
                {
                    // Count must be read before Clear, because afterwards it is always zero.
                    // Example: a list of three items returns 3 and ends empty. An already empty
                    // list and unusable input both return 0, so the number alone does not tell
                    // those cases apart.
                    returnCount = item1Collection.Count;
                    item1Collection.Clear();
                }
            }

            return returnCount;
        }

        #endregion

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "ListClear"; }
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
