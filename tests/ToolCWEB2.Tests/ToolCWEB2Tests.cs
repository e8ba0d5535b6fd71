/*
 * Runs the compiled tool as a separate mono process against a temporary folder that each test
 * builds: a file-backed Mono registry entry with an IIS major version of 10, an
 * applicationHost.config path, and a SystemRoot whose aspnet_regiis.exe is a shell script that
 * appends its arguments to a text file. Each test passes a set of switches to Run, then reads the
 * application paths from the config or the arguments the script recorded. xUnit creates a new
 * instance for each test, so every test gets its own folder, and Dispose removes it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace ToolCWEB2.Tests
{
    /// <summary>
    /// Runs ToolCWEB2.exe under mono with /s (no window, no display needed) against the IIS stand-in:
    /// a Mono registry that says IIS 10 is installed, the stand-in's applicationHost.config and a fake
    /// %SystemRoot% whose aspnet_regiis.exe records its arguments.
    /// </summary>
    public class ToolCWEB2Tests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps the tests' folders apart.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "toolcweb2-" + Guid.NewGuid().ToString("N"));
        private string Config => Path.Combine(_dir, "applicationHost.config");
        private string RegiisCalls => Path.Combine(_dir, "regiis.txt");

        public ToolCWEB2Tests()
        {
            // Mono's file-backed registry maps HKLM\SOFTWARE\Microsoft\InetStp to this folder's
            // values.xml; Run with iis7 false points it at a folder that does not exist, so the
            // key is absent.
            var inetStp = Path.Combine(_dir, "registry", "LocalMachine", "software", "microsoft", "inetstp");
            Directory.CreateDirectory(inetStp);
            File.WriteAllText(Path.Combine(inetStp, "values.xml"), "<values><value name=\"MajorVersion\" type=\"int\">10</value></values>");
            var framework = Path.Combine(_dir, "win", "Microsoft.NET", "Framework", "v2.0.50727");
            Directory.CreateDirectory(framework);
            var regiis = Path.Combine(framework, "aspnet_regiis.exe");
            // The script appends each call's arguments as one line to RegiisCalls; chmod makes it
            // executable so the tool can start it.
            File.WriteAllText(regiis, "#!/bin/sh\necho \"$@\" >> '" + RegiisCalls + "'\n");
            Process.Start("chmod", "+x \"" + regiis + "\"").WaitForExit();
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        private int Run(string args, bool iis7 = true)
        {
            // MainModule is the mono binary running the tests; the tool's assembly path comes from
            // its CodeBase URI and is quoted as the first argument.
            var psi = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, // the mono running the tests
                "\"" + new Uri(typeof(Program).Assembly.CodeBase).LocalPath + "\" " + args) { UseShellExecute = false };
            // MONO_IOMAP=all lets the tool's Windows-style paths resolve on a case-sensitive file
            // system.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MWA_APPLICATIONHOST_CONFIG"] = Config;
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(_dir, iis7 ? "registry" : "no-registry");
            psi.EnvironmentVariables["SystemRoot"] = Path.Combine(_dir, "win");
            using (var process = Process.Start(psi))
            {
                // A run that passes 60 seconds fails the test instead of hanging it.
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }

        private string[] Applications() =>
            File.Exists(Config) ? XDocument.Load(Config).Descendants("application").Select(a => (string)a.Attribute("path")).ToArray() : new string[0];

        private string WaitForRegiis()
        {
            // Polls for up to about 10 seconds (100 tries of 100 ms) because the tool may return
            // before the script writes its file; if the file is still missing, ReadAllText throws.
            for (int i = 0; i < 100 && !File.Exists(RegiisCalls); i++) Thread.Sleep(100);
            return File.ReadAllText(RegiisCalls).Trim();
        }

        [Fact]
        public void CreateThenDelete_AddsAndRemovesTheApplication()
        {
            var folder = Path.Combine(_dir, "Loja");
            Assert.Equal(0, Run("/s /alias:Loja /folderpath:" + folder));
            Assert.True(Directory.Exists(folder));
            var app = XDocument.Load(Config).Descendants("application").Single(a => (string)a.Attribute("path") == "/Loja");
            Assert.Equal(folder, (string)app.Element("virtualDirectory").Attribute("physicalPath"));

            // /d wins over creation even with /folderpath given; switches ignore case.
            Assert.Equal(0, Run("/S /D /alias:Loja /folderpath:" + folder));
            // After the delete only the root application "/" remains.
            Assert.Equal(new[] { "/" }, Applications());
        }

        [Fact]
        public void RegiisSwitches_WinOverDeleteInTheirOrder()
        {
            Run("/s /alias:Loja /folderpath:" + Path.Combine(_dir, "Loja"));

            Run("/s /d /ASPNET2 /alias:Lo\\\"ja"); // the tool drops the quote
            // The delete is recorded as aspnet_regiis with -sn on the site path, so the regiis
            // switch runs instead of removing the application from the config.
            Assert.Equal("-sn W3SVC/1/Root/Loja", WaitForRegiis());
            // Deleting the record makes the next wait see only the next call's arguments.
            File.Delete(RegiisCalls);

            Run("/s /d /aspnet2 /i /alias:Loja");
            // When /i and /d are both given, only -i is recorded, and the application stays in the
            // config.
            Assert.Equal("-i", WaitForRegiis());
            Assert.Contains("/Loja", Applications());
        }

        [Fact]
        public void BelowIis7_CreateGoesThroughAdsiAndLeavesTheStandInAlone()
        {
            // Without the IIS version key the tool takes its older path; it still creates the
            // folder but never writes the config.
            Assert.Equal(0, Run("/s /alias:Loja /folderpath:" + Path.Combine(_dir, "Loja"), iis7: false));
            Assert.True(Directory.Exists(Path.Combine(_dir, "Loja")));
            Assert.False(File.Exists(Config));
        }
    }
}
