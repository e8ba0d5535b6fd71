/*
 * Runs one configured SQL Server query for a workflow component and writes the result to the bag's
 * output process. Execute deserializes the component's XML configuration into SQLServerVO and
 * builds the query parameters in a fixed order: process fields first, then ActionParams found in
 * the input document, then bag parameters. It then runs the query in one of two modes. In dataset
 * mode the first result table becomes serialized ListActionParams XML. In scalar mode the command
 * result becomes a string. Errors are not rethrown; they are recorded on the bag.
 */
using torrelio.MicroFlow.Data.SQLServer;
using torrelio.MicroFlow.Model.Components;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using torrelio.MicroFlow.Component.SQLServer.Model;

namespace torrelio.MicroFlow.Component.SQLServer {
    public class Process : IComponent {
        /// <summary>
        /// This identifier is what the component returns as its name.
        /// </summary>
        public string GetComponentName() {
            return "SQLSERVER";
        }

        /// <summary>
        /// Returns a template of the XML that Execute expects in ComponentData, with one element
        /// per SQLServerVO field.
        /// </summary>
        public string GetComponentSample() {
            return @"<SQLServerVO>
                    	<ConnectionString>Aqui coloca-se a String de conexão com o banco SQL</ConnectionString>
                    	<Query>Aqui vai a query a ser executada. Os parametros devem ter sido adicionados ao contexto da aplicação anteriormente.</Query>
                    	<CommandType>Aqui é o tipo de retorno da query, deve-se utilizar DATASET ou SCALAR</CommandType>
                    </SQLServerVO>";
        }

        #region Execute

