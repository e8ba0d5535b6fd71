/*
 * Checks two engine pieces with no host running. ParamCreator picks a parameter type, and that
 * type pulls a string out of a ComponentBag by a rule text. StarterChain decides a logic rule
 * between two strings. The tests also check that one XML spelling of a LogicRuleEnum member
 * deserializes to that member.
 */
using System;
using System.Collections.Generic;
using torrelio.MicroFlow.Model.Components;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Operations.Enum;
using torrelio.MicroFlow.Operations.Logic;
using torrelio.MicroFlow.Operations.Parameter;
using torrelio.MicroFlow.Util;
using Xunit;

namespace MicroFlowCore.Tests
{
    public class EngineTests
    {
        [Fact]
        public void ParamCreator_ResolvesEveryParameterType()
        {
            var bag = new ComponentBag
            {
                InputProcess = new MicroFlowProcess { Document = "<a><b>x1</b><b>x2</b></a>", WorkFlowName = "R-1000", Owner = 7 },
                Parameters = new List<BagParameter> { new BagParameter { Name = "CNPJ", Value = "123" } }
            };
            // Each call makes a new parameter type instance but reads the same bag, so the
            // document change further down affects every later call.
            Func<ParamTypeEnum, string, string> resolve = (type, rule) => ParamCreator.CreateInstanceParamType(type).ParamRule(bag, rule);

            Assert.Equal("x1", resolve(ParamTypeEnum.XPath, "/a/b"));
            // XPath2 takes XPath 2 functions, so upper-case of the second b, "x2", gives "X2".
            Assert.Equal("X2", resolve(ParamTypeEnum.XPath2, "upper-case(/a/b[2])"));
            // The rule "0;3" gives the first three characters of the document, "<a>".
            Assert.Equal("<a>", resolve(ParamTypeEnum.Substring, "0;3"));
            Assert.Equal(bag.InputProcess.Document, resolve(ParamTypeEnum.OriginalDocument, "ignored"));
            Assert.Equal("fixo", resolve(ParamTypeEnum.Static, "fixo"));
            Assert.Equal("123", resolve(ParamTypeEnum.BagParameter, "CNPJ"));
            // A bag parameter name that is not in the bag resolves to null and does not throw.
            Assert.Null(resolve(ParamTypeEnum.BagParameter, "OUTRO"));
            Assert.Equal("R-1000", resolve(ParamTypeEnum.InputProcess, "WorkFlowName"));
            // The integer Owner 7 comes back as the string "7".
            Assert.Equal("7", resolve(ParamTypeEnum.InputProcess, "Owner"));

            bag.InputProcess.Document = "1000;a\n2000;b;c";
            // The expected "c" fits this reading of the rule: take the line whose first ';' field
            // is 2000, split it into 2000, b and c, and return field 2.
            Assert.Equal("c", resolve(ParamTypeEnum.ValueTxt, "2000§;§2"));
            // The new document is 15 characters long, so a start of 5 with a length of 50 runs
            // past its end.
            Assert.Throws<ArgumentOutOfRangeException>(() => resolve(ParamTypeEnum.Substring, "5;50"));
        }

        [Fact]
        public void StarterChain_SolvesEachRule_NumbersAsNumbers()
        {
            var chain = new StarterChain();
            Assert.True(chain.Solve("abc", "b", LogicRuleEnum.Contains));
            Assert.True(chain.Solve("a", "A", LogicRuleEnum.Different));
            Assert.False(chain.Solve("a", "A", LogicRuleEnum.Equal));
            // Compared as text, "10" sorts before "9", so true here shows both sides are compared
            // as numbers.
            Assert.True(chain.Solve("10", "9", LogicRuleEnum.GreaterThan));
            Assert.False(chain.Solve("10", "9", LogicRuleEnum.LessThan));
            Assert.True(chain.Solve("R-2010", "^R-\\d+$", LogicRuleEnum.Regex));
            Assert.True(chain.Solve("9", "9", LogicRuleEnum.GreaterOrEqualThan));
            Assert.True(chain.Solve("8", "9", LogicRuleEnum.LessOrEqualThan));
            // A number rule on text that does not parse as a number throws a FormatException.
            Assert.Throws<FormatException>(() => chain.Solve("x", "9", LogicRuleEnum.GreaterThan));
            // For 99, a value outside the rules used above, the test expects a
            // NullReferenceException.
            Assert.Throws<NullReferenceException>(() => chain.Solve("1", "1", (LogicRuleEnum)99));
            // The XML spelling GREATEROREQUAL differs from the member name GreaterOrEqualThan, yet
            // it deserializes to that member.
            Assert.Equal(LogicRuleEnum.GreaterOrEqualThan, "<LogicRuleEnum>GREATEROREQUAL</LogicRuleEnum>".XmlDeserialize<LogicRuleEnum>());
        }
    }
}
