/*
 * Drives the host's workflow runner directly, with no queue in between. Each test writes the step
 * file for its own workflow kind (30 to 33), builds a process, and calls Run with the attempts
 * made so far. It then checks what Run hands on: the next process, its Delay and its Attempts
 * count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Process;
using Xunit;

namespace MicroFlowHost.Tests
{
    /// <summary>
    /// The runner's routing rules, one step at a time: what each step hands on.
    /// </summary>
    [Collection("host")]
    public class RunnerRulesTests
    {
        private readonly HostFixture _f;

        public RunnerRulesTests(HostFixture fixture)
        {
            _f = fixture;
        }

        private MicroFlowProcess Start(int workFlowKind, string document)
        {
            // The extra ANTES bag parameter lets a test see whether parameters are carried to the
            // next steps.
            var process = _f.Host.Runner.CreateProcess(new MicroFlowInputProcess { Protocol = Guid.NewGuid(), InsertDate = DateTime.Now, Owner = 1, WorkFlowKind = workFlowKind, Document = document });
            process.Parameters.Add(new BagParameter { Name = "ANTES", Value = "1" });
            return process;
        }

        [Fact]
        public void DocumentsFanOutToEveryNextStep_WithTheProcessDataCopiedForward()
        {
            _f.Steps(30, "<Component Kind=\"1\" Name=\"XPATHSPLIT\" Next=\"2 3\"><XpathSplitVO><XPath>//I</XPath><XmlProperty>Value</XmlProperty></XpathSplitVO></Component>");
            var process = Start(30, "<L><I>a</I><I>b</I></L>");

            var next = _f.Host.Runner.Run(process, 0);

            // 2 next steps × 2 documents gives 4 processes, ordered by step and then by document.
            Assert.Equal(new[] { "2a", "2b", "3a", "3b" }, next.Select(d => d.Process.Kind + d.Process.Document));
            Assert.All(next, d =>
            {
                Assert.Equal(process.Protocol, d.Process.Protocol);
                Assert.Equal(1, d.Process.Owner);
                Assert.Equal("Teste", d.Process.OwnerName);
                Assert.Equal(30, d.Process.WorkFlowKind);
                Assert.Equal("wf30", d.Process.WorkFlowName);
                Assert.Null(d.Process.Documents);
                // The ANTES parameter added before the run arrives on every copy.
                Assert.Equal("1", d.Process.Parameters.Single(p => p.Name == "ANTES").Value);
                // With no delay asked for, Delay is zero.
                Assert.Equal(TimeSpan.Zero, d.Delay);
            });
        }

        [Fact]
        public void TimeSpanDelaysTheNextStep_AndTheLastStepEndsTheWorkflow()
        {
            _f.Steps(31, "<Component Kind=\"1\" Name=\"SLEEP\" Next=\"2\"><SleepVO><Seconds>7</Seconds></SleepVO></Component><Component Kind=\"2\" Name=\"FORK\" />");
            var process = Start(31, "doc");

            var delayed = _f.Host.Runner.Run(process, 0).Single();
            // The 7 seconds set in SleepVO arrives as the Delay of the single handed-on item.
            Assert.Equal(TimeSpan.FromSeconds(7), delayed.Delay);
            Assert.Equal(2, delayed.Process.Kind);
            // Step 2 has no Next, so running it hands on nothing.
            Assert.Empty(_f.Host.Runner.Run(delayed.Process, 0));
        }

        [Fact]
        public void CountedAttemptsRetryTheStepUpToAttempts_ThenTheErrorRoute()
        {
            // The table does not exist, so every run of this step fails. Attempts="3" and
            // OnError="5" decide where each failure goes.
            _f.Steps(32, $"<Component Kind=\"1\" Name=\"SQLITE\" Next=\"2\" OnError=\"5\" Attempts=\"3\"><SQLiteVO><ConnectionString>Data Source={Path.Combine(_f.Folder("db"), "r.db")}</ConnectionString>" +
                "<Query>SELECT * FROM NaoExiste</Query></SQLiteVO></Component>");
            var process = Start(32, "doc");

            // The first failure (attempts 0) hands back step 1 itself with Attempts 1.
            var retry = _f.Host.Runner.Run(process, 0).Single();
            Assert.Equal(new { Kind = 1, Attempts = 1 }, new { retry.Process.Kind, retry.Attempts });
            retry = _f.Host.Runner.Run(retry.Process, retry.Attempts).Single();
            Assert.Equal(new { Kind = 1, Attempts = 2 }, new { retry.Process.Kind, retry.Attempts });
            // The third failure, run with attempts 2, reaches the limit of 3. It goes to step 5
            // with Attempts reset to 0 and the document unchanged.
            var error = _f.Host.Runner.Run(retry.Process, retry.Attempts).Single();
            Assert.Equal(new { Kind = 5, Attempts = 0, Document = "doc" }, new { error.Process.Kind, error.Attempts, error.Process.Document });
        }

        [Fact]
        public void ErrorWithoutErrorStepOrMissingStepEndsTheBranch()
        {
            _f.Steps(33, "<Component Kind=\"1\" Name=\"COMPARE\" Next=\"2\"><CompareVO><Rule>=</Rule><Value>x</Value></CompareVO></Component>");
            // "y" fails the "=" x rule, and the step has no OnError, so nothing is handed on.
            Assert.Empty(_f.Host.Runner.Run(Start(33, "y"), 0));

            var unknown = Start(33, "x");
            // Kind 9 is not in the step file, so the run hands on nothing.
            unknown.Kind = 9;
            Assert.Empty(_f.Host.Runner.Run(unknown, 0));
        }
    }
}