        /// <summary>
        /// Método principal do componente.
        /// </summary>
        /// <param name="bag">Contexto da aplicação.</param>
        public void Execute(ComponentBag bag) {
            try {
                // A malformed configuration is caught by the outer handler, which sets HasErrors
                // without incrementing Attempts.
                var sqlServerVO = XmlHelper.XmlDeserialize<SQLServerVO>(bag.ComponentConfig.ComponentData.ToString());
                
                bag.LogHelper.Debug("{0} Inicializando conexão SqlServer.", bag.DefaultLogMessage);

                // Constructed outside the inner try, so a failure here is also handled without
                // counting an attempt.
                var sqlHelper = new SQLHelper(sqlServerVO.ConnectionString);
                
                try {
                    #region Paramêtros

                    // These five names are always supplied, so the configured query can refer to
                    // them whether or not it uses them.
                    var parametros = new List<SqlParameter> {
                        new SqlParameter("PROCESSDOCUMENT", bag.InputProcess.Document),
                        new SqlParameter("PROCESSPROTOCOL", bag.InputProcess.Protocol.ToString()),
                        new SqlParameter("PROCESSINSERTDATE", bag.InputProcess.InsertDate),
                        new SqlParameter("PROCESSOWNERID", bag.InputProcess.Owner),
                        new SqlParameter("PROCESSWORKFLOWKIND", bag.InputProcess.WorkFlowKind)
                    };

                    bag.LogHelper.Debug("{0} Adicionando ActionParams aos parametros da query SqlServer.", bag.DefaultLogMessage);
                    // This is a plain substring test, not an XML check. Any document containing
                    // that text is deserialized as ActionParams, and a deserialization failure
                    // lands in the inner catch.
                    if (bag.InputProcess.Document.Contains("ActionParams")) {
                        var actionParams = XmlHelper.XmlDeserialize<ActionParams>(bag.InputProcess.Document);
                        parametros.AddRange(CreateActionParams(actionParams));
                    }

                    // Bag parameters are appended last. Names are not de-duplicated against the
                    // earlier parameters.
                    if (bag.Parameters != null)
                        parametros.AddRange(CreateBagParams(bag.Parameters));
                    
                    #endregion
                    
                    #region Realiza a consulta e prepara o documento de saída

                    bag.LogHelper.Debug("{0} Realizando consulta na base SqlServer com a query: {1}", bag.DefaultLogMessage, sqlServerVO.Query);

                    // A missing, empty or "dataset" value in any letter case selects this branch.
                    // Every other value, including a misspelling, falls through to the scalar
                    // branch.
                    if (String.IsNullOrEmpty(sqlServerVO.CommandType) || sqlServerVO.CommandType.ToLower().Equals("dataset")) {
                        var ds = sqlHelper.SelectRegisters(sqlServerVO.Query, parametros);

                        ListActionParams listActionParams = new ListActionParams();
                        if (ds.Tables.Count > 0) {

                            // Only the first table is read. A row with columns Id=5 and Code=X
                            // becomes one ActionParams holding the pairs Id/"5" and Code/"X".
                            // DBNull values become empty strings.
                            foreach (DataRow dr in ds.Tables[0].Rows) {
                                var actionParams = new ActionParams();
                                for (int indexItem = 0; indexItem < dr.ItemArray.Length; indexItem++) {
                                    var actionParam = new ActionParam();
                                    actionParam.Name = ds.Tables[0].Columns[indexItem].ColumnName;
                                    actionParam.Value = dr.ItemArray[indexItem].ToString();

                                    actionParams.Params.Add(actionParam);
                                }

                                listActionParams.ListParams.Add(actionParams);
                            }
                        }

                        bag.OutputProcess = new MicroFlowProcess();

                        // Both no result table and zero rows end here, producing a fixed text
                        // message instead of XML.
                        if (listActionParams.ListParams.Count == 0) {
                            bag.OutputProcess.Document = "Não retornou resultado";
                            bag.LogHelper.Debug("{0} Documentos de saída do componente SqlServer, não retornou resultado.", bag.DefaultLogMessage);
                        }
                        else {
                            string responseXML = XmlHelper.XmlSerialize<ListActionParams>(listActionParams, false, false);
                            bag.OutputProcess.Document = responseXML;
                            bag.LogHelper.Debug("{0} Documentos de saída do componente SqlServer: {1}", bag.DefaultLogMessage, responseXML);
                        }
                    }
                    //SCALAR -> Executa e retorna.
                    else {
                        // Parameters are passed exactly as in the dataset branch, and the result
                        // is stored as a string.
                        var scalarResponse = sqlHelper.ExecuteCommand(sqlServerVO.Query, parametros);
                        bag.OutputProcess = new MicroFlowProcess();
                        bag.OutputProcess.Document = Convert.ToString(scalarResponse);
                        bag.LogHelper.Debug("{0} Documentos de saída do componente SqlServer: {1}", bag.DefaultLogMessage, scalarResponse);
                    }

                    #endregion
                } catch (Exception ex) {
                    // Only failures after the helper is created are counted as attempts.
                    bag.Attempts++;
                    bag.HasErrors = true;
                    bag.Exception = ex;

                    return;
                }
            } catch (Exception ex) {
                bag.HasErrors = true;
                bag.Exception = ex;

                return;
            }
        }

        /// <summary>
        /// Método que varre a Action no micro fluxo e pega os paramêtros.
        /// </summary>
        /// <param name="actionParams"></param>
        /// <returns></returns>
        public List<SqlParameter> CreateActionParams(ActionParams actionParams) {
            // Produces one SqlParameter per ActionParam, named and valued as given, in the
            // original order.
            var parameters = new List<SqlParameter>();
            foreach (var actionParam in actionParams.Params)
                parameters.Add(new SqlParameter(actionParam.Name, actionParam.Value));

            return parameters;
        }

        /// <summary>
        /// Método que varre os paramêtros que ja estão na bag e extrai eles para a lista de parametors.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public List<SqlParameter> CreateBagParams(List<BagParameter> parameters) {
            // Produces one SqlParameter per bag parameter, preserving order, with no filtering of
            // null or duplicate names.
            var sqlParams = new List<SqlParameter>();
            foreach (var parameter in parameters)
                sqlParams.Add(new SqlParameter(parameter.Name, parameter.Value));

            return sqlParams;
        }

        #endregion
    }
}
