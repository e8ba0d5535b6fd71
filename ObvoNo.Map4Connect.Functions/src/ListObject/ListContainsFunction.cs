/*
 * Provides the ListContains rule function, a read-only membership test on a list supplied by the
 * rule engine. MakeSignature registers one (list, value) form. Execute answers with a boolean and
 * leaves the list as it was.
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
    public class ListContainsFunction : FunctionMember
    {
        #region Base Members

        #region Implementation of FunctionMember

        #region Overrides of FunctionMember

        public override void MakeSignature()
        {
            #region Assinatura 1

            var signatureFunction = new SignatureFunction
            {
                Description = "Check if the list contains a specified value (System.Collections.IList)",
                ReturnDescription = "Returns true case list contains value, case no, returns false",
                ReturnType = TypeEnum.Boolean
            };
            signatureFunction.AddParameter(new RuleParameterFunctionVO
            {
                Name = "List",
                Description = "List for find a item",
                Type = TypeEnum.StringList
            });
            signatureFunction.AddParameter(new RuleParameterFunctionVO
            {
                Name = "ValueToVerify",
                Description = "Value to verify in List",
                Type = TypeEnum.Object
            });

            AddNewSignature(signatureFunction);

            #endregion
        }

        /// <summary>
        /// Returns false, rather than raising an error, in these cases: a null list or value, a
        /// count other than two, or a first argument that is not a List&lt;object&gt;.
        /// </summary>
        public override object Execute(object[] pars)
        {
            if (pars.Length == 2 && pars[0] != null && pars[1] != null)
            {
                var list = pars[0] as List<object>;
                if (list != null)
                {
                    var verifyValue = pars[1];

                    // List<object>.Contains compares items with Equals, so the type matters as
                    // well as the content. A boxed integer 5 finds a boxed 5, but the string "5"
                    // does not match the integer 5.
                    return list.Contains(verifyValue);
                }
            }

            return false;
        }

        #endregion

        #endregion

        #region Overrides of Member

        public override string Name
        {
            get { return "ListContains"; }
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
