/*
 * Registers a rule function that left-pads a text with a chosen character up to a total length;
 * for example, "42", '0', 5 gives "00042". Execute converts the three positional arguments before
 * its try block, so a failure there reaches the caller, and only the padding call is guarded.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    public class PadLeftFunction : FunctionMember
    {
        public override string Name
        {
            get { return "PadLeft"; }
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
                Description = "Returns a new string that dds spaces to the left of strings, for a specified total length",
                ReturnDescription = "Returns the String Value",
                ReturnType = TypeEnum.String
            };

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Value",
                Description = "Value for manipulate",
                Type = TypeEnum.String,
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "CharacterToAdd",
                Description = "Character to complete case not have total length",
                Type = TypeEnum.Char
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "TotalLength",
                Description = "Total length should have a string",
                Type = TypeEnum.Int32
            });


            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            // A null value or length converts to "" and 0, and a null character converts to '\0'.
            // A text longer than one character throws in Convert.ToChar, as does a call with fewer
            // than three arguments.
            string value = Convert.ToString(pars[0]);
            char characterToAdd = Convert.ToChar(pars[1]);
            int totalLength = Convert.ToInt32(pars[2]);

            try
            {
                // A length at or below the text's length returns the text unchanged. A negative
                // length throws, and the catch returns the unpadded text.
                value = value.PadLeft(totalLength, characterToAdd);
                return value;
            }
            catch (Exception)
            {
                
            }

            // Reached only after PadLeft threw, carrying the converted but unpadded value.
            return value;
        }

        public override void Dispose()
        {
        }
    }
}
