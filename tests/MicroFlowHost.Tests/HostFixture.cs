/*
 * Starts one MicroFlow host for all tests in the "host" collection. The constructor builds a
 * temporary folder, points the queue storage into it, writes a config with owner 1 and its
 * workflows, and starts the host. Tests call Steps to write a workflow's step file, Send to post a
 * document through the endpoint, and Results to wait for the files a FILEWRITER step writes.
 * Parallel tests are turned off for the whole assembly because they share this host, its folder
 * and a process-wide environment variable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using NServiceBus;
using torrelio.MicroFlow.Host;
using torrelio.MicroFlow.Model.Database;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MicroFlowHost.Tests
{
    /// <summary>
    /// One running host for all tests: owner 1 has workflows 1..40, each with the step file
    /// Config/wf{kind}.xml that a test writes before it sends its document.
    /// </summary>
    public class HostFixture : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each fixture gets its own folder,
        /// and Dispose deletes it.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "mfhost-" + Guid.NewGuid().ToString("N"));
        public readonly torrelio.MicroFlow.Host.MicroFlowHost Host;

        /// <summary>PostgreSQL database behind the Oracle stand-in (.ci/run creates it).</summary>
        public static readonly string OracleConnectionString = Environment.GetEnvironmentVariable("MICROFLOWHOST_ORACLE")
            ?? "Data Source=localhost:5432/microflowhost;User Id=microflowhost;Password=microflowhost";

        public HostFixture()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "Config"));
            // This is set before the host is built, so the queue files live inside Dir and are
            // deleted with it.
            Environment.SetEnvironmentVariable(NServiceBus.MsmqTransport.StorageDirectoryVariable, Path.Combine(Dir, "queue"));
            // Kind k is named wfk, starts at step 1 and reads its steps from wfk.xml. Tests write
            // these files only after the host has started.
            var workFlows = string.Concat(Enumerable.Range(1, 40).Select(k =>
                $"<WorkFlow WorkFlowKind=\"{k}\" Name=\"wf{k}\" StartComponentKind=\"1\" ComponentsFileName=\"wf{k}.xml\" />"));
            // ConfigParameter values go into the XML unescaped. The owner name "Teste" is the
            // OwnerName that RunnerRulesTests expects.
            File.WriteAllText(Path.Combine(Dir, "Config", "MicroFlowConfig.xml"),
                "<MicroFlowConfig><Owner Id=\"1\" Name=\"Teste\"><ConfigParameters>" + Parameter("P", "old") + Parameter("CONNECTIONINPUT", OracleConnectionString) +
                Parameter("TBAMB", "2") + Parameter("CODPFJLENGTH", "4") + "</ConfigParameters>" +
                $"<WorkFlows>{workFlows}</WorkFlows></Owner></MicroFlowConfig>");
            // The second argument is the folder of the assembly that holds WorkFlowRunner.
            Host = new torrelio.MicroFlow.Host.MicroFlowHost(Dir, Path.GetDirectoryName(typeof(WorkFlowRunner).Assembly.Location));
            // A constructor cannot await, so Start is blocked on here.
            Host.Start().GetAwaiter().GetResult();
        }

        private static string Parameter(string name, string value)
        {
            return $"<ConfigParameter><Name>{name}</Name><Value>{value}</Value></ConfigParameter>";
        }

        public string Folder(string name)
        {
            // The folder is created if it is missing, so Writer and Results can name it before any
            // step has written there.
            var path = Path.Combine(Dir, name);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>A FILEWRITER step that writes into the folder name.</summary>
        public string Writer(int kind, string name)
        {
            // The doubled braces put the literal text {Guid} into the file name pattern.
            return $"<Component Kind=\"{kind}\" Name=\"FILEWRITER\"><FileWriterVO><OutputPath>{Folder(name)}</OutputPath><FileNamePattern>{{Guid}}.txt</FileNamePattern></FileWriterVO></Component>";
        }

        public void Steps(int workFlowKind, string components)
        {
            // This overwrites any earlier step file for the same kind.
            File.WriteAllText(Path.Combine(Dir, "Config", $"wf{workFlowKind}.xml"), $"<Components>{components}</Components>");
        }

        /// <summary>Sends the document to workflow workFlowKind through the endpoint, as the WebService does.</summary>
        public void Send(int workFlowKind, string document)
        {
            Host.Session.Send(new MicroFlowInputProcess { Protocol = Guid.NewGuid(), InsertDate = DateTime.Now, Owner = 1, WorkFlowKind = workFlowKind, Document = document })
                .GetAwaiter().GetResult();
        }

        /// <summary>The contents of the files in the folder name, once there are count of them.</summary>
        public string[] Results(string name, int count)
        {
            var watch = Stopwatch.StartNew();
            string[] files;
            // Polls every 100 ms until the folder holds count files or 30 seconds pass. On timeout
            // it returns fewer files, and the test's own assertions then fail.
            while ((files = Directory.GetFiles(Folder(name))).Length < count && watch.Elapsed < TimeSpan.FromSeconds(30))
                Thread.Sleep(100);
            // Gives the writers time to finish the last files before they are read.
            Thread.Sleep(200);
            // Sorting by content makes the result independent of the random file names.
            return Directory.GetFiles(Folder(name)).Select(File.ReadAllText).OrderBy(s => s).ToArray();
        }

        public void Dispose()
        {
            // The host is stopped and logging is shut down before the recursive delete removes
            // Dir.
            Host.Stop().GetAwaiter().GetResult();
            log4net.LogManager.ShutdownRepository(typeof(torrelio.MicroFlow.Logging.LogManager).Assembly);
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// Every class marked [Collection("host")] gets this same HostFixture instance, which xUnit
    /// creates once and disposes after them.
    /// </summary>
    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
    }
}
