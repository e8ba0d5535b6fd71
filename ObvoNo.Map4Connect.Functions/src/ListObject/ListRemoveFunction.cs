/*
 * Provides the ListRemove rule function, which deletes a value, located by equality rather than by
 * position, from a rule-supplied list in place. MakeSignature registers one (list, value) form.
 * Execute returns whether a removal happened.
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
    public class ListRemoveFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
                {
                    Description = "Removes the first occurrence of specified value in the list (System.Collections.IList)",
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
                    Name = "Value",
                    Description = "Value to remove in List",
                    Type = TypeEnum.Object
                });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// Null arguments, a count other than two, or a first argument that is not a
        /// List&lt;object&gt; return false without touching anything.
        /// </summary>
        public override object Execute(object[] pars)
        {
            if (pars.Length == 2 && pars[0] != null && pars[1] != null)
            {
                var list = pars[0] as List<object>;
                if (list != null)
                {
                    var removeValue = pars[1];

                    // The result of List<object>.Remove is passed straight through: true when a
                    // match was found and removed, false when none matched. Only the first equal
                    // item goes, so [x, y, x] with value x becomes [y, x]. Matching uses Equals,
                    // so the string "1" does not remove the integer 1.
                    return list.Remove(removeValue);
                }
            }

            return false;
        }

        #endregion

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "ListRemove"; }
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
