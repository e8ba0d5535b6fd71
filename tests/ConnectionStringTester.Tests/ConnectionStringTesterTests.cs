/*
 * Runs the connection-testing program's entry point in-process with command-line style arguments:
 * a provider name and a connection string joined by '§'. It checks the exit code and printed
 * messages for a good connection, a bad password, an unreachable server and an unknown provider.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace ConnectionStringTester.Tests
{
    // Runs the program's Main as the command line does. The Oracle connection string points at the local
    // PostgreSQL that .ci/run starts (role and database "oracletest"); ORACLE_TEST_CONNECTION overrides it.
    public class ConnectionStringTesterTests
    {
        private static readonly string OracleConnection =
            Environment.GetEnvironmentVariable("ORACLE_TEST_CONNECTION")
            ?? "Data Source=localhost:5432/oracletest;User Id=oracletest;Password=oracletest";

        /// <summary>
        /// Console.Out is process-wide, so it is swapped only for the call and restored in finally,
        /// which also captures the output when Main throws.
        /// </summary>
        private static int Run(out string output, params string[] args)
        {
            TextWriter console = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                return (int)typeof(OracleHelper).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
                output = writer.ToString();
            }
        }

        [Fact]
        public void Oracle_OpensAndCloses_WhenTheShellSplitTheConnectionString()
        {
            string output;
            // Splitting on spaces gives Main the pieces a shell would, e.g. "User" and
            // "Id=oracletest;...", and exit code 0 expects Main to rejoin them.
            Assert.Equal(0, Run(out output, ("Oracle§" + OracleConnection).Split(' ')));
            Assert.DoesNotContain("Erro de conexão", output);
        }

        [Fact]
        public void Oracle_WrongPassword_ExitsOneWithTheError()
        {
            string output;
            // "Password=oracletest" becomes "Password=wrong-password", and the rest of the string
            // stays as it was.
            string wrong = Regex.Replace(OracleConnection, "Password=[^;]*", "Password=wrong-password");

            Assert.Equal(1, Run(out output, "Oracle§" + wrong));
            Assert.Contains("Erro de conexão. Erro '", output);
        }

        [Fact]
        public void SqlServer_AbsentServer_ExitsOne()
        {
            string output;
            // Nothing listens on port 1 of the loopback address, and Connect Timeout=2 keeps the
            // failure short.
            Assert.Equal(1, Run(out output, "SQLServer§Server=127.0.0.1,1;Database=x;User Id=sa;Password=x;Connect Timeout=2"));
            Assert.Contains("Erro de conexão. Erro '", output);
        }

        [Fact]
        public void UnknownProvider_ExitsOne()
        {
            string output;
            Assert.Equal(1, Run(out output, "Oracel§" + OracleConnection));
            Assert.Contains("Provedor desconhecido 'Oracel'", output);
        }
    }
}
