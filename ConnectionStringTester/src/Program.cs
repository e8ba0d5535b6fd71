/*
 * Checks one database connection string given on the command line and reports the result through
 * the exit code. Main rebuilds the argument text and splits it into a provider name and a
 * connection string. TestConnection then opens and closes a connection through the matching helper
 * and treats any exception as failure.
 */
using System;
using System.Threading;

namespace ConnectionStringTester
{
    class Program
    {
        /*
        *  TestConnectionTest
        *  
        *  Parameters:
        *  
        *  ExampleSQLServer =
        *       SQLServer§<connection string>
        *       
        *  ExampleOracle =
        *       Oracle§<connection string>
        *       
        *  Exit code: 0 = Success 1 = Failed
        */
        static int Main(string[] args)
        {
            Console.WriteLine(string.Format("Validando a conexão..."));

            var parameterList = GetParameters(args);
            var parameter = BuildParameterList(parameterList);

            if (!TestConnection(parameter[0], parameter[1]))
            {
                Thread.Sleep(1500);
                return 1;
            }

            return 0;
        }

        private static string GetParameters(string[] args)
        {
            string parameters = string.Empty;

            // The shell splits on spaces, so rejoining with single spaces restores a string like
            // Data Source=x; User Id=y, plus one trailing space.
            for (int i = 0; i < args.Length; i++)
            {
                var item = args[i];
                parameters += item + " ";
            }

            return parameters;
        }

        private static string[] BuildParameterList(string parameters)
        {
            // SQLServer§Server=a;Database=b becomes SQLServer and Server=a;Database=b with its
            // trailing space; Main reads only the first two parts.
            return parameters.Split('§');
        }

        public static bool TestConnection(string provider, string connectionString)
        {
            try
            {
                // ToUpper makes the match case-insensitive, so sqlserver or Oracle both select a
                // helper.
                switch (provider.ToUpper())
                {
                    case "SQLSERVER":

                        var sql = new SQLHelper(connectionString);
                        sql.CloseConnection();
                        break;

                    case "ORACLE":

                        var oracle = new OracleHelper(connectionString);
                        oracle.CloseConnection();
                        break;

                    default:
                        Console.WriteLine(string.Format("Provedor desconhecido '{0}'", provider));
                        return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("Erro de conexão. Erro '{0}'", ex.Message));
                return false;
            }

            return true;
        }
    }
}
