using torrelio.MicroFlow.Core.Manager;
using torrelio.MicroFlow.Data.Oracle;
using torrelio.MicroFlow.Data.SQLServer;
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Model.Process;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Data;
using System.Data.SqlClient;

namespace torrelio.MicroFlow.Component.WebServiceRest.OperacoesdeBanco
{
    /// <summary>
    /// Writes status, retry-time and attempt changes to TBReprocessBatch and error messages to
    /// tbdocuments; like SaveToDataBase, every dispatcher chooses the provider with a
    /// case-sensitive "DATA SOURCE=" test.
    /// </summary>
    public class UpdateToDataBase
    {
        /// <summary>
        /// Never assigned in this class, so any "_log?." call would be a no-op.
        /// </summary>
        private LogHelper _log;

        private static string GetConectionString()
        {
            try
            {
                string ConectionString = ApplicationManager.ConnectionString;
                return ConectionString;
            }
            catch (Exception)
            {

                // The rethrow preserves the original stack trace; the method behaves as if no try
                // were present.
                throw;
            }
        }

        /// <summary>
        /// Atualiza a data de próxima consulta com mais 30s e o número de tentativas com mais 1. Utilizado no componente WSXMLRetryConsult
        /// </summary>
        /// <param name="protocolNumber"></param>
        /// <param name="status"></param>
        /// <param name="bag"></param>
        public void UpdateNextConsultationTimeAndAttempt(string protocolNumber, int status, ComponentBag bag, DateTime now)
        {
            try
            {
                if (bag == null) { }
                else bag.LogHelper?.Debug($"Iniciando UpdateNextConsultationTimeAndAttempt");
                string ConectionString = GetConectionString();

                // Exceptions from both provider methods propagate here, because they have no catch
                // of their own.
                if (!ConectionString.Contains("DATA SOURCE="))
                {
                    UpdateNextConsultationTimeAndAttemptSqlServer(status, now, bag, protocolNumber);
                }
                else
                {
                    UpdateNextConsultationTimeAndAttemptOracle(status, now, bag, protocolNumber);
                }

            }
            catch (Exception ex)
            {
                if (bag == null) { }
                else bag.LogHelper?.Error("Erro ao inserir dados na tabela TBReprocessBatch UpdateNextConsultationTimeAndAttempt: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Atualiza a data de próxima consulta com mais 30s e o número de tentativas com mais 1 na tabela TBReprocessBatch. Utilizado no componente WSXMLRetryConsult para clientes Oracle
        /// </summary>
        /// <param name="newAttempt"></param>
        /// <param name="nextConsultationTime"></param>
        /// <param name="bag"></param>
        /// <param name="protocolNumber"></param>
        public void UpdateNextConsultationTimeAndAttemptOracle(int newAttempt, DateTime nextConsultationTime, ComponentBag bag, string protocolNumber)
        {
            // Atualize no banco de dados:
            string ConectionString = GetConectionString();
            OracleHelper oracleHelper = new OracleHelper(ConectionString);

            // Atualização do próximo tempo de consulta e tentativa
            nextConsultationTime = DateTime.Now.AddSeconds(30); // Próxima consulta em 30 segundos
            string updateCommand = "UPDATE TBReprocessBatch SET NUMTENTATIVAS = :NUMTENTATIVAS, PROXCONSULTA = :PROXCONSULTA WHERE PROTOCOLNUMBER = :PROTOCOLNUMBER";
            OracleParameter[] parameters = new OracleParameter[]
            {
                new OracleParameter(":NUMTENTATIVAS", OracleDbType.Int32) { Value = newAttempt },
                new OracleParameter(":PROXCONSULTA", OracleDbType.Date) { Value = nextConsultationTime },
                new OracleParameter(":PROTOCOLNUMBER", OracleDbType.Varchar2) { Value = protocolNumber }
            };
            oracleHelper.ExecuteCommand(updateCommand, parameters);
        }

        /// <summary>
        /// Atualiza a data de próxima consulta com mais 30s e o número de tentativas com mais 1 na tabela TBReprocessBatch. Utilizado no componente WSXMLRetryConsult para clientes SQLSERVER
        /// </summary>
        /// <param name="newAttempt"></param>
        /// <param name="nextConsultationTime"></param>
        /// <param name="bag"></param>
        /// <param name="protocolNumber"></param>
        public void UpdateNextConsultationTimeAndAttemptSqlServer(int newAttempt, DateTime nextConsultationTime, ComponentBag bag, string protocolNumber)
        {
            // Atualize no banco de dados:
            string ConectionString = GetConectionString();
            SQLHelper sqlHelper = new SQLHelper(ConectionString);

            // Atualização do próximo tempo de consulta e tentativa
            string updateCommand = "UPDATE TBReprocessBatch SET NumTentativas = @numTentativas, ProxConsulta = @proxConsulta WHERE ProtocolNumber = @protocolNumber";
            SqlParameter[] parameters =
            {
                    new SqlParameter("@numTentativas", SqlDbType.Int) { Value = newAttempt },
                    new SqlParameter("@proxConsulta", SqlDbType.DateTime) { Value = nextConsultationTime },
                    new SqlParameter("@protocolNumber", SqlDbType.VarChar) { Value = protocolNumber }
                };
            // Uses ExecuteCommand rather than ExecuteNonQuery; the helper's return value is
            // ignored.
            sqlHelper.ExecuteCommand(updateCommand, parameters);
        }

        /// <summary>
        /// Atualiza o status para 1 na TbDocuments para clientes Oracle. Utilizado no componente WSXMLRetryConsult
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        public void UpdateStatusForErrorTbDocumentsOracle(string protocol, ComponentBag bag, string iDevento)
        {
            try
            {
                // String de conexão com o banco de dados Oracle
                string ConectionString = GetConectionString();
                // Inicializa o OracleHelper
                OracleHelper oracleHelper = new OracleHelper(ConectionString);

                // Comando SQL para Oracle usando parâmetros nomeados
                string query = "UPDATE tbdocuments SET STATUS = :STATUS, LASTMESSAGE = :LASTMESSAGE WHERE DOCID = :DOCID";
                // Status 1 with this fixed message marks the document as out of query attempts;
                // the same pair is written by the SQL Server variant.
                int status = 1;
                string lastMessage = "Numero de tentativas de consulta esgotadas. Reprocesse o Documento novamente";

                // Parâmetros usando OracleDbType e colocando novamente seu respectivo valor na base, para forçar o update
                OracleParameter[] parameters = new OracleParameter[]
                {
                        new OracleParameter(":STATUS", OracleDbType.Int32) { Value = status },
                        new OracleParameter(":LASTMESSAGE", OracleDbType.Varchar2) { Value = lastMessage },
                        new OracleParameter(":DOCID", OracleDbType.Varchar2) { Value = iDevento }
                };

                // Executa o comando
                oracleHelper.ExecuteCommand(query, parameters);
            }
            catch (Exception ex)
            {
                // Log de erro
                if (bag == null) { }
                else bag.LogHelper?.Error("Falha ao atualizar status para sucesso no Oracle: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Atualiza o status para 1 na TbDocuments para clientes SqlServer. Utilizado no componente WSXMLRetryConsult
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        public void UpdateStatusForErrorTbDocumentsSqlServer(string protocol, ComponentBag bag, string iDevento)
        {
            // Same update as the Oracle variant; protocol is unused and the row is matched by
            // DocId.
            try
            {
                string query = "update tbdocuments set Status = @Status , LastMessage = @LastMessage where DocId = @docid";
                // String de conexão com o banco de dados
                string ConectionString = GetConectionString();
                // Inicializa o SQLHelper
                SQLHelper sqlHelper = new SQLHelper(ConectionString);
                if (bag == null) { }
                else bag.LogHelper?.Debug("Iniciando UpdateStatusForErrorTbDocumentsSqlServer : {0}", iDevento);
                // Comando SQL para SQL Server usando parâmetros nomeados
                int status = 1;
                string lastMessage = "Numero de tentativas de consulta esgotadas. Reprocesse o Documento novamente";

                // Parâmetros usando SqlDbType
                SqlParameter[] parameters =
                {
                        new SqlParameter("@Status", SqlDbType.Int) { Value = status },
                        new SqlParameter("@LastMessage", SqlDbType.VarChar) { Value = lastMessage },
                        new SqlParameter("@docid", SqlDbType.VarChar) { Value = iDevento }
                    };

                // Executa o comando
                sqlHelper.ExecuteNonQuery(query, parameters);
            }
            catch (Exception ex)
            {
                // Log de erro
                if (bag == null) { }
                else bag.LogHelper?.Error("Falha ao atualizar status para sucesso no SQL Server: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Atualiza o status para 1 na TbProcess, essa tabela do cliente. Utilizado no componente WSXMLRetryConsult
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        public void UpdateStatusForErrorTbProcessOracle(string protocol, ComponentBag bag)
        {
            try
            {
                // String de conexão com o banco de dados Oracle
                string ConectionString = GetConectionString();
                // Inicializa o OracleHelper
                OracleHelper oracleHelper = new OracleHelper(ConectionString);

                // Comando SQL para Oracle usando parâmetros nomeados
                string query = "UPDATE TBReprocessBatch SET STATUS = :STATUS WHERE PROTOCOLNUMBER = :PROTOCOL";
                // Status 1 in TBReprocessBatch moves the row out of the status-2 pending list, so
                // it is not retried again.
                int status = 1;
                // Parâmetros usando OracleDbType
                OracleParameter[] parameters = new OracleParameter[]
                {
                        new OracleParameter(":STATUS", OracleDbType.Int32) { Value = status },
                        new OracleParameter(":PROTOCOL", OracleDbType.Varchar2) { Value = protocol }
                };

                // Executa o comando
                oracleHelper.ExecuteCommand(query, parameters);
            }
            catch (Exception ex)
            {
                // Unlike the SQL Server counterpart, this logs through bag and throws if bag is
                // null.
                bag.LogHelper.Error("Erro ao inserir dados na tabela TBReprocessBatch: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Atualiza o status para 1 na TbProcess, essa tabela do cliente para clientes SqlServer. Utilizado no componente WSXMLRetryConsult
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        public void UpdateStatusForErrorTbProcessSqlServer(string protocol, ComponentBag bag)
        {
            try
            {
                // Status 1 also excludes the row from the status-2 pending list.
                if (bag == null) { }
                else bag.LogHelper?.Debug("Iniciando UpdateStatusForErrorTbProcessSqlServer");
                string query = "UPDATE TBReprocessBatch SET Status = @status WHERE ProtocolNumber = @protocol";
                // String de conexão com o banco de dados
                string ConectionString = GetConectionString();
                // Inicializa o SQLHelper
                SQLHelper sqlHelper = new SQLHelper(ConectionString);
                int status = 1;
                // Parâmetros usando SqlDbType
                SqlParameter[] parametersSql =
                {
                        new SqlParameter("@status", SqlDbType.Int) { Value = status },
                        new SqlParameter("@protocol", SqlDbType.VarChar) { Value = protocol }
                };
                // Executa o comando
                sqlHelper.ExecuteNonQuery(query, parametersSql);
            }
            catch (Exception ex)
            {
                // Log de erro
                if (bag == null) { }
                else bag.LogHelper?.Error("Falha ao atualizar status para sucesso no SQL Server: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Valida o tipo de banco de dados para atualizar o status na TbProcess para 1
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        public void UpdateStatusForForTbProcess(string protocol, ComponentBag bag)
        {
            try
            {
                if (bag == null) { }
                else bag.LogHelper?.Debug("Iniciando UpdateStatusForForTbProcess");
                string ConectionString = GetConectionString();
                if (bag == null) { }
                else bag.LogHelper?.Debug("depois do protocol ConfigParameter do update");
                if (!ConectionString.Contains("DATA SOURCE="))
                {
                    UpdateStatusForErrorTbProcessSqlServer(protocol, bag);
                }
                else
                {
                    UpdateStatusForErrorTbProcessOracle(protocol, bag);
                }
            }
            catch (Exception ex)
            {
                // A null bag makes this log call throw out of the method.
                bag.LogHelper.Error("Erro ao inserir dados na tabela TBReprocessBatch: {0}", ex.Message);
            }
        }


        /// <summary>
        /// Atualiza o status para 4 na tabela TBReprocessBatch, utilizado no componente WSXMLRetryConsult para cliente Oracle
        /// </summary>
        /// <param name="statusResult"></param>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        public void UpdateStatusForSuccessOracle(int statusResult, string protocol, ComponentBag bag)
        {
            try
            {
                string ConectionString = GetConectionString();
                OracleHelper oracleHelper = new OracleHelper(ConectionString);

                // Atualizar status para 4
                string updateCommand = "UPDATE TBReprocessBatch SET STATUS = :STATUS WHERE PROTOCOLNUMBER = :PROTOCOL";
                // No check of affected rows; an unknown protocol updates nothing without error.
                OracleParameter[] parameters =
                {
                        new OracleParameter(":STATUS", OracleDbType.Int32) { Value = statusResult },
                        new OracleParameter(":PROTOCOL", OracleDbType.Varchar2) { Value = protocol }
                    };

                oracleHelper.ExecuteCommand(updateCommand, parameters);
            }
            catch (Exception ex)
            {
                bag.LogHelper.Error("Erro ao inserir dados na tabela TBReprocessBatch: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Atualiza o status para 4 na tabela TBReprocessBatch, utilizado no componente WSXMLRetryConsult para cliente SqlServer
        /// </summary>
        /// <param name="statusResult"></param>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        public void UpdateStatusForSuccessSqlServer(int statusResult, string protocol, ComponentBag bag)
        {
            try
            {
                string updateCommand = "UPDATE TBReprocessBatch SET Status = @status WHERE ProtocolNumber = @protocol";
                string ConectionString = GetConectionString();
                SQLHelper sqlHelper = new SQLHelper(ConectionString);
                // Parâmetros usando SqlDbType
                SqlParameter[] parameters =
                {
                        new SqlParameter("@status", SqlDbType.Int) { Value = statusResult },
                        new SqlParameter("@protocol", SqlDbType.VarChar) { Value = protocol }
                    };
                sqlHelper.ExecuteNonQuery(updateCommand, parameters);
            }
            catch (Exception ex)
            {
                // Log de erro
                if (bag == null) { }
                else bag.LogHelper?.Error("Falha ao atualizar status para sucesso no SQL Server: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Valida o tipo de banco de dados para atualizar o status na TBReprocessBatch para 4. Utilizado no componente WSXMLRetryConsult
        /// </summary>
        /// <param name="status"></param>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        public void UpdateStatusForSucess(int status, string protocol, ComponentBag bag)
        {
            try
            {
                if (bag == null) { }
                else bag.LogHelper?.Debug("Iniciando UpdateStatusForSucess");
                string ConectionString = GetConectionString();
                if (!ConectionString.Contains("DATA SOURCE="))
                {
                    UpdateStatusForSuccessSqlServer(status, protocol, bag);
                }
                else
                {
                    UpdateStatusForSuccessOracle(status, protocol, bag);
                }
            }
            catch (Exception ex)
            {
                bag.LogHelper.Error("Erro ao inserir dados na tabela TBReprocessBatch: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Valida o banco de dados para atualizar o status na TbDocuments para status 1. Utilizado no Utilizado no componente WSXMLRetryConsult
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        public void UpdateStatusForTbDocuments(string protocol, ComponentBag bag, string iDevento)
        {
            try
            {
                if (bag == null) { }
                else bag.LogHelper?.Debug("Iniciando UpdateStatusForTbDocuments");
                string ConectionString = GetConectionString();
                if (bag == null) { }
                else bag.LogHelper?.Debug("depois do protocol ConfigParameter");
                // Any exception reaching this catch is rare, since both provider methods catch
                // their own errors.
                if (!ConectionString.Contains("DATA SOURCE="))
                {
                    UpdateStatusForErrorTbDocumentsSqlServer(protocol, bag, iDevento);
                }
                else
                {
                    UpdateStatusForErrorTbDocumentsOracle(protocol, bag, iDevento);
                }
            }
            catch (Exception ex)
            {
                bag.LogHelper.Error("Erro ao inserir dados na tabela TbDocuments: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Valida o banco de dados para atualizar o status na TBReprocessBatch com o valor passado. Utilizado no componente WSXMLRetryConsult
        /// </summary>
        /// <param name="v"></param>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        public void UpdateStatusForError(int v, string protocol, ComponentBag bag)
        {
            try
            {
                if (bag == null) { }
                else bag.LogHelper?.Debug("Iniciando UpdateStatusForError");
                string ConectionString = GetConectionString();
                if (!ConectionString.Contains("DATA SOURCE="))
                {
                    UpdateStatusForErrorSqlServer(v, protocol, bag);
                }
                else
                {
                    UpdateStatusForErrorOracle(v, protocol, bag);
                }
            }
            catch (Exception ex)
            {
                // Se ocorrer um erro, podemos loggar o erro
                bag.LogHelper.Error("Erro ao inserir dados na tabela TBReprocessBatch: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Atualiza o status de acordo com o valor passado na coluna status na TBReprocessBatch para cliente Oracle
        /// </summary>
        /// <param name="v"></param>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        private void UpdateStatusForErrorOracle(int v, string protocol, ComponentBag bag)
        {
            try
            {
                // String de conexão com o banco de dados Oracle
                string ConectionString = GetConectionString();

                // Inicializa o OracleHelper
                OracleHelper oracleHelper = new OracleHelper(ConectionString);

                // Comando SQL para Oracle usando parâmetros nomeados
                string query = "UPDATE TBReprocessBatch SET STATUS = :STATUS WHERE PROTOCOLNUMBER = :PROTOCOL";

                // Parâmetros usando OracleDbType
                OracleParameter[] parameters = new OracleParameter[]
                {
                        new OracleParameter(":STATUS", OracleDbType.Int32) { Value = v },
                        new OracleParameter(":PROTOCOL", OracleDbType.Varchar2) { Value = protocol }
                };

                // Executa o comando
                oracleHelper.ExecuteCommand(query, parameters);
            }
            catch (Exception ex)
            {
                // Log de erro
                bag.LogHelper.Error("Erro ao inserir dados na tabela TBReprocessBatch: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Atualiza o status de acordo com o valor passado na coluna status na TBReprocessBatch para cliente SqlServer
        /// </summary>
        /// <param name="v"></param>
        /// <param name="protocol"></param>
        /// <param name="bag"></param>
        private void UpdateStatusForErrorSqlServer(int v, string protocol, ComponentBag bag)
        {
            try
            {
                string query = "UPDATE TBReprocessBatch SET Status = @status WHERE ProtocolNumber = @protocol";
                // String de conexão com o banco de dados
                string ConectionString = GetConectionString();

                // Inicializa o SQLHelper
                SQLHelper sqlHelper = new SQLHelper(ConectionString);

                // Parâmetros usando SqlDbType
                SqlParameter[] parameters =
                {
                        new SqlParameter("@status", SqlDbType.Int) { Value = v },
                        new SqlParameter("@protocol", SqlDbType.VarChar) { Value = protocol }
                    };

                // Executa o comando
                sqlHelper.ExecuteNonQuery(query, parameters);
            }
            catch (Exception ex)
            {
                // Log de erro
                if (bag == null) { }
                else bag.LogHelper?.Error("Falha ao atualizar status para sucesso no SQL Server: {0}", ex.Message);
            }
        }
    }
}
