/*
 * Covers the API's refusal without a licence, the rule syntax splitter, the rule function
 * catalogue and a sample of functions. Syntax checks and catalogue lookups go through Behind to
 * run the steps after each licence check. Functions are fetched by name from RuleContext's static
 * list and executed with object arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObvoNo.Map4Connect.API.Service;
using ObvoNo.Map4Connect.Interface.Exceptions;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using ObvoNo.Map4Connect.Rule.Controller;
using Xunit;

namespace Map4ConnectServices.Tests
{
    /// <summary>API (011) licence check, rule syntax check (015), function catalogue (015 + 050) and functions (050).</summary>
    public class RuleTests
    {
        [Fact]
        public void ApiRefusesWithoutLicence()
        {
            // The static file name points at the test data's global.config, and with that file
            // both calls answer null.
            APIManager.GlobalConfigurationFileName = Steps.Data("global.config");

            Assert.Null(APIManager.Instance.GetAvailableProjects());
            Assert.Null(APIManager.Instance.GetApiExecutorByIdentifier("", Guid.NewGuid().ToString()));
        }

        [Fact]
        public void SyntaxCheckSplitsTheRuleAndReportsTheBadLine()
        {
            var items = CheckSyntax("%beginRuleContent;\nif(I.Order/Sku == 'A1')\nbegin\nT.Out/Code = Concat('Y', I.Order/Sku);\nend\nelse\nbegin\nT.Out/Code = 'X';\nend\n%endRuleContent;");
            // if, begin, target and end, then the same for else: eight items, one for each
            // statement or block marker.
            Assert.Equal(new[] { RuleItemKindEnum.If, RuleItemKindEnum.Begin, RuleItemKindEnum.TargetElement, RuleItemKindEnum.End,
                RuleItemKindEnum.Else, RuleItemKindEnum.Begin, RuleItemKindEnum.TargetElement, RuleItemKindEnum.End }, items.Select(i => i.RuleItemKind).ToArray());

            var error = Assert.Throws<RuleLoaderException>(() => CheckSyntax("%beginRuleContent;\nT.Out/Code = 'X';\nif(I.A == 'x'\nbegin\nend\n%endRuleContent;"));
            Assert.Equal(2, error.CurrentLineNumber);

            // The '=' inside the quoted literal does not split the assignment, so 'x=y' stays one
            // element with its quotes.
            Assert.Equal("'x=y'", CheckSyntax("%beginRuleContent;\n#.a = 'x=y';\n%endRuleContent;").Single().ChildElements.Single().FullName);
        }

        private static List<RuleItemVO> CheckSyntax(string rule)
        {
            // RuleValidator.GetRuleItens, behind its licence check.
            var validator = new RuleValidator();
            // A fresh list on each call is filled by SweepRuleContent and then linked by
            // LoadParentOfElements, in that order.
            Behind.Set(validator, "_ruleItens", new List<RuleItemVO>());
            Behind.Call(validator, "SweepRuleContent", rule);
            Behind.Call(validator, "LoadParentOfElements");
            return Behind.Get<List<RuleItemVO>>(validator, "_ruleItens");
        }

        private static FunctionMember Function(string name)
        {
            // RuleContext.GetFunctionRuleByName, behind its licence check.
            RuleContext.Instance();
            return Behind.Get<IList<RuleFunctionVO>>(typeof(RuleContext), "_ruleFunctions").First(f => f.Name == name).ObjectToExecute;
        }

        [Fact]
        public void CatalogueHoldsEveryFunctionOnceByName()
        {
            RuleContext.Instance();
            var functions = Behind.Get<IList<RuleFunctionVO>>(typeof(RuleContext), "_ruleFunctions");

            Assert.Equal(85, functions.Select(f => f.Name).Distinct().Count());
            Assert.Single(functions, f => f.Name == "Contains");
            Assert.Single(functions, f => f.Name == "Equals");
            Assert.Equal("List Manipulations", functions.First(f => f.Name == "ListIndexOf").Category);
        }

        [Fact]
        public void StringAndListFunctionsAnswerByTheirNames()
        {
            Assert.Equal(true, Function("Equals").Execute(new object[] { "abc", "abc" }));
            Assert.Equal(false, Function("Equals").Execute(new object[] { "abc", "ab" }));
            Assert.Equal(true, Function("Contains").Execute(new object[] { "abc", "ab" }));
            // The arguments are text, pad character and total width: "42" padded to width 5 with
            // '0' gives "00042".
            Assert.Equal("00042", Function("PadLeft").Execute(new object[] { "42", '0', 5 }));

            var list = new List<object> { "a", "b", "a" };
            // The arguments are list, start index and value: from 0 the first "a" is at 0, from 1
            // the next one is at 2, and a missing value gives -1.
            Assert.Equal(0, Function("ListIndexOf").Execute(new object[] { list, 0, "a" }));
            Assert.Equal(2, Function("ListIndexOf").Execute(new object[] { list, 1, "a" }));
            Assert.Equal(-1, Function("ListIndexOf").Execute(new object[] { list, 0, "z" }));
            Assert.Equal(new object[] { "a", "b", "a" }, list);
        }

        [Fact]
        public void NumericDictionaryAndFiscalFunctions()
        {
            // Text operands are converted to numbers, so "5" / "2" gives 2.5, and a zero divisor
            // yields null rather than an exception.
            Assert.Equal(2.5, Function("Division").Execute(new object[] { "5", "2" }));
            Assert.Null(Function("Division").Execute(new object[] { "5", "0" }));

            // The dictionary is an opaque object that is passed back into the add and get
            // functions.
            var dictionary = Function("NewDictionary").Execute(new object[0]);
            Function("DictionaryAddUpdate").Execute(new object[] { dictionary, "k", "v" });
            Assert.Equal("v", Function("DictionaryGetValue").Execute(new object[] { dictionary, "k" }));

            Assert.Equal(7, Function("CalculateVerifierDigit").Execute(new object[] { "1" }));
            Assert.Equal(0, Function("CalculateVerifierDigit").Execute(new object[] { "3" }));
        }
    }
}
