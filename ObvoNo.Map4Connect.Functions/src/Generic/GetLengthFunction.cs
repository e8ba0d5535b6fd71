/*
 * Returns a count for one argument: the number of elements for collections and the character count
 * of the text form for anything else. MakeSignature publishes three signatures, for a string, a
 * list and a dictionary, and the single Execute serves all three by checking the argument's
 * runtime type. Odd input yields 0 rather than an exception.
 */
using System;
using System.Collections;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.Generic
{
    public class GetLengthFunction : FunctionMember
    {
        public override string Name
        {
            get { return "GetLength"; }
        }

        public override string Category
        {
            get { return "String Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {
            // Three one-parameter signatures share the same Execute; only the declared parameter
            // type differs.
            SignatureFunction sigRetornarLenght
                = new SignatureFunction
                      {
                          Description = "Get length of string",
                          ReturnDescription = "Returns the length of string",
                          ReturnType = TypeEnum.Int
                      };
            sigRetornarLenght.AddParameter(new RuleParameterFunctionVO
                                               {
                                                   Name = "SourceValue",
                                                   Description = "Source value for verify",
                                                   Type = TypeEnum.String
                                               });
            AddNewSignature(sigRetornarLenght);

            SignatureFunction sigRetornarLenghtList
                = new SignatureFunction
                      {
                          Description = "Get length of list",
                          ReturnDescription = "Returns the length of list",
                          ReturnType = TypeEnum.Int
                      };
            sigRetornarLenghtList.AddParameter(new RuleParameterFunctionVO
                                               {
                                                   Name = "List",
                                                   Description = "List for verify",
                                                   Type = TypeEnum.List
                                               });
            AddNewSignature(sigRetornarLenghtList);

            SignatureFunction sigRetornarLenghtDictionary
                = new SignatureFunction
                      {
                          Description = "Get length of dictionary",
                          ReturnDescription = "Returns the length of dictionary",
                          ReturnType = TypeEnum.Int
                      };
            sigRetornarLenghtDictionary.AddParameter(new RuleParameterFunctionVO
                                               {
                                                   Name = "Dictionary",
                                                   Description = "Dictionary for verify",
                                                   Type = TypeEnum.Dictionary
                                               });
            AddNewSignature(sigRetornarLenghtDictionary);
        }

        public override object Execute(object[] pars)
        {
            // With no arguments the result is 0; arguments after the first are ignored.
            if (pars.Length == 0)
            {
                return 0;
            }

            object param = pars[0];

            // Lists, arrays and dictionaries implement ICollection and are counted by elements, a
            // dictionary by key-value pairs; a string is not an ICollection and falls through to
            // its length.
            var iCollection = param as ICollection;
            if (iCollection != null)
            {
                return iCollection.Count;
            }

            // Non-collection values use their ToString text, so the integer 12345 gives 5 and a
            // bool true gives 4 ("True").
            string text = param != null ? param.ToString() : null;

            // A null argument, or an object whose ToString returns null, counts as 0.
            if (text == null)
            {
                return 0;
            }

            return text.Length;
        }

        public override void Dispose()
        {
        }
    }
}
