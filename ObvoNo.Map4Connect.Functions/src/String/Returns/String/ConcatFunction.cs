/*
 * Registers a Concat rule function whose Execute joins the string forms of its arguments in order.
 * It returns an empty string when fewer than two arguments are given or when any of them is null.
 */
using System;
using System.Linq;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    public class ConcatFunction : FunctionMember
    {
        public override string Name
        {
            get { return "Concat"; }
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
            var signature = new SignatureFunction
            {
                Description = "Concatenates the string representations of two specified texts",
                ReturnDescription = "Returns the the concatenated string representations of the values of text1 and text2",
                ReturnType = TypeEnum.String
            };

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "TextsToConcat[]",
                Description =
                    "Array of texts that contain at least 2 texts to concat, separated by commas ('text1', 'text2', 'text3'...)",
                Type = TypeEnum.Array
            });

            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            string result = string.Empty;

            // With fewer than two arguments the join is skipped and the empty string is returned.
            if (pars.Length >= 2)
            {
                foreach (var item in pars.ToList())
                {
                    // A single null element ends the call with the empty result, so no partial
                    // join is ever returned.
                    if (item == null)
                    {
                        return result;
                    }
                }

                // pars is passed as the params array itself, so each element's ToString is joined;
                // for example ("a", 1, "b") gives "a1b".
                result = string.Concat(pars);
            }

            return result;
        }

        public override void Dispose()
        {
        }
    }
}
