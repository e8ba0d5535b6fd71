/*
 * Creates an empty List<object> for rule code to fill. GetLengthFunction counts such a list
 * through ICollection.
 */
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.ListObject
{
    public class NewListFunction : FunctionMember
    {
        public override string Name
        {
            get { return "NewList"; }
        }

        public override string Category
        {
            get { return "List Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {
            // No parameters are declared, so it is called with no arguments.
            SignatureFunction sigNewList
                = new SignatureFunction
                      {
                          Description = "Creates and returns an object list " +
                                        "(System.Collections.Generic.List<object>)",
                          ReturnDescription = "Returns the List object created (System.Collections.Generic.List<object>)",
                          ReturnType = TypeEnum.List
                      };
            AddNewSignature(sigNewList);
        }

        public override object Execute(object[] pars)
        {
            // Arguments are ignored; each call returns a new list, so two calls never share state.
            return new List<object>();
        }

        public override void Dispose()
        {
        }
    }
}
