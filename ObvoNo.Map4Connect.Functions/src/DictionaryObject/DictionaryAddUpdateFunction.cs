/*
 * Adds a key and value to a dictionary, or overwrites the value if the key is already present, and
 * returns the value now stored under that key. The dictionary is changed in place, so the caller's
 * object, such as one made by NewDictionary, sees the change. Only a Dictionary<object, object> is
 * accepted; any other argument leaves things untouched and yields null.
 */
using System;
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DictionaryObject
{
    public class DictionaryAddUpdateFunction : FunctionMember
    {
        public override string Name
        {
            get { return "DictionaryAddUpdate"; }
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
            // Three parameters are declared; Execute requires exactly three arguments in the order
            // dictionary, key, value.
            SignatureFunction sigDictionaryAddUpdate
                = new SignatureFunction
                      {
                          Description = "Adds or updates a value in a dictionary (System.Collections.IDictionary)",
                          ReturnDescription = "Returns the last changed element value, case no, returns null",
                          ReturnType = TypeEnum.Object
                      };
            sigDictionaryAddUpdate.AddParameter(new RuleParameterFunctionVO
                                                    {
                                                        Name = "Dictionary",
                                                        Description = "Dictionary for manipulate",
                                                        Type = TypeEnum.Dictionary
                                                    });
            sigDictionaryAddUpdate.AddParameter(new RuleParameterFunctionVO
                                                    {
                                                        Name = "Key",
                                                        Description = "Key to add in Dictionary",
                                                        Type = TypeEnum.Object
                                                    });
            sigDictionaryAddUpdate.AddParameter(new RuleParameterFunctionVO
                                                    {
                                                        Name = "Value",
                                                        Description = "Value to add in Dictionary",
                                                        Type = TypeEnum.Object
                                                    });
            AddNewSignature(sigDictionaryAddUpdate);
        }

        public override object Execute(object[] pars)
        {
            object returnValue = null;

            // Any other argument count skips all work and returns null.
            if (pars.Length == 3)
            {
                // The as-cast yields null for any other type, including a Dictionary with
                // different type arguments, so those are ignored.
                var dictionary = pars[0] as Dictionary<object,object>;
                if (dictionary != null)
                {
                    object key = pars[1];
                    object value = pars[2];

                    // A null key or value is refused: the dictionary is left as it was and null is
                    // returned.
                    if (key != null && value != null)
                    {
                        // Keys match by Equals and GetHashCode of the boxed object, so the string
                        // "1" and the integer 1 are different keys.
                        if (dictionary.ContainsKey(key))
                        {
                            dictionary[key] = value;   
                        }
                        else
                        {
                            dictionary.Add(key, value);   
                        }

                        // Read back from the dictionary, this is the value just written; adding
                        // ("a", 5) to an empty dictionary returns 5 and leaves Count at 1.
                        returnValue = dictionary[key];
                    }
                }
            }

            return returnValue;
        }

        public override void Dispose()
        {
        }
    }
}
