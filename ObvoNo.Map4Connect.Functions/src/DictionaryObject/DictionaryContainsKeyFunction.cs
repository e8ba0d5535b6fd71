/*
 * Answers whether a dictionary holds a given key, returning a boolean and not throwing for bad
 * arguments. The dictionary is only read; Execute returns false for every case it cannot check.
 */
using System;
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DictionaryObject
{
    public class DictionaryContainsKeyFunction : FunctionMember
    {
        public override string Name
        {
            get { return "DictionaryContainsKey"; }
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
            SignatureFunction sigDictionaryContainsKey
                = new SignatureFunction
                      {
                          Description = "Verify if the System.Collections.IDictionary object " +
                                        "contains an element with the specified key",
                          ReturnDescription = "Returns true if the System.Collections.IDictionary " +
                                              "contains an element with the specified key, " +
                                              "case no, returns false",
                          ReturnType = TypeEnum.Boolean
                      };
            sigDictionaryContainsKey.AddParameter(new RuleParameterFunctionVO
                                                      {
                                                          Name = "Dictionary",
                                                          Description = "Dictionary for find a item",
                                                          Type = TypeEnum.Dictionary
                                                      });
            sigDictionaryContainsKey.AddParameter(new RuleParameterFunctionVO
                                                      {
                                                          Name = "Key",
                                                          Description = "Key to find in Dictionary",
                                                          Type = TypeEnum.Object
                                                      });
            AddNewSignature(sigDictionaryContainsKey);
        }

        public override object Execute(object[] pars)
        {
            // Exactly two non-null arguments are required; any other count, or a null dictionary
            // or key, gives false directly.
            if (pars.Length == 2 && pars[0] != null && pars[1] != null)
            {
                // Only Dictionary<object, object>, as built by NewDictionary, is recognised; other
                // dictionary types fall through to false even when they contain the key.
                var dictionary = pars[0] as Dictionary<object, object>;
                if (dictionary != null)
                {
                    object key = pars[1];
                    // Lookup uses the boxed object's Equals and GetHashCode, so an int 1 key is
                    // not found by a long 1 or by the string "1".
                    return dictionary.ContainsKey(key);
                }
            }

            return false;
        }

        public override void Dispose()
        {
        }
    }
}
