/*
 * Restores the appSettings and connectionStrings sections of the API and Auth Web.config files
 * from backup copies. Main builds four paths under the folder given as its first argument. For
 * each project, but only when both the backup and the current Web.config exist, it strips those
 * sections from the current file, appends the backup's sections and overwrites Web.config. API is
 * handled before Auth; any exception ends the run, prints its message and sets exit code 1.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace UpdateConfigVersion2150
{
    internal class Program
    {
        /// <summary>
        /// Set once in Main from args[0]; each backup is named Web-backup.config.bkp and sits
        /// beside its Web.config.
        /// </summary>
        private static string _configApiPathBackup;
        private static string _configAuthPathBackup;
        private static string _configApiPath;
        private static string _configAuthPath;
        private static string _path;

        private static void Main(string[] args)
        {
            try
            {
                // args[0] must be the folder holding PublishOutput_API and PublishOutput_Auth; a
                // missing argument throws and is reported by the catch below with a failure exit code.
                _path = args[0];
                _configApiPathBackup = System.IO.Path.Combine(_path, "PublishOutput_API", "Web-backup.config.bkp");
                _configAuthPathBackup = System.IO.Path.Combine(_path, "PublishOutput_Auth", "Web-backup.config.bkp");
                _configApiPath = System.IO.Path.Combine(_path, "PublishOutput_API", "Web.config");
                _configAuthPath = System.IO.Path.Combine(_path, "PublishOutput_Auth", "Web.config");

                Console.WriteLine("Path: {0}", _path);

                if (File.Exists(_configApiPathBackup) && File.Exists(_configApiPath))
                {
                    var oldContent = System.IO.File.ReadAllText(_configApiPathBackup);
                    XElement config = XElement.Parse(System.IO.File.ReadAllText(_configApiPath));
                    // DescendantsAndSelf matches at any depth, so every appSettings or
                    // connectionStrings element in the tree is removed.
                    config.DescendantsAndSelf("appSettings").Remove();
                    config.DescendantsAndSelf("connectionStrings").Remove();

                    XElement oldEntries = XElement.Parse(oldContent);
                    var appSettings = oldEntries.DescendantsAndSelf("appSettings");
                    var connectionStrings = oldEntries.DescendantsAndSelf("connectionStrings");
                    // The sections become the last children of the root, so their place can differ
                    // from the original; if the backup has none, the file ends up without them.
                    config.Add(appSettings);
                    config.Add(connectionStrings);
                    // ToString writes only the root element, so an XML declaration in the original
                    // file is not written back.
                    System.IO.File.WriteAllText(_configApiPath, config.ToString());
                }
                // Runs even when the API files are absent, but not after an exception in the API
                // block.
                if (File.Exists(_configAuthPathBackup) && File.Exists(_configAuthPath))
                {

                    var oldContent = System.IO.File.ReadAllText(_configAuthPathBackup);
                    XElement config = XElement.Parse(System.IO.File.ReadAllText(_configAuthPath));
                    config.DescendantsAndSelf("appSettings").Remove();
                    config.DescendantsAndSelf("connectionStrings").Remove();

                    XElement oldEntries = XElement.Parse(oldContent);
                    var appSettings = oldEntries.DescendantsAndSelf("appSettings");
                    var connectionStrings = oldEntries.DescendantsAndSelf("connectionStrings");
                    config.Add(appSettings);
                    config.Add(connectionStrings);
                    System.IO.File.WriteAllText(_configAuthPath, config.ToString());
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Error: {0}", e.Message);
                // Setting ExitCode lets Main return normally while still reporting failure.
                Environment.ExitCode = 1;
            }
        }
    }
}
