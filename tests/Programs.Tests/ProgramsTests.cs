/*
 * Runs several console programs in-process by invoking their assembly entry points with string
 * arguments, each against files in a fresh temp folder. Tests reach each assembly through a type
 * it defines, or by name when no type is used. They check return codes and the files the programs
 * write or change. The process test starts a real child process and always kills it, so the
 * process lookup has something to find.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace Programs.Tests
{
    public class ProgramsTests
    {
        /// <summary>
        /// Main's arguments go as one string array wrapped in the invoke array; the boxed return
        /// value is compared with ints, so these programs need an int-returning Main where it is
        /// checked.
        /// </summary>
        private static object RunMain(Assembly program, params string[] args)
        {
            return program.EntryPoint.Invoke(null, new object[] { args });
        }

        private static string NewFolder()
        {
            // The folder name is a 32-digit GUID, so runs never share files; folders are not
            // removed afterwards.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        [Fact]
        public void WriteCryptography_WritesBase64ThatDecryptsBack_AndFailsWithoutSeparator()
        {
            string output = Path.Combine(NewFolder(), "out.txt");
            Assembly program = typeof(WriteCryptographyToTextFile.CryptographyHelper).Assembly;

            // The written text decrypts to the first argument and the text before § joined by a
            // space, while the part after § is the output path.
            Assert.Equal(0, RunMain(program, "secret", "text§" + output));

            string written = File.ReadAllText(output);
            // FromBase64String throws FormatException on anything that is not Base64, so this line
            // alone checks the format.
            Convert.FromBase64String(written);
            Assert.Equal("secret text", new WriteCryptographyToTextFile.CryptographyHelper().Decrypt(written));
            // An argument without § makes the program return 1 and write nothing.
            Assert.Equal(1, RunMain(program, "no-separator"));
        }

        [Fact]
        public void RestoreWebConfig_PutsBackupSettingsIntoApiAndAuth()
        {
            string root = NewFolder();
            foreach (string site in new[] { "PublishOutput_API", "PublishOutput_Auth" })
            {
                Directory.CreateDirectory(Path.Combine(root, site));
                File.WriteAllText(Path.Combine(root, site, "Web.config"),
                    "<configuration><appSettings><add key=\"k\" value=\"published\" /></appSettings><system.web /></configuration>");
                File.WriteAllText(Path.Combine(root, site, "Web-backup.config.bkp"),
                    "<configuration><appSettings><add key=\"k\" value=\"" + site + "\" /></appSettings>" +
                    "<connectionStrings><add name=\"db\" connectionString=\"cs-" + site + "\" /></connectionStrings></configuration>");
            }

            // The root folder is the only argument; both site folders inside it are changed.
            RunMain(typeof(UpdateConfigVersion2150.Utils).Assembly, root);

            foreach (string site in new[] { "PublishOutput_API", "PublishOutput_Auth" })
            {
                XElement config = XElement.Load(Path.Combine(root, site, "Web.config"));
                // appSettings and connectionStrings come from each site's own backup, while
                // system.web from the published file is kept.
                Assert.Equal(site, (string)config.Element("appSettings").Element("add").Attribute("value"));
                Assert.Equal("cs-" + site, (string)config.Element("connectionStrings").Element("add").Attribute("connectionString"));
                Assert.NotNull(config.Element("system.web"));
            }
        }

        [Fact]
        public void ProcessSample_ReturnsOneForARunningProcessAndZeroOtherwise()
        {
            // Loaded by name because the test uses no type from that assembly.
            Assembly program = Assembly.Load("ProcessSample");
            using (Process sleep = Process.Start(new ProcessStartInfo("sleep", "30") { UseShellExecute = false }))
            {
                try
                {
                    // The child is only named "sleep" once it has run exec; wait for that first.
                    for (int i = 0; i < 50 && Process.GetProcessesByName("sleep").Length == 0; i++)
                        System.Threading.Thread.Sleep(100);
                    // A return of 1 means a process named "sleep" is running.
                    Assert.Equal(1, RunMain(program, "sleep"));
                }
                finally
                {
                    // Killed in finally so the child does not outlive a failed assertion.
                    sleep.Kill();
                }
            }
            // A name with a fresh GUID cannot match a running process, so 0 is expected.
            Assert.Equal(0, RunMain(program, "no-such-process-" + Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public void UpdateLicense_WritesTheLicenceCodePlaceholder()
        {
            string folder = NewFolder();
            string path = Path.Combine(folder, "global.config");
            File.WriteAllText(path,
                "<GeneralConfiguration><DbProviderType>PostgreSQL</DbProviderType><LicenseCode>old</LicenseCode></GeneralConfiguration>");

            // The folder is the only argument; the program rewrites global.config inside it.
            RunMain(typeof(UpdateLicenseMap4Connect.Model.GeneralConfiguration).Assembly, folder);

            XElement config = XElement.Parse(File.ReadAllText(path));
            // LicenseCode becomes the literal text <LICENSE_CODE>, stored escaped in the XML,
            // while the other elements such as DbProviderType keep their values.
            Assert.Equal("<LICENSE_CODE>", (string)config.Element("LicenseCode"));
            Assert.Equal("PostgreSQL", (string)config.Element("DbProviderType"));
        }
    }
}
