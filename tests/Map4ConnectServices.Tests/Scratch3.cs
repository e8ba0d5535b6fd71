using System;
using System.Collections.Generic;
using System.Linq;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.Class;
using ObvoNo.Map4Connect.Rule.Controller;
using ObvoNo.Map4Connect.Rule.Service;
using Xunit;
using Xunit.Abstractions;

namespace Map4ConnectServices.Tests
{
    public class Scratch3
    {
        private readonly ITestOutputHelper o;
        public Scratch3(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Catalogue()
        {
            RuleContext.Instance();
            var fns = Behind.Get<IList<RuleFunctionVO>>(typeof(RuleContext), "_ruleFunctions");
            o.WriteLine("count " + fns.Count + " names " + fns.Select(f => f.Name).Distinct().Count());
            o.WriteLine(string.Join(",", fns.Select(f => f.Name).Distinct()));
        }

        [Fact]
        public void Validator()
        {
            var rule = "%beginRuleContent;\nif(I.Order/Item/Sku == 'A1')\nbegin\nT.Out/Code = 'X';\nend\nelse\nbegin\nT.Out/Code = Concat('Y', I.Order/Item/Sku);\nend\n%endRuleContent;";
            var v = new RuleValidator();
            Behind.Set(v, "_ruleItens", new List<RuleItemVO>());
            Behind.Call(v, "SweepRuleContent", rule);
            Behind.Call(v, "LoadParentOfElements");
            foreach (var i in Behind.Get<List<RuleItemVO>>(v, "_ruleItens")) o.WriteLine(i.RuleItemKind + " " + i.Name + " full=" + i.FullName + " line=" + i.LineValue + " parent=" + i.ParentGuid + " ch=" + i.ChildElements?.Count + " p=" + i.Parameters?.Count);
            try {
            var v2 = new RuleValidator();
            Behind.Set(v2, "_ruleItens", new List<RuleItemVO>());
            Behind.Call(v2, "SweepRuleContent", "%beginRuleContent;\nif(I.A == 'x'\nbegin\nend\n%endRuleContent;");
            } catch (Exception e) { o.WriteLine(e.GetType().Name + " " + e.Message + " " + e.GetType().GetField("CurrentLineNumber")?.GetValue(e) + e.GetType().GetProperty("CurrentLineNumber")?.GetValue(e)); }
        }
    }
}
