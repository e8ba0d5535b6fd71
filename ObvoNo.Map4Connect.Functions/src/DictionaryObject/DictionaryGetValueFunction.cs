/*
 * Reads the value stored under a key, with an optional default when the key is missing.
 * MakeSignature publishes two signatures, a two-argument lookup and a three-argument lookup with a
 * default, and the single Execute serves both by checking how many arguments arrived. The
 * dictionary is never changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DictionaryObject
{
    public class DictionaryGetValueFunction : FunctionMember
    {
        public override string Name
        {
            get { return "DictionaryGetValue"; }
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
            // First signature: dictionary and key only; a missing key yields null.
            SignatureFunction sigDictionaryGetValue
                = new SignatureFunction
                      {
                          Description = "Returns the value of the dictionary of a specified key " +
                                        "(System.Collections.IDictionary)",
                          ReturnDescription = "If key exists, returns value, if not, returns null",
                          ReturnType = TypeEnum.Object
                      };
            sigDictionaryGetValue.AddParameter(new RuleParameterFunctionVO
                                                   {
                                                       Name = "Dictionary",
                                                       Description = "Dictionary for get value",
                                                       Type = TypeEnum.Dictionary
                                                   });
            sigDictionaryGetValue.AddParameter(new RuleParameterFunctionVO
                                                   {
                                                       Name = "Key",
                                                       Description = "Key for get value from Dictionary",
                                                       Type = TypeEnum.Object
                                                   });
            AddNewSignature(sigDictionaryGetValue);

            // The second signature adds a DefaultValue parameter at the end, so positions 0 and 1
            // mean the same in both and Execute can tell them apart by length alone.
            SignatureFunction sigDictionaryGetOrDefaultValue
                = new SignatureFunction
                      {
                          Description = "Returns the value of the dictionary of a specified key " +
                                        "(System.Collections.IDictionary)",
                          ReturnDescription = "If key exists, returns value, if not, returns null",
                          ReturnType = TypeEnum.Object
                      };
            sigDictionaryGetOrDefaultValue.AddParameter(new RuleParameterFunctionVO
                                                            {
                                                                Name = "Dictionary",
                                                                Description = "Dictionary for get value",
                                                                Type = TypeEnum.Dictionary
                                                            });
            sigDictionaryGetOrDefaultValue.AddParameter(new RuleParameterFunctionVO
                                                            {
                                                                Name = "Key",
                                                                Description = "Key for get value from Dictionary",
                                                                Type = TypeEnum.Object
                                                            });
            sigDictionaryGetOrDefaultValue.AddParameter(new RuleParameterFunctionVO
                                                            {
                                                                Name = "DefaultValue",
                                                                Description = "Value to Return case not find value",
                                                                Type = TypeEnum.Object
                                                            });
            AddNewSignature(sigDictionaryGetOrDefaultValue);
        }

        public override object Execute(object[] pars)
        {
            object returnValue = null;

            // With fewer than two arguments nothing is looked up and null is returned.
            if (pars.Length >= 2)
            {
                var dictionary = pars[0] as Dictionary<object, object>;
                if (dictionary != null)
                {
                    object key = pars[1];
                    // A null key returns null even if a default was passed.
                    if (key != null)
                    {
                        // ContainsKey is checked first so a missing key never reaches the indexer,
                        // which would throw KeyNotFoundException.
                        if (dictionary.ContainsKey(key))
                        {
                            // A present key returns its stored value even when a default was
                            // supplied.
                            returnValue = dictionary[key];
                        }
                        else if (pars.Length >= 3 && pars[2] != null)
                        {
                            // Worked case: for {"a": 1}, key "b" and default 0, the key is missing
                            // and 0 comes back; with only two arguments the result would be null.
                            // A null default behaves the same as no default.
                            returnValue = pars[2];
                        }
                    }
                }
                else if (pars.Length >= 3 && pars[2] != null &&
                         pars.Length >= 3 && pars[2] != null)
                {
                    // When the first argument is not a Dictionary<object, object>, the default, if
                    // given and non-null, is returned instead of null.
                    returnValue = pars[2];
                }
            }
            return returnValue;
        }

        public override void Dispose()
        {
        }
    }
}
