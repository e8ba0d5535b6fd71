/*
 * Encrypts text given on the command line and writes the result to a file. It returns exit code 0
 * on success, or 1 after logging the failure to the Windows event log. The arguments are rejoined
 * with spaces and then split on '§' into the content and the target path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace WriteCryptographyToTextFile
{
    class Program
    {
        static int Main(string[] args)
        {
            string parameters = GetParameters(args);
            // For example, the arguments "hello" and "world§out.txt" join to "hello world§out.txt"
            // and split into "hello world" and "out.txt". Any parts after the second are ignored.
            string[] lstParameters = BuildParameterList(parameters);
            try
            {
                CryptographyHelper cryptographyHelper = new CryptographyHelper();
                string cryptographedContent = cryptographyHelper.Encrypt(lstParameters[0]);

                // Without a '§', the list has one entry, so this index throws and the catch
                // returns 1. An existing target file is overwritten.
                File.WriteAllText(lstParameters[1], cryptographedContent);

                return 0;
            }
            catch (Exception ex)
            {
                WriteMessageOnEventViewer($"Erro ao criptografar conteúdo. Erro: {ex}", EventLogEntryType.Error);
                return 1;
            }
        }

        private static string GetParameters(string[] args)
        {
            string parameters = string.Empty;
            foreach (string item in args)
                parameters += item + " ";

            return parameters.TrimEnd(' ');
        }
        private static string[] BuildParameterList(string parameters)
        {
            return parameters.Split('§');
        }

        # region Event Viewer Log
        public static void WriteMessageOnEventViewer(string message, EventLogEntryType eventType)
        {
            EventLog log = new EventLog();
            log.Source = "WriteCryptographyToTextFile.exe";
            log.WriteEntry(message, eventType);
        }
        # endregion Event Viewer Log
    }
}
