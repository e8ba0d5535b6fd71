using Oracle.ManagedDataAccess.Client;

namespace torrelio.MicroFlow.Transformation.OracleRetail
{
    /// <summary>
    /// Control table of the fiscal documents sent (Schema/NFE_CONTROL_DOCUMENTS.sql), in the
    /// database of the CONNECTIONINPUT parameter.
    /// </summary>
    public class NFeDAO
    {
        private readonly string _connectionString;

        public NFeDAO(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// One row per document: the three numeric parts of its access key, the fiscal document
        /// id and whether it was issued in contingency.
        /// </summary>
        public void InsertControlDocumentsFiscalDocId(long estado, long lastDateTimeId, long cnpjEmit, int fiscalDocId, int isContingency)
        {
            using (var connection = new OracleConnection(_connectionString))
            using (var command = new OracleCommand("INSERT INTO NFE_CONTROL_DOCUMENTS (ESTADO, LAST_DATETIME_ID, CNPJ_EMIT, FISCAL_DOC_ID, IS_CONTINGENCY) " +
                "VALUES (:estado, :lastDateTimeId, :cnpjEmit, :fiscalDocId, :isContingency)", connection))
            {
                command.BindByName = true;
                command.Parameters.Add(new OracleParameter("estado", estado));
                command.Parameters.Add(new OracleParameter("lastDateTimeId", lastDateTimeId));
                command.Parameters.Add(new OracleParameter("cnpjEmit", cnpjEmit));
                command.Parameters.Add(new OracleParameter("fiscalDocId", fiscalDocId));
                command.Parameters.Add(new OracleParameter("isContingency", isContingency));
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
