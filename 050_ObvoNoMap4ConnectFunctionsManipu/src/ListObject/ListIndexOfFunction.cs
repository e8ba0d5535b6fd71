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

            // The declared parameter order differs from the order Execute reads, so rules that
            // follow the signature names pass the index where the value is expected.
            var signatureFunction = new SignatureFunction
                {
                    Description = "Returns the index of a specified value in the list (System.Collections.IList)",
                    ReturnDescription = "Returns the findend item in the list, case not find, returns null",
                    ReturnType = TypeEnum.Object
                };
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
        /// Despite the name, this replaces the item at the index with the given value and returns
        /// that value, or null if nothing changed. Argument order is list, value, index.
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
                        // The third argument is the index, even though the signature names the
                        // second parameter IndexPosition and the third Value.
                        var index = Convert.ToInt32(pars[2]);
                        // Only the upper bound is checked. A negative index throws from the
                        // indexer.
                        if (item1Collection.Count > index)
                        {
                            // The list is changed in place and its length stays the same.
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

        public override void Dispose()
        {

        }

        #endregion

        #endregion
    }
}
