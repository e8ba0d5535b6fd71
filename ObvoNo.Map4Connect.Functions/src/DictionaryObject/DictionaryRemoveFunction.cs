/*
 * Removes the entry for a key from a dictionary in place and reports whether anything was removed.
 * Only Dictionary<object, object>, as NewDictionary builds, is handled; other arguments give
 * false.
 */
using System;
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DictionaryObject
{
    public class DictionaryRemoveFunction : FunctionMember
    {
        public override string Name
        {
            get { return "DictionaryRemove"; }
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
            SignatureFunction sigDictionaryRemove
                = new SignatureFunction
                      {
                          Description = "Removes the dictionary value of a specified key " +
                                        "(System.Collections.IDictionary)",
                          ReturnDescription = "If value removed, returns true, if no, returns false",
                          ReturnType = TypeEnum.Boolean
                      };
            sigDictionaryRemove.AddParameter(new RuleParameterFunctionVO
                                                 {
                                                     Name = "Dictionary",
                                                     Description = "Dictionary for search key for remove",
                                                     Type = TypeEnum.Dictionary
                                                 });
            // The signature labels the key as a string, but Execute passes the argument through
            // unchanged.
            sigDictionaryRemove.AddParameter(new RuleParameterFunctionVO
                                                 {
                                                     Name = "Key",
                                                     Description = "Key to remove item in Dictionary",
                                                     Type = TypeEnum.String
                                                 });
            AddNewSignature(sigDictionaryRemove);
        }

        public override object Execute(object[] pars)
        {
            // Exactly two non-null arguments are needed; otherwise false is returned without
            // touching anything.
            if (pars.Length == 2 && pars[0] != null && pars[1] != null)
            {
                var dictionary = pars[0] as Dictionary<object, object>;
                if (dictionary != null)
                {
                    object key = pars[1];
                    // Dictionary.Remove returns true only if the key was present, so removing "a"
                    // from {"a": 1} gives true and an empty dictionary, and a second call gives
                    // false. Keys match by object equality, so an int key is not removed by its
                    // string form.
                    return dictionary.Remove(key);
                }
            }
            return false;
        }

        public override void Dispose()
        {
        }
    }
}
