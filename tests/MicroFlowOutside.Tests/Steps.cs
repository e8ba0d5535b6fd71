using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Host;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;

namespace MicroFlowOutside.Tests
{
    internal static class Steps
    {
        public const string CertificateName = "MicroFlow Test";

        private static readonly Lazy<WorkFlowRunner> Runner = new Lazy<WorkFlowRunner>(() =>
        {
            // One owner with a workflow per test (kind k, steps file wfk.xml), run by the host's workflow runner over
            // the components copied beside this assembly.
            FileHelper.ConfigDirectory = Path.Combine(Path.GetTempPath(), "MicroFlowOutside.Tests", "Config");
            Directory.CreateDirectory(FileHelper.ConfigDirectory);
            var owner = new Owner { Id = 1, Name = "MicroFlowOutside", ConfigParameters = new List<ConfigParameter>(), WorkFlows = new List<WorkFlow>() };
            for (var kind = 1; kind <= 20; kind++)
                owner.WorkFlows.Add(new WorkFlow { WorkFlowKind = kind, Name = "wf" + kind, StartComponentKind = 1, ComponentsFileName = "wf" + kind + ".xml" });
            ApplicationManager.Config = new MicroFlowConfig { Owners = new List<Owner> { owner } };
            return new WorkFlowRunner(AppDomain.CurrentDomain.BaseDirectory);
        });

        /// <summary>
        /// Runs workflow `workFlowKind`, whose step 1 is `component` with `config`, on `document`: its outputs go on to
        /// step 2, or to step 3 on error. Returns the processes handed on.
        /// </summary>
        public static List<MicroFlowProcess> Run(int workFlowKind, string component, string config, string document, List<BagParameter> parameters = null)
        {
            var runner = Runner.Value;
            File.WriteAllText(Path.Combine(FileHelper.ConfigDirectory, "wf" + workFlowKind + ".xml"),
                $"<Components><Component Kind=\"1\" Name=\"{component}\" Next=\"2\" OnError=\"3\" Attempts=\"3\">{config}</Component></Components>");
            var process = runner.CreateProcess(new MicroFlowInputProcess { Owner = 1, WorkFlowKind = workFlowKind, Document = document, Protocol = Guid.NewGuid(), InsertDate = DateTime.Now });
            if (parameters != null)
                process.Parameters.AddRange(parameters);
            return runner.Run(process, 0).Select(d => d.Process).ToList();
        }

        /// <summary>Puts a self-signed test certificate with its private key in Mono's CurrentUser/My store, once.</summary>
        public static void EnsureTestCertificate()
        {
            var found = CertificateLoader.LoadX509Certificate(CertificateName);
            if (found != null && found.HasPrivateKey)
                return;
            var script = "set -e; d=$(mktemp -d); cd $d; " +
                "openssl req -x509 -newkey rsa:2048 -nodes -keyout k.pem -out c.crt -days 3650 -subj '/CN=" + CertificateName + "'; " +
                "openssl pkcs12 -export -in c.crt -inkey k.pem -out t.pfx -passout pass:test -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1; " +
                "certmgr -add -c My c.crt; certmgr -importKey -c -p test My t.pfx; rm -rf $d";
            using (var process = Process.Start(new ProcessStartInfo("bash", "-c \"" + script + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                process.StandardOutput.ReadToEnd();
                process.StandardError.ReadToEnd();
                process.WaitForExit();
            }
        }
    }
}
