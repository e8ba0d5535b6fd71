using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Model.Config;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;

namespace MicroFlowOutside.Tests
{
    internal static class Steps
    {
        public const string CertificateName = "MicroFlow Test";

        public static ComponentBag Run(IComponent component, string config, string document, List<BagParameter> parameters = null)
        {
            var bag = new ComponentBag
            {
                InputProcess = new MicroFlowProcess { Document = document },
                ComponentConfig = new ComponentConfig { ComponentData = XElement.Parse(config) },
                Parameters = parameters ?? new List<BagParameter>(),
                LogHelper = LogManager.GetLog("MicroFlowOutside.Tests"),
                DefaultLogMessage = "[test]"
            };
            component.Execute(bag);
            return bag;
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
