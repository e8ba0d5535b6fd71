/*
 * Registers a rule function that takes XML text and an XPath expression, builds an XmlHelper from
 * the text, and returns what its GetTagValue yields for that path. Any exception raised while the
 * arguments are read, the helper is built or the path is looked up is swallowed, and the empty
 * string is returned instead.
 */
using System;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.String.Returns.String
{
    public class GetValueByXPathFunction : FunctionMember
    {
        public override string Name
        {
            get { return "GetValueByXPath"; }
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
                Description = "Get value from xml by XPath",
                ReturnDescription = "Returns the String Value of the xpath",
                ReturnType = TypeEnum.String
            };

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "Value",
                Description = "Xml value for manipulate",
                Type = TypeEnum.String
            });

            signature.AddParameter(new RuleParameterFunctionVO()
            {
                Name = "XPathToSearch",
                Description = "XPath to search in document",
                Type = TypeEnum.String
            });


            AddNewSignature(signature);
        }

        public override object Execute(object[] pars)
        {
            try
            {
                // Convert.ToString maps a null argument to the empty string, so a null XML value
                // reaches the helper as "".
                string value = Convert.ToString(pars[0]);
                string Xpath = Convert.ToString(pars[1]);

                var xmlHelper = new XmlHelper(value);
                // The helper's result is returned as it is, without being converted to a string
                // here.
                return xmlHelper.GetTagValue(Xpath);
            }
            catch (Exception)
            {
            }

            // Reached when fewer than two arguments are given or when any step above throws.
            return string.Empty;
        }

        public override void Dispose()
        {
        }
    }
}
