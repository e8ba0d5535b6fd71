/*
 * Empties a dictionary in place and reports how many entries it held before clearing. Unlike the
 * other dictionary functions here, it accepts any System.Collections.IDictionary, so a Hashtable
 * or a generic Dictionary of any key and value types also works.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.DictionaryObject
{
    public class DictionaryClearFunction : FunctionMember
    {
        public override string Name
        {
            get { return "DictionaryClear"; }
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
            SignatureFunction sigDictionaryClear
                = new SignatureFunction
                      {
                          Description = "Clear all itens in a dictionary (System.Collections.IDictionary)",
                          ReturnDescription = "Returns the number of items removed",
                          ReturnType = TypeEnum.Int
                      };
            sigDictionaryClear.AddParameter(new RuleParameterFunctionVO
                                                {
                                                    Name = "Dictionary",
                                                    Description = "Dictionary for manipulate",
                                                    Type = TypeEnum.Dictionary
                                                });
            AddNewSignature(sigDictionaryClear);
        }

        public override object Execute(object[] pars)
        {
            // Zero is returned when the call has the wrong number of arguments or the argument is
            // not a dictionary, and also for an already empty dictionary.
            int returnValue = default(int);

            if (pars.Length == 1)
            {
                var dictionary = pars[0] as IDictionary;
                if (dictionary != null)
                {
                    // Count is read before Clear so the number removed can be reported; for a
                    // dictionary with 3 entries the result is 3 and the dictionary ends empty.
                    returnValue = dictionary.Count;
                    dictionary.Clear();
                }
            }

            return returnValue;
        }

        public override void Dispose()
        {
        }
    }
}
