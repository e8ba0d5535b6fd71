/*
 * Registers a rule function that inserts one text into another at a zero-based index. Execute
 * checks its arguments in a fixed order and returns the original text, the inserted text alone, or
 * null when the call cannot go on. It splices only when the index lies inside the original text.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    public class InsertFunction : FunctionMember
    {
        public override string Name
        {
            get { return "Insert"; }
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
                Description = "Insert places one string into another in especific position",
                ReturnDescription = "Returns the new string with values inserted",
                ReturnType = TypeEnum.String
            };

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Value",
                Description = "Value for manipulate",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "ValueToInsert",
                Description = "Value to insert",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "IndexToInsert",
                Description = "Start index for insert value",
                Type = TypeEnum.Int32
            });

            AddNewSignature(signature);
        }


        public override object Execute(object[] pars)
        {
            // An empty argument list is the one case that returns null rather than a string.
            if (pars.Length == 0)
            {
                return null;
            }

            string value = Convert.ToString(pars[0]);
            // Without an index argument nothing is inserted, even if a second text was given.
            if (pars.Length < 3)
            {
                return value;
            }

            string valueToInsert = Convert.ToString(pars[1]);
            if (string.IsNullOrEmpty(valueToInsert))
            {
                return value;
            }

            // An empty original returns the insert text itself, whatever index was given.
            if (string.IsNullOrEmpty(value))
            {
                return valueToInsert;
            }

            try
            {
                int index = Convert.ToInt32(pars[2]);
                // The index must be at least 0 and strictly below the length, so inserting at the
                // very end is refused. For example, "abc", "X", 1 gives "aXbc", but index 3
                // returns "abc".
                if (index > -1 && value.Length > index)
                {
                    return value.Insert(index, valueToInsert);
                }
            }
            catch (Exception)
            {
            }

            // A non-numeric index throws in Convert.ToInt32 and also ends up here.
            return value;
        }

        public override void Dispose()
        {
        }
    }
}
