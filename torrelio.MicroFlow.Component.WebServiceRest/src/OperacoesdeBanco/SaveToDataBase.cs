using torrelio.MicroFlow.Component.WebServiceRest.Util;
using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Data.Oracle;
using torrelio.MicroFlow.Data.SQLServer;
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Model.Process;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace torrelio.MicroFlow.Component.WebServiceRest.OperacoesdeBanco
{
    /// <summary>
    /// Persists and queries rows of TBReprocessBatch; every public entry point picks SQL Server or
    /// Oracle from the connection string, then delegates to a provider-specific private method.
    /// </summary>
    public class SaveToDataBase
    {
        /// <summary>
        /// Assigned only inside SaveToDatabase, so the other methods log through it only after
        /// SaveToDatabase has run on this instance; until then their "?." calls write nothing.
        /// </summary>
        private LogHelper _log;
        /// <summary>
        /// The parameters default1, dateTime and default2 are not read; the row is always inserted
        /// with attempt 1, status 2 and a next-query time of now plus 30 seconds.
        /// </summary>
        public void SaveToDatabase(string sendResponse, int default1, DateTime dateTime, int default2, ComponentBag bag)
        {
            // Captures the bag's logger for later calls on this instance; a null bag throws here
            // and lands in the catch, where bag.LogHelper throws again out of the method.
            this._log = bag.LogHelper;
            try
            {
                Utility util = new Utility();
                // The protocol is extracted from the raw response text before anything is written;
                // whatever Utility returns, including null or empty, is stored as the key.
                string protocolNumber = util.GetNumberProtocol(sendResponse);
                this._log?.Debug($"Salvando protocol: {protocolNumber}");
                string ConectionString = GetConectionString();

                this._log?.Debug($"Salvando registro na TBReprocessBatch: {protocolNumber}" );
                // Provider detection is a case-sensitive substring test: only an uppercase "DATA
                // SOURCE=" selects Oracle, so "Data Source=" in any other casing routes to SQL
                // Server.
                if (!ConectionString.Contains("DATA SOURCE="))
                {
                    // No existence check happens here; calling this twice for the same protocol
                    // inserts twice unless the table enforces uniqueness, and CheckProtocolExists
                    // only tests whether the count is above zero.
                    SaveInSQLserver(sendResponse, bag, protocolNumber);
                }
                else
                {
                    SaveInOracle(sendResponse, bag, protocolNumber);
                }




            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers cannot tell whether the row was
                // written.
                bag.LogHelper.Error("Erro ao inserir dados na tabela TBReprocessBatch: {0}", ex.Message);
            }
        }



        /// <summary>
        /// Verifica se o protocolo existe na tabela TBReprocessBatch que é a nossa tabela do processo.
        /// </summary>
        /// <param name="protocolNumber"></param>
        /// <param name="bag"></param>
        /// <returns></returns>
        public bool CheckProtocolExists(string protocolNumber, ComponentBag bag)
        {
            // Returns false both when no row matches and when the query fails, so a database error
            // reads as "protocol absent" and may lead the caller to insert again.
            try
            {
                string ConectionString = GetConectionString();

                this._log?.Debug("Verificando se a protocolos com esse numero na base");
                if (!ConectionString.Contains("DATA SOURCE="))
                {
                    return CheckProtocolExistsSqlServer(bag, protocolNumber);
                }
                else
                {
                    return CheckProtocolExistsOracl(bag, protocolNumber);
                }
            }
            catch (Exception ex)
            {
                // Log de erro
                bag.LogHelper.Error("Erro ao consulta dados na tabela TBReprocessBatch: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Verifica se o protocolo existe na tabela TBReprocessBatch do Cliente Oracle
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="protocolNumber"></param>
        /// <returns></returns>
        private bool CheckProtocolExistsOracl(ComponentBag bag, string protocolNumber)
        {
            // Any failure, including a connection error, is logged at Debug level only and
            // reported as false.
            try
            {
                string ConectionString = GetConectionString();
                OracleHelper oracleHelper = new OracleHelper(ConectionString);
                // COUNT(*) always yields one row, so the scalar is never null and Convert.ToInt32
                // sees a number; a count of 2 or more also returns true.
                string query = "SELECT COUNT(*) FROM TBReprocessBatch WHERE ProtocolNumber = :protocolNumber";
                // Unlike the SQL Server variant, a null protocol is passed as is; in Oracle "=
                // NULL" matches nothing, so the count is 0.
                OracleParameter parameter = new OracleParameter(":protocolNumber", OracleDbType.Varchar2) { Value = protocolNumber };

                object result = oracleHelper.ExecuteCommand(query, new[] { parameter });

                // Converte o resultado para inteiro e verifica se é maior que 0
                return Convert.ToInt32(result) > 0;
                
            }
            catch (Exception ex)
            {

                bag.LogHelper.Debug("Falha ao verificar se o protocolo existe no banco de dados Oracle: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Pega a conection string do application configurations
        /// </summary>
        /// <returns></returns>
        private static string GetConectionString()
        {
            // Read on every call rather than cached, so a change to
            // ApplicationManager.ConnectionString takes effect on the next operation.
            string ConectionString = ApplicationManager.ConnectionString;
            return ConectionString;
        }

        /// <summary>
        /// Verifica se o protocolo existe na tabela TBReprocessBatch do Cliente SQL server
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="protocolNumber"></param>
        /// <returns></returns>
        private bool CheckProtocolExistsSqlServer(ComponentBag bag, string protocolNumber)
        {
            try
            {
                // Null-guarded only for this log line; the catch below still dereferences bag and
                // throws if it is null.
                if (bag == null) { }
                else bag.LogHelper?.Debug($"Iniciando check no sql server");
                string ConectionString = GetConectionString();
                SQLHelper sqlHelper = new SQLHelper(ConectionString);
                string query = "SELECT COUNT(*) FROM TBReprocessBatch WHERE ProtocolNumber = @protocolNumber";
                // A null protocol becomes an empty string, so it is compared as '' instead of
                // NULL.
                SqlParameter parameter = new SqlParameter("@protocolNumber", SqlDbType.VarChar) { Value = protocolNumber ?? string.Empty };

                object result = sqlHelper.ExecuteCommand(query, new[] { parameter });

                // Converte o resultado para inteiro e verifica se é maior que 0
                return Convert.ToInt32(result) > 0;
            }
            catch (Exception ex)
            {

                bag.LogHelper.Debug("Falha ao verificar se o protocolo existe no banco de dados: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Passa os dados para ser inseridos na tabela TBReprocessBatch do Cliente Oracle
        /// </summary>
        /// <param name="sendResponse"></param>
        /// <param name="bag"></param>
        /// <param name="protocolNumber"></param>
        private static void SaveInOracle(string sendResponse, ComponentBag bag, string protocolNumber)
        {
            // A null bag throws at the Debug call below, before the try, so the exception reaches
            // SaveToDatabase's catch.
            string ConectionString = GetConectionString();
            bag.LogHelper.Debug("{0} Inicializando conexão Oracle", bag.DefaultLogMessage);
            OracleHelper oracleHelper = new OracleHelper(ConectionString);

            // Initial state of a new row: the first attempt is counted as 1, and status 2 is the
            // value the pending-list queries select.
            int numTentativas = 1; // Defina o número de tentativas aqui
            // Local clock time, not UTC; readers comparing ProxConsulta must use the same clock.
            DateTime proxConsulta = DateTime.Now.AddSeconds(30); // Exemplo: próxima consulta em 30 segundos
            int status = 2; // Exemplo de status

            try
            {
                string insertCommand = "INSERT INTO TBREPROCESSBATCH (PROTOCOLNUMBER, SENDRESPONSE, NUMTENTATIVAS, PROXCONSULTA, STATUS) VALUES (:PROTOCOLNUMBER, :SENDRESPONSE, :NUMTENTATIVAS, :PROXCONSULTA, :STATUS)";
                OracleParameter[] parameters = new OracleParameter[]
                {
                       new OracleParameter(":PROTOCOLNUMBER", OracleDbType.Varchar2) { Value = protocolNumber },
                       new OracleParameter(":SENDRESPONSE", OracleDbType.Clob) { Value = sendResponse },
                       new OracleParameter(":NUMTENTATIVAS", OracleDbType.Int32) { Value = numTentativas },
                       new OracleParameter(":PROXCONSULTA", OracleDbType.TimeStamp) { Value = proxConsulta },
                       new OracleParameter(":STATUS", OracleDbType.Int32) { Value = status }
                };

                // Written with ExecuteCommand, while the SQL Server path uses ExecuteNonQuery; the
                // result is discarded, so the affected row count is not checked.
                oracleHelper.ExecuteCommand(insertCommand, parameters);

            }
            catch (Exception ex)
            {
                bag.LogHelper.Error("Erro ao inserir dados na tabela TBReprocessBatch: {0}", ex.Message);
            }
        }


        /// <summary>
        /// Passa os dados para ser inseridos na tabela TBReprocessBatch do Cliente SQLSERVER
        /// </summary>
        /// <param name="sendResponse"></param>
        /// <param name="bag"></param>
        /// <param name="protocolNumber"></param>
        private static void SaveInSQLserver(string sendResponse, ComponentBag bag, string protocolNumber)
        {
            // This guard only covers the next line; the unguarded bag.LogHelper call two lines
            // down throws on a null bag.
            if (bag == null) { }
            else bag.LogHelper?.Debug($"Iniciando Inserte Sqlseerver");
            string ConectionString = GetConectionString();
            bag.LogHelper.Debug("{0} Inicializando conexão SqlServer", bag.DefaultLogMessage);
            SQLHelper sqlHelper = new SQLHelper(ConectionString);

            int numTentativas = 1; // Defina o número de tentativas aqui
            DateTime proxConsulta = DateTime.Now.AddSeconds(30); // Exemplo: próxima consulta em 30 segundos
            int status = 2; // Exemplo de status

            try
            {
                string insertCommand = "INSERT INTO TBReprocessBatch (ProtocolNumber, SendResponse, NumTentativas, ProxConsulta, Status) VALUES (@protocolNumber, @sendResponse, @numTentativas, @proxConsulta, @status)";
                SqlParameter[] parameters =
                {
                    new SqlParameter("@protocolNumber", SqlDbType.VarChar) { Value = protocolNumber },
                    new SqlParameter("@sendResponse", SqlDbType.VarChar) { Value = sendResponse },
                    new SqlParameter("@numTentativas", SqlDbType.Int) { Value = numTentativas },
                    new SqlParameter("@proxConsulta", SqlDbType.DateTime) { Value = proxConsulta },
                    new SqlParameter("@status", SqlDbType.Int) { Value = status }
                };

                sqlHelper.ExecuteNonQuery(insertCommand, parameters);

            }
            catch (Exception ex)
            {
                // Insert failures stop here; SaveToDatabase's own catch sees no exception and logs
                // nothing further.
                bag.LogHelper.Error("Erro ao inserir dados na tabela TBReprocessBatch: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Busca lista de protocolos com status igual a 2 na tabela TBReprocessBatch
        /// Essa lista é de documentos que ainda não foram consultados e precisa ser reprocessado
        /// </summary>
        /// <param name="bag"></param>
        /// <returns></returns>
        public List<string> GetDocumentosComStatus2(ComponentBag bag)
        {
            // Returns an empty list both when no row is pending and when the query fails, so
            // callers cannot tell the two apart.
            try
            {
                string ConectionString = GetConectionString();

                this._log?.Debug("Buscando documentos com Status 2 na TbProcessBatch");
                if (!ConectionString.Contains("DATA SOURCE="))
                {
                    return GetDocumentosComStatus2SqlServer(bag);
                }
                else
                {
                    return GetDocumentosComStatus2Oracle(bag);
                }
            }
            catch (Exception ex)
            {
                // Log de erro
                bag.LogHelper.Error("Erro ao consulta dados na tabela TBReprocessBatch: {0}", ex.Message);
                return new List<string>();
            }
        }

        /// <summary>
        /// Busca lista de protocolos com status igual a 2 na tabela TBReprocessBatch
        /// Essa lista é de documentos que ainda não foram consultados e precisa ser reprocessado
        /// </summary>
        /// <param name="bag"></param>
        /// <returns></returns>
        private List<string> GetDocumentosComStatus2Oracle(ComponentBag bag)
        {
            // Lista para armazenar os protocolos retornados
            List<string> documentosComStatus2 = new List<string>();

            try
            {
                string ConectionString = GetConectionString();


                // Inicializa o OracleHelper
                OracleHelper oracleHelper = new OracleHelper(ConectionString);

                // Comando SQL para Oracle
                string query = "SELECT PROTOCOLNUMBER FROM TBREPROCESSBATCH WHERE STATUS = 2";

                // Executa a query e obtém um OracleDataReader
                OracleDataReader reader = oracleHelper.ExecuteDataReader(query, null);

                // Itera sobre os resultados retornados
                while (reader.Read())
                {
                    // A NULL PROTOCOLNUMBER becomes an empty string via DBNull.ToString, not null,
                    // and is still added to the list.
                    string protocolNumber = reader["PROTOCOLNUMBER"].ToString();
                    documentosComStatus2.Add(protocolNumber); // Adiciona o protocolo à lista
                }

                reader.Close();

            }
            catch (Exception ex)
            {
                // Log de erro
                bag.LogHelper.Debug("Falha ao recuperar os protocolos com status 2 da base de dados Oracle: {0}", ex.Message);
            }

            // On error the rows read before the failure are still returned, so the list may be
            // partial.
            return documentosComStatus2; // Retorna a lista de protocolos com status 2
        }


        /// <summary>
        /// Busca lista de protocolos com status igual a 2 na tabela TBReprocessBatch
        /// Essa lista é de documentos que ainda não foram consultados e precisa ser reprocessado
        /// </summary>
        /// <param name="bag"></param>
        /// <returns></returns>
        private List<string> GetDocumentosComStatus2SqlServer(ComponentBag bag)
        {
            // Lista para armazenar os protocolos retornados
            List<string> documentosComStatus2 = new List<string>();

            try
            {
                string ConectionString = GetConectionString();


                // Inicializa o SQLHelper
                SQLHelper sqlHelper = new SQLHelper(ConectionString);

                // Comando SQL
                string query = "SELECT ProtocolNumber FROM TBReprocessBatch WHERE Status = 2";

                // Executa a query e obtém um SqlDataReader
                SqlDataReader reader = sqlHelper.ExecuteDataReader(query, null);

                // Itera sobre os resultados retornados
                while (reader.Read())
                {
                    // As in the Oracle version, a NULL ProtocolNumber is added as an empty string.
                    string protocolNumber = reader["ProtocolNumber"].ToString();
                    documentosComStatus2.Add(protocolNumber); // Adiciona o protocolo à lista
                }

                reader.Close();

            }
            catch (Exception ex)
            {
                // Log de erro
                bag.LogHelper.Debug("Falha ao recuperar os protocolos com status 2 da base de dados: {0}", ex.Message);
            }

            return documentosComStatus2; // Retorna a lista de protocolos com status 2
        }


        /// <summary>
        /// Busca o número de tentativas na tabela TBReprocessBatch com o protocolo passado na query
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="protocolo"></param>
        /// <returns></returns>
        public int GetNumTentativas(string protocolo, ComponentBag bag)
        {
            // Every failure path in this method and its helpers yields 1, the same value a freshly
            // inserted row holds, so an error looks like a first attempt.
            try
            {
                string ConectionString = GetConectionString();

                this._log?.Debug("Buscando numero de tentativas na TbProcessBatch");
                if (!ConectionString.Contains("DATA SOURCE="))
                {
                    return GetNumTentativasSqlServer(protocolo, bag);
                }
                else
                {
                    return GetNumTentativasOracle(protocolo, bag);
                }
            }
            catch (Exception ex)
            {
                // Log de erro
                bag.LogHelper.Error("Erro ao consulta dados na tabela TBReprocessBatch: {0}", ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// Busca o número de tentativas na tabela TBReprocessBatch com o protoco passado na query para cliente Oracle
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="protocolo"></param>
        /// <returns></returns>
        private int GetNumTentativasOracle(string protocolo, ComponentBag bag)
        {
            // Valor padrão de tentativas se não encontrado ou erro ocorrer
            int numTentativas = 1;

            try
            {
                // Obtém a string de conexão
                string conectionString = GetConectionString();
                // Inicializa o OracleHelper com a string de conexão
                OracleHelper oracleHelper = new OracleHelper(conectionString);
                // Comando SQL para obter NumTentativas
                string query = "SELECT NUMTENTATIVAS FROM TBREPROCESSBATCH WHERE PROTOCOLNUMBER = :PROTOCOLO";
                OracleParameter parametro = new OracleParameter(":PROTOCOLO", OracleDbType.Varchar2) { Value = protocolo };

                // Executa o comando e obtém o resultado
                object result = oracleHelper.ExecuteCommand(query, new[] { parametro });

                // Converte o resultado para int, se não for DBNull
                if (result != null && result != DBNull.Value)
                {
                    numTentativas = Convert.ToInt32(result);
                }
            }
            catch (Exception ex)
            {
                // Log de erro
                bag.LogHelper.Error("Erro ao obter o número de tentativas para o protocolo {0} da base de dados Oracle: {1}", protocolo, ex.Message);
            }

            return numTentativas; // Retorna o número de tentativas
        }



        /// <summary>
        /// Busca o número de tentativas na tabela TBReprocessBatch com o protoco passado na query para cliente SQLSERVER
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="protocolo"></param>
        /// <returns></returns>
        private int GetNumTentativasSqlServer(string protocolo, ComponentBag bag)
        {
            // Valor padrão de tentativas se não encontrado ou erro ocorrer
            int numTentativas = 1;

            try
            {
                // Obtém a string de conexão
                string conectionString = GetConectionString();
                // Inicializa o SQLHelper com a string de conexão
                SQLHelper sqlHelper = new SQLHelper(conectionString);
                // Comando SQL para obter NumTentativas
                string query = "SELECT NumTentativas FROM TBReprocessBatch WHERE ProtocolNumber = @protocolo";
                // A null protocol is bound as is and matches no row, so the default 1 is returned.
                SqlParameter parametro = new SqlParameter("@protocolo", SqlDbType.VarChar) { Value = protocolo };

                // Executa o comando e obtém o resultado
                object result = sqlHelper.ExecuteCommand(query, new[] { parametro });

                // Converte o resultado para int, se não for DBNull
                if (result != null && result != DBNull.Value)
                {
                    numTentativas = Convert.ToInt32(result);
                }
            }
            catch (Exception ex)
            {
                // Log de erro
                bag.LogHelper.Error("Erro ao obter o número de tentativas para o protocolo {0} da base de dados SQL Server: {1}", protocolo, ex.Message);
            }

            return numTentativas; // Retorna o número de tentativas
        }
    }
}
