/*
 * Answers whether any entry of a dictionary holds a given value, reading the dictionary without
 * changing it. Execute returns false for wrong argument counts, null arguments or a dictionary of
 * an unrecognised type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DictionaryObject
{
    public class DictionaryContainsValueFunction : FunctionMember
    {
        public override string Name
        {
            get { return "DictionaryContainsValue"; }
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
            SignatureFunction sigDictionaryContainsValue
                = new SignatureFunction
                      {
                          Description = "Verify if the System.Collections.IDictionary object " +
                                        "contains an element with the specified value",
                          ReturnDescription = "Returns true if the System.Collections.IDictionary " +
                                              "contains an element with the specified value, " +
                                              "case no, returns false",
                          ReturnType = TypeEnum.Boolean
                      };
            sigDictionaryContainsValue.AddParameter(new RuleParameterFunctionVO
                                                        {
                                                            Name = "Dictionary",
                                                            Description = "Dictionary for find a item",
                                                            Type = TypeEnum.Dictionary
                                                        });
            sigDictionaryContainsValue.AddParameter(new RuleParameterFunctionVO
                                                        {
                                                            Name = "Value",
                                                            Description = "Value to find in Dictionary",
                                                            Type = TypeEnum.Object
                                                        });
            AddNewSignature(sigDictionaryContainsValue);
        }

        public override object Execute(object[] pars)
        {
            // Because the searched value must be non-null, this function cannot report whether a
            // dictionary holds a null value.
            if (pars.Length == 2 && pars[0] != null && pars[1] != null)
            {
                // Only Dictionary<object, object> is recognised; a Hashtable or a typed Dictionary
                // gives false.
                var dictionary = pars[0] as Dictionary<object, object>;
                if (dictionary != null)
                {
                    object value = pars[1];
                    // ContainsValue walks the entries one by one, so the cost grows with the
                    // dictionary size. Values compare with their Equals, so a boxed int 5 and the
                    // string "5" do not match.
                    return dictionary.ContainsValue(value);
                }
            }

            return false;
        }

        public override void Dispose()
        {
        }
    }
}
