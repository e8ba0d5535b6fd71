/*
 * Runs a configured SQLite query as one workflow step, reading the connection string, query and
 * result mode from the step's XML configuration. Execute builds named parameters from the incoming
 * process, from any ActionParams found in its document and from the bag's parameters. It then runs
 * the query through a DAO helper obtained for that connection string. Results go to a new output
 * process: a dataset's first table becomes serialized ListActionParams XML, and a scalar becomes
 * its string form. Failures are recorded on the bag rather than thrown.
 */
using torrelio.MicroFlow.Component.SQLite.Model;
using torrelio.MicroFlow.Data;
using torrelio.MicroFlow.Model.Components;
using torrelio.MicroFlow.Model.Database;
using torrelio.MicroFlow.Model.Interface;
using torrelio.MicroFlow.Model.Process;
using torrelio.MicroFlow.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace torrelio.MicroFlow.Component.SQLite
{

    public class Process : IComponent {
        
        /// <summary>
        /// Name of the component to be searched and used when setting step
        /// </summary>
        public string GetComponentName()
        {
            // A step selects this component by this returned name.
            return "SQLITE";
        }

        public string GetComponentSample()
        {
            // Sample configuration using the SQLiteVO element names; the element texts are
            // placeholders for the connection string, the query and DATASET or SCALAR.
            return "<SQLiteVO>\r\n\t<ConnectionString>Aqui coloca-se a String de conexão com o banco SQL</ConnectionString>\r\n\t<Query>Aqui vai a query a ser executada. Os parametros devem ter sido adicionados ao contexto da aplicação anteriormente.</Query>\r\n    <CommandType>Aqui é o tipo de retorno da query, deve-se utilizar DATASET ou SCALAR</CommandType>\r\n</SQLiteVO>";
        }

        public void Execute(ComponentBag bag) {
            try
            {
                // Errors from here or from getting the DAO helper fall to the outer catch, which
                // sets HasErrors and Exception but leaves Attempts unchanged.
                SQLiteVO sqlVO = XmlHelper.XmlDeserialize<SQLiteVO>(bag.ComponentConfig.ComponentData.ToString());

                bag.LogHelper.Debug("{0} Inicializando conexão SQLite.", bag.DefaultLogMessage);
                AbstractDaoHelper abstractDaoHelper = Data.SQLite.SQLiteDaoManager.Instance.GetDaoHelper(sqlVO.ConnectionString);

                try
                {
                    // These five process fields are always sent, so any query can reference them
                    // by name whether it uses them or not.
                    var paramsToSend = new List<SQLiteParameter>();
                    paramsToSend.Add(new SQLiteParameter("PROCESSDOCUMENT", bag.InputProcess.Document));
                    paramsToSend.Add(new SQLiteParameter("PROCESSPROTOCOL", bag.InputProcess.Protocol.ToString()));
                    paramsToSend.Add(new SQLiteParameter("PROCESSINSERTDATE", bag.InputProcess.InsertDate));
                    paramsToSend.Add(new SQLiteParameter("PROCESSOWNERID", bag.InputProcess.Owner));
                    paramsToSend.Add(new SQLiteParameter("PROCESSWORKFLOWKIND", bag.InputProcess.WorkFlowKind));

                    bag.LogHelper.Debug("{0} Adicionando ActionParams aos parametros da query SQLite.", bag.DefaultLogMessage);
                    // A plain substring test decides whether the document is ActionParams XML; a
                    // document that merely contains the text is still deserialized, and a failure
                    // there reaches the inner catch.
                    if (bag.InputProcess.Document.Contains("ActionParams"))
                    {
                        var entryActionParams = XmlHelper.XmlDeserialize<ActionParams>(bag.InputProcess.Document);
                        paramsToSend.AddRange(CreateActionParams(entryActionParams));
                    }
                    if (bag.Parameters != null)
                        paramsToSend.AddRange(CreateBagParams(bag.Parameters));

                    bag.LogHelper.Debug("{0} Realizando consulta na base SQLite com a query: {1}", bag.DefaultLogMessage, sqlVO.Query);
                    // The comparison ignores case; null, empty or "dataset" selects the dataset
                    // path, and any other value, not only SCALAR, selects the scalar path.
                    if (string.IsNullOrEmpty(sqlVO.CommandType) || sqlVO.CommandType.ToLower().Equals("dataset"))
                    {
                        DataSet returned = abstractDaoHelper.ExecuteReader(sqlVO.Query, paramsToSend);

                        ListActionParams listReturned = new ListActionParams();

                        if (returned.Tables.Count > 0)
                        {
                            // Only the first table is converted; each row becomes one ActionParams
                            // pairing column names with cell text, so a row with columns ID and
                            // NAME holding 1 and "a" yields ID="1" and NAME="a".
                            foreach (DataRow item in returned.Tables[0].Rows)
                            {
                                ActionParams item2 = new ActionParams();
                                for (int i = 0; i < item.ItemArray.Length; i++)
                                {
                                    ActionParam item3 = new ActionParam();
                                    item3.Name = returned.Tables[0].Columns[i].ColumnName;
                                    // A database NULL cell converts to an empty string here.
                                    item3.Value = item.ItemArray[i].ToString();
                                    item2.Params.Add(item3);
                                }
                                listReturned.ListParams.Add(item2);
                            }
                        }

                        bag.OutputProcess = new MicroFlowProcess();
                        // With no tables or no rows the output is a fixed message text, not empty
                        // XML, so later steps must handle a non-XML document.
                        if (listReturned.ListParams.Count == 0)
                        {
                            bag.OutputProcess.Document = "Não retornou resultado";
                            bag.LogHelper.Debug("{0} Documentos de saída do componente Sqlite, não retornou resultado.", bag.DefaultLogMessage);
                        }
                        else
                        {
                            string returnedXml = XmlHelper.XmlSerialize<ListActionParams>(listReturned, false, false);
                            bag.OutputProcess.Document = returnedXml;
                            bag.LogHelper.Debug("{0} Documentos de saída do componente Sqlite: {1}", bag.DefaultLogMessage, returnedXml);
                        }
                    }
                    else
                    {
                        // The scalar, of any type, is converted to its string form; a null result
                        // becomes an empty string.
                        string returned = Convert.ToString(abstractDaoHelper.ExecuteScalar(sqlVO.Query, paramsToSend));
                        bag.OutputProcess = new MicroFlowProcess();
                        bag.OutputProcess.Document = Convert.ToString(returned);
                        bag.LogHelper.Debug("{0} Documentos de saída do componente Sqlite: {1}", bag.DefaultLogMessage, returned);
                    }
                }
                catch (Exception ex)
                {
                    // Attempts grows only for failures in parameter building, query execution or
                    // result conversion.
                    bag.Attempts++;
                    bag.HasErrors = true;
                    bag.Exception = ex;
                }

            }
            catch (Exception ex)
            {
                bag.HasErrors = true;
                bag.Exception = ex;
            }
        }

        /// <summary>
        /// Each ActionParam maps to one parameter with the same name and string value, keeping the
        /// input order.
        /// </summary>
        public List<SQLiteParameter> CreateActionParams(ActionParams actionParams)
        {
            var lista = new List<SQLiteParameter>();
            foreach (var item in actionParams.Params){
                SQLiteParameter param = new SQLiteParameter(item.Name, item.Value);
                lista.Add(param);
            }
            return lista;
        }

        /// <summary>
        /// Bag parameters map the same way, one parameter per entry with its name and value.
        /// </summary>
        public List<SQLiteParameter> CreateBagParams(List<BagParameter> parameters) {
            var lista = new List<SQLiteParameter>();
            foreach (var item in parameters) 
                lista.Add(new SQLiteParameter(item.Name, item.Value));
            return lista;
        }



    }        
}
