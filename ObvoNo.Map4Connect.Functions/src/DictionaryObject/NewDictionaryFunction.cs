/*
 * Creates an empty Dictionary<object, object> for rule code to fill and query. That exact type is
 * what the other dictionary functions here cast their first argument to, so dictionaries built
 * here work with each of them.
 */
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DictionaryObject
{
    public class NewDictionaryFunction : FunctionMember
    {
        public override string Name
        {
            get { return "NewDictionary"; }
        }

        public override string Category
        {
            get { return "Dictionary Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {
            // No parameters are declared, so the function is called with an empty argument list.
            SignatureFunction sigNewDictionary
                = new SignatureFunction
                      {
                          Description = "Creates and returns a dictionary object " +
                                        "(System.Collections.Generics.Dictionary<object, object>)",
                          ReturnDescription = "Returns the Dictionary object created " +
                                              "(System.Collections.Generics.Dictionary<object, object>)",
                          ReturnType = TypeEnum.Dictionary
                      };
            AddNewSignature(sigNewDictionary);
        }

        public override object Execute(object[] pars)
        {
            // Any arguments passed are ignored, and each call returns a new, unshared instance.
            return new Dictionary<object, object>();
        }

        public override void Dispose()
        {
        }
    }
}
