/*
 * Runs SQL against a configured database through Spring's AdoTemplate, and for some calls opens
 * its own Oracle managed connection from a connection string. Query, non-query and scalar methods
 * each turn the caller's parameter objects into an IDbParameters collection, mostly with RemoveBOM
 * applied to the text values. Most of them then pass that collection through TypedValues, which
 * turns text into the .NET type of each parameter's DbType just before the template runs the
 * command. LoadAndValidateParameters binds only the names that appear in the SQL, uses a type name
 * to choose a DbType, and uses FormaterDecimal to rewrite decimal text. ExecuteQuery can also
 * return output-parameter values as a one-row table when the command yields no result set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using lorlaTra.Client.Core.Controller.Logger;
using lorlaTra.Client.Data.Model;
using lorlaTra.Client.Data.Model.DBComplex;
using JalvaTec.Core.Application;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Spring.Data;
using Spring.Data.Common;
using Spring.Data.Generic;

namespace lorlaTra.Client.Data.DAO
{
    /// <summary>
    /// Derives from Spring's AdoDaoSupport, whose AdoTemplate supplies the configured connection
    /// and the parameter factory used by every template-based method here.
    /// </summary>
    public class DBComponentDAOImpl : AdoDaoSupport, IDBComponentDAO
    {
        /// <summary>
        /// Runs the text with no parameters and no timeout change, returning whatever tables the
        /// provider fills.
        /// </summary>
        public DataSet ExecuteQuery(string query)
        {
            return AdoTemplate.ClassicAdoTemplate.DataSetCreate(CommandType.Text, query);
        }

        /// <summary>
        /// Oracle-typed parameters get a size, an optional direction and a value. Other parameters
        /// are bound with their DbType, or as String when none is set, with a BOM stripped. The
        /// useOracleDa flag is not read here.
        /// </summary>
        public DataSet ExecuteQuery(string query, DBParamsVO parameters, bool useOracleDa = false)
        {
            var dbParams = AdoTemplate.CreateDbParameters();
            var returnIoPP = false;
            if (parameters != null)
            {
                foreach (var param in parameters.DBParams)
                {
                    if (param.OracleDbTypeEnum != null)
                    {
                        // A size of -1 means the value's length, so "ABC" binds with size 3; the
                        // new size is written back into the caller's parameter object.
                        if (param.Size == -1)
                            param.Size = param.Value.Length;

                        var dbParam = dbParams.Add(
                                    param.Name,
                                    param.OracleDbTypeEnum,
                                    param.Size);

                        if (param.Direction != null)
                            dbParam.Direction = (ParameterDirection)param.Direction;

                        // A null or empty value leaves the parameter value unset, and a Blob
                        // receives the text as Encoding.Default bytes.
                        if (!string.IsNullOrEmpty(param.Value))
                        {
                            if (param.OracleDbTypeEnum == OracleDbType.Blob)
                                dbParams[param.Name].Value = Encoding.Default.GetBytes(param.Value);
                            else
                                dbParams[param.Name].Value = param.Value;
                        }

                        // Recording an output or in-out parameter lets the code below return
                        // parameter values when the command produces no table.
                        if (param.Direction == ParameterDirection.Output || param.Direction == ParameterDirection.InputOutput)
                            returnIoPP = true;
                    }
                    else
                    {
						// Non-Oracle parameters have no direction, so they never set returnIoPP.
						if (param.DbTypeEnum != null)
							dbParams.Add(
									param.Name, param.DbTypeEnum).Value = RemoveBOM(param.Value);
						else
							dbParams.Add(
								param.Name, DbType.String).Value = RemoveBOM(param.Value);
                    }
                }
            }

            // Timeout desabilitado, pois algumas consultas demoram mais de 30s para retornar.
            AdoTemplate.ClassicAdoTemplate.CommandTimeout = 0;

            // The collection goes through TypedValues first, so for example an Int32-typed "42" is
            // sent as the integer 42.
            var set = AdoTemplate.ClassicAdoTemplate.DataSetCreateWithParams(CommandType.Text, query, TypedValues(dbParams));

            // parameters cannot be null here because returnIoPP is only set inside the null check.
            // The fallback is skipped when the first parameter is a RefCursor.
            if (set.Tables.Count == 0 && returnIoPP &&
                (parameters.DBParams[0].OracleDbTypeEnum != OracleDbType.RefCursor))
            {
                // A single string column is created per output or in-out parameter, named after
                // the parameter, and then filled as one row.
                var set2 = new DataSet();
                var tNew = new DataTable();
                for (var i = 0; i < dbParams.Count; i++)
                {
                    if (dbParams[i].Direction == ParameterDirection.Output ||
                        dbParams[i].Direction == ParameterDirection.InputOutput)
                    {
                        var name = dbParams[i].ParameterName;
                        tNew.Columns.Add(name, typeof(string));
                    }
                }
                set2.Tables.Add(tNew);
                var dr = set2.Tables[0].NewRow();
                for (var i = 0; i < dbParams.Count; i++)
                {
                    if (dbParams[i].Direction == ParameterDirection.Output ||
                        dbParams[i].Direction == ParameterDirection.InputOutput)
                    {
                        // If any output value's text is "null", the empty original set is returned
                        // and the partly built row is dropped.
                        if (dbParams[i].Value.ToString() == "null")
                            return set;
                        object r = dbParams[i].Value;
                        dr[dbParams[i].ParameterName] = r;
                    }
                }
                set2.Tables[0].Rows.Add(dr);
                return set2;
            }
            return set;
        }

        /// <summary>
        /// A null value becomes DBNull typed as String. Every other value is bound as its ToString
        /// text with the BOM removed, so numbers go out as strings.
        /// </summary>
        public void ExecuteNonQuery(string query, Dictionary<string, object> parameters)
        {
			LogHelper.Debug("Executa comando de update: {0}", query);
            var dbParams = AdoTemplate.CreateDbParameters();
            foreach (var parameter in parameters)
            {
                object value;
                DbType dbType;
                if (parameter.Value == null)
                {
                    value = DBNull.Value;
                    dbType = DbType.String;
                }
                else
                {
                    value = RemoveBOM(parameter.Value.ToString());
                    // A DateTime becomes current-culture text here, and TypedValues later parses
                    // it back with the same culture because the DbType is DateTime.
                    dbType = (parameter.Value.GetType() == typeof(DateTime)) ? DbType.DateTime : DbType.String;
                }

                dbParams.Add(parameter.Key, dbType).Value = value;
				LogHelper.Debug("Parâmetro do update: '{0}'  Valor:'{1}'", parameter.Key, value);
            }

            AdoTemplate.ExecuteNonQuery(CommandType.Text, query, TypedValues(dbParams));
        }

			/// <summary>
			/// With useOracleDA the statement is passed to ExecuteNonQueryOracle on the template's
			/// connection string and the parameter rules below do not apply. Otherwise each
			/// parameter is bound by the first matching rule: byte name list, then Informix, then
			/// Oracle type, then DbType.
			/// </summary>
			public void ExecuteNonQuery(string query, DBParamsVO paramms, DBProviderEnum dbProvider,
										List<string> byteInformixParameters = null, bool useOracleDA = false, CommandType commandType = CommandType.Text)
		{
			// The catch rethrows the same exception, so callers see the original error and stack.
			try
			{
				if (useOracleDA)
					ExecuteNonQueryOracle(query, AdoTemplate.DbProvider.ConnectionString, paramms, commandType);
				else
				{
					var dbParams = AdoTemplate.CreateDbParameters();
					if (paramms != null)
					{
						foreach (DBParamVO parameter in paramms.DBParams)
						{
							// The match is an exact, case-sensitive comparison of names, and a
							// match takes precedence over the provider check below.
							var isBytePar = byteInformixParameters != null && byteInformixParameters.Count > 0 &&
											byteInformixParameters.Any(byteInformixParameter => parameter.Name == byteInformixParameter);

							if (isBytePar)
								dbParams.Add(
								parameter.Name,
								DbType.Byte).Value = ConvertStringToByteArrayByEncoding(RemoveBOM(parameter.Value));
							else if (dbProvider == DBProviderEnum.INFORMIX)
							{
								// The text "DBNull" becomes an empty string rather than a database
								// null for both Informix branches; binary values use
								// Encoding.Default bytes.
								if (parameter.DbType == "binary")
									dbParams.Add(parameter.Name, DbType.Binary).Value = parameter.Value == "DBNull" ? (object)string.Empty : Encoding.Default.GetBytes(RemoveBOM(parameter.Value));
								else
									dbParams.Add(parameter.Name, DbType.AnsiString).Value = parameter.Value == "DBNull" ? string.Empty : RemoveBOM(parameter.Value);
							}
							else
							{
								if (parameter.OracleDbTypeEnum != null)
								{
									if (parameter.Size == -1)
										parameter.Size = parameter.Value.Length;
									var dbParam = dbParams.Add(
										parameter.Name,
										parameter.OracleDbTypeEnum,
										parameter.Size);

									// Unlike ExecuteQuery, this reads Direction.Value directly,
									// and output values are not returned to the caller.
									if (parameter.Direction != null)
										dbParam.Direction = parameter.Direction.Value;

									if (!string.IsNullOrEmpty(parameter.Value))
									{
										if (parameter.OracleDbTypeEnum == OracleDbType.Blob)
											dbParams[parameter.Name].Value = Encoding.Default.GetBytes(parameter.Value);
										else
											dbParams[parameter.Name].Value = parameter.Value;
									}
								}
								else
								{
									// Outside the Oracle-typed path, both a null value and the
									// literal text "DBNull" bind as DBNull.Value.
									if (parameter.Value == null || parameter.Value == "DBNull")
									{
										dbParams.Add(
										parameter.Name,
										DbType.String).Value = DBNull.Value;
									}
									else
									{
										if (parameter.DbTypeEnum != null)
											dbParams.Add(
													parameter.Name, parameter.DbTypeEnum).Value = RemoveBOM(parameter.Value.ToString());
										else
										{
											dbParams.Add(
												  parameter.Name, DbType.String).Value = RemoveBOM(parameter.Value.ToString());
										}
									}
								}
							}
						}
					}
					// commandType is passed through, so the same parameter handling serves both
					// plain text and stored procedure calls.
					AdoTemplate.ExecuteNonQuery(commandType, query, TypedValues(dbParams));
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

        

        /// <summary>
        /// Only dictionary keys found in the SQL text are bound, and each bound name and value is
        /// logged before execution.
        /// </summary>
        public void ExecuteNonQuery(string query, Dictionary<string, ParameterDBVO> parameters)
        {
            var dbParams = AdoTemplate.CreateDbParameters();
            LoadAndValidateParameters(parameters, dbParams, query);

			LogHelper.Debug("Query: '{0}'", query);
            for (int i = 0; i < dbParams.Count; i++)
            {
				LogHelper.Debug("Parametro: '{0}' - Valor: '{1}'", dbParams[i].ParameterName, dbParams[i].Value);
            }

            AdoTemplate.ExecuteNonQuery(CommandType.Text, query, TypedValues(dbParams));
        }

        /// <summary>
        /// A null dictionary gives an empty parameter list; the template returns the first column
        /// of the first row.
        /// </summary>
        public object ExecuteScalar(string query, Dictionary<string, ParameterDBVO> parameters)
        {
            var dbParams = AdoTemplate.CreateDbParameters();
            if (parameters != null)
            {
                LoadAndValidateParameters(parameters, dbParams, query);
            }
            for (int i = 0; i < dbParams.Count; i++)
            {
                LogHelper.Debug("Parametro: '{0}' - Valor: '{1}'", dbParams[i].ParameterName, dbParams[i].Value);
            }
            return AdoTemplate.ExecuteScalar(CommandType.Text, query, TypedValues(dbParams));
        }

		//Retorna se deve executar algum comando, se retornar TRUE executa, caso contrario não executa
		public bool VerifyIsToExecute(string commandText, IEnumerable<SpecialParameterVO> parameters, bool useDBMSOutput = false)
		{
			// Starts as true. With null parameters nothing runs and true is returned, while an
			// empty, non-null list still runs the command.
			var isToExecute = true;
			try
			{
				if (parameters != null)
				{
					var dbParams = AdoTemplate.CreateDbParameters();
					//diz que o parametro é String e seu valor é na ordem que foi adicionado
					foreach (var param in parameters)
						dbParams.Add(param.ParameterName, DbType.String).Value = param.ParameterValue;

					// The extra String output parameter, limited to 100 characters, is appended
					// after the caller's parameters and is named outputvalue.
					if (useDBMSOutput)
					{
						var param = dbParams.Add("outputvalue", DbType.String);
						param.Size = 100;
						param.Direction = ParameterDirection.Output;
					}

					if (useDBMSOutput)
					{
						// The command is run and its output parameter read; any non-empty value means
						// "do not execute".
						AdoTemplate.ExecuteNonQuery(CommandType.Text, commandText, dbParams);
						if (dbParams["outputvalue"].Value.ToString().Length > 0)
						{
							isToExecute = false;
						}
					}
					else
					{
						// Any returned row clears the flag, so an empty result means execute. The
						// parameter values are bound as strings and are not passed through
						// TypedValues.
						AdoTemplate.QueryWithRowCallbackDelegate(CommandType.Text, commandText, reader =>
						{
							isToExecute = false;
						}, dbParams);
					}
				}
			}
			catch (Exception e)
			{
				LogHelper.Error(
					"Ocorreu um erro ao tentar executar a query: '{0}', Erro:'{1}'", commandText, e.ToString());
			}
			return isToExecute;
		}

		

		//Retorna valor que foi dado ao comando dbms_output.put_line(ResultData)
		public string ReturnDBMSOutOracle(string query, string connectionString, List<OracleParameter> parameters = null)
		{
			// Stays empty when the CLOB output is null or when an error occurs, so the caller
			// cannot tell a failure from no output.
			var dbmsOutPutContent = string.Empty;
			//DBMS_OUTPUT.PUT_LINE - Quando usado nessa execução, retornará o valor que foi referenciado, no caso ResultData
			try
			{
				//Limitação, usado driver diferente do definido no App.Config (public DataSet ExecuteQuery), assim não fica fixo o driver, caso mude...
				using (var conn = new OracleConnection(connectionString))
				{
				conn.Open();
				// The output CLOB is added before the caller's parameters. Because OracleCommand
				// binds by position unless BindByName is set, it must be the first placeholder in
				// the SQL.
				var prmOutput = new OracleParameter("outputvalue", OracleDbType.Clob);

				//DEFINE DIRIÇÃO DO BIND COMO DE SAÍDA
				prmOutput.Direction = ParameterDirection.Output;

				using (var command = conn.CreateCommand())
				{

				command.CommandText = query;

				command.Parameters.Add(prmOutput);

				//ADICIONA PARAMETROS BIND A EXECUÇÃO SQL
				if (parameters != null)
				{
					foreach (var parname in parameters)
					{
						command.Parameters.Add(parname);
					}
				}

				//EXECUTA
				command.ExecuteNonQuery();

				// The output value is cast to OracleClob, and its IsNull property is checked
				// before its text is read.
				if (!((OracleClob)command.Parameters["outputvalue"].Value).IsNull)
					dbmsOutPutContent = ((OracleClob)command.Parameters["outputvalue"].Value).Value;
				
				// Clearing the collection detaches the caller's OracleParameter objects from this
				// command before it is disposed.
				command.Parameters.Clear();
				conn.Close();
				}
				}
			}
			catch (Exception e)
			{
				// Errors are logged and not rethrown.
				LogHelper.Error("Ocorreu um erro ao tentar executar a query: '{0}', Erro:'{1}'", query, e.ToString());
			}
			return dbmsOutPutContent;
		}

		/// <summary>
		/// Every parameter is input-only, with a type from GetParamterType and its raw text as the
		/// value. No BOM is stripped, no TypedValues conversion is done, and exceptions reach the
		/// caller.
		/// </summary>
		public void ExecuteNonQueryOracle(string query, string connectionString, DBParamsVO paramms = null, CommandType commandType = CommandType.Text)
		{
			using (var dbOracleConn = new OracleConnection(connectionString))
			{
			dbOracleConn.Open();
			using (var command = dbOracleConn.CreateCommand())
			{
			command.CommandText = query;
			command.CommandType = commandType;

			if (paramms != null && paramms.DBParams != null)
			{
				foreach (DBParamVO paramn in paramms.DBParams)
				{
					var par = new OracleParameter(paramn.Name, GetParamterType(paramn));
					par.Value = paramn.Value;
					command.Parameters.Add(par);
				}
			}
			command.ExecuteNonQuery();
			command.Parameters.Clear();
			dbOracleConn.Close();
			}
			}
		}
		/// <summary>
		/// The callback runs once per row, so the first column of the last row wins. Any exception
		/// is swallowed, and no rows or an error both give an empty string.
		/// </summary>
		public string ReturnCurrentId(string commandText)
		{
			string currentIdValue = string.Empty;
			try
			{
				AdoTemplate.QueryWithRowCallbackDelegate(CommandType.Text, commandText, reader =>
				{
					currentIdValue = Convert.ToString(reader[0].ToString());
				});
			}
			catch (Exception)
			{
			}
			return currentIdValue;
		}
		/// <summary>
		/// Consider the keys ":id" and ":id2" with the SQL "a=:id2 and b=:id". The longer key is
		/// matched and erased first, and ":id" is still found afterwards. In the other order,
		/// erasing ":id" would turn ":id2" into "2" and leave it unbound.
		/// </summary>
		private static void LoadAndValidateParameters(Dictionary<string, ParameterDBVO> parameters, IDbParameters dbParams, string query)
        {
            //Ordena de acordo com o .Length da Key para nao substituir os parametros maiores
            parameters = parameters.OrderByDescending(x => x.Key.Length).ToDictionary(x => x.Key, x => x.Value);

            query = query.ToLower();
            foreach (var parameter in parameters)
            {
                // Matching ignores case because both sides are lowercased. Keys absent from the
                // SQL are skipped, and bound parameters are added in key-length order rather than
                // query order.
                if (!query.Contains(parameter.Key.ToLower())) continue;
                query = query.Replace(parameter.Key.ToLower(), "");
                if (parameter.Value == null)
                    dbParams.AddWithValue(parameter.Key, null);
                else if (parameter.Value.ParamType == null)
                {
                    dbParams.AddWithValue(parameter.Key, parameter.Value.Value);
                }
                else
                {
                    // The type name is compared in upper case. A null ParamType falls back to
                    // AddWithValue, and an unrecognised type name binds as String.
                    if (parameter.Value.ParamType.ToUpper() == "DATETIMEOFFSET")
                        dbParams.Add(parameter.Key, DbType.DateTimeOffset).Value =
                            DateTimeOffset.Parse(parameter.Value.Value);
                    else if (parameter.Value.ParamType.ToUpper() == "DATE")
                        dbParams.Add(parameter.Key, DbType.Date).Value = Convert.ToDateTime(parameter.Value.Value).ToString("dd-MM-yyyy");
                    else if (parameter.Value.ParamType.ToUpper() == "DATE2" && parameter.Value.Value.Length > 10)
                    {
                        // Only values longer than ten characters reach this branch and are cut to
                        // their first ten. Shorter DATE2 values fall through to the final String
                        // branch.
                        var _newValue = parameter.Value.Value.Substring(0, 10);
                        dbParams.Add(parameter.Key, DbType.Date).Value = _newValue;
                    }
                    else if (parameter.Value.ParamType.ToUpper() == "DATECUSTOM")
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(parameter.Value.DateFormat))
                            {
                                // The exact format is parsed with the invariant culture, but the
                                // result is written back as current-culture text for TypedValues
                                // to parse.
                                var dt = DateTime.ParseExact(parameter.Value.Value, parameter.Value.DateFormat,CultureInfo.InvariantCulture);
                                dbParams.Add(parameter.Key, DbType.Date).Value = dt.ToString();
                            }
                            else
                                dbParams.Add(parameter.Key, DbType.Date).Value = parameter.Value.Value;
                        }
                        catch
                        {
                            // A value that cannot be parsed becomes DBNull, and the failure is
                            // logged at Info level rather than thrown.
                            LogHelper.Info("[DATECUSTOM] Erro ao converter o parametro '{0}' usando o padrão '{1}'. Será informado NULL no banco.", parameter.Value.Value,parameter.Value.DateFormat);
                            dbParams.Add(parameter.Key, DbType.Date).Value = DBNull.Value;
                        }
                    }
                    else if (parameter.Value.ParamType.ToUpper() == "DATETIME")
                    {
						try
						{
							// The text is parsed only for checking. A parsed DateTime.MinValue or
							// a parse failure binds DBNull, and otherwise the original text is
							// bound.
							var dateR = Convert.ToDateTime(parameter.Value.Value);
							if (dateR == DateTime.MinValue)
							{
								LogHelper.Info("[DATETIME] O parametro '{0}' datetime é zerado. Será informado NULL no banco.", parameter.Value.Value);
								dbParams.Add(parameter.Key, DbType.DateTime).Value = DBNull.Value;
							}
							else
							{
								dbParams.Add(parameter.Key, DbType.DateTime).Value = parameter.Value.Value;								
							}
						}
						catch
						{
							LogHelper.Info("[DATETIME] Erro ao converter o parametro '{0}' para datetime. Será informado NULL no banco.", parameter.Value.Value);
							dbParams.Add(parameter.Key, DbType.DateTime).Value = DBNull.Value;
						}
                    }
					else if (parameter.Value.ParamType.ToUpper() == "DECIMAL" && string.IsNullOrEmpty(parameter.Value.NumberOfDecimalPlaces))
						dbParams.Add(parameter.Key, DbType.Decimal).Value = parameter.Value.Value;
					else if (parameter.Value.ParamType.ToUpper() == "DECIMAL" && !string.IsNullOrEmpty(parameter.Value.NumberOfDecimalPlaces))
						dbParams.Add(parameter.Key, DbType.Decimal).Value = FormaterDecimal(parameter.Value.Value, Convert.ToInt32(parameter.Value.NumberOfDecimalPlaces));
                    else
                        dbParams.Add(parameter.Key, DbType.String).Value = parameter.Value.Value;
                }
            }
        }

		/// <summary>
		/// A text value bound under a number, date or boolean DbType is handed on as that type (current
		/// culture), as SQL Server's and Oracle's clients convert it themselves; Npgsql takes only the type.
		/// </summary>
		private static IDbParameters TypedValues(IDbParameters dbParams)
		{
			// Date and DateTime2 have no TypeCode of the same name, so they are read as DateTime.
			// Names shared with TypeCode, such as Int32, Decimal or Boolean, convert. Others, such
			// as AnsiString, Guid or DateTimeOffset, fail TryParse and keep their text.
			foreach (var dbParam in dbParams)
			{
				TypeCode type;
				var text = dbParam.Value as string;
				// Only string values are touched; byte arrays, DBNull and already typed values
				// pass through unchanged.
				if (text != null && dbParam.DbType != DbType.String &&
					Enum.TryParse(dbParam.DbType == DbType.Date || dbParam.DbType == DbType.DateTime2 ? "DateTime" : dbParam.DbType.ToString(), out type))
					dbParam.Value = Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
			}
			return dbParams;
		}

		/// <summary>
		/// Uses the later of '.' and ',' as the decimal mark. "1.234,5" with 2 places splits on
		/// ',', pads "5" to "50", drops the dot and gives "1234,50". "12.3456" gives "12,34",
		/// truncated rather than rounded, and "7" gives "7,00".
		/// </summary>
		private static string FormaterDecimal(string valueContent, int numberDecimal)
		{
			try
			{
				var valueReturn = valueContent;
				// Text is split on the last dot or comma, the decimal separator; the other one is a
				// thousands separator and is dropped, so "1.234,5" gives "1234,5".
				var delimeter = valueContent.LastIndexOf('.') > valueContent.LastIndexOf(',') ? '.' : ',';

				const string delimeterNew = ",";
				var valueDecimals = "0";

				try
				{
					// Only the first two pieces are used, so text with repeated decimal marks
					// loses everything after the second piece.
					var valores = valueReturn.Split(delimeter);
					if (valores.Length > 1)
						valueDecimals = valores[1];

					//Utilizado o PadRight para preencher com o número 0 caso os decimais sejam menores que o parametro numberDecimal - Para que sejam preenchidos
					valueDecimals = valueDecimals.PadRight(numberDecimal, '0');

					//Mantem os decimais limitados ao que foi informado como numberDecimal - Devido a possibilidade dos decimais serem maior, como msg de Energia
					if (valueDecimals.Length > numberDecimal)
						valueDecimals = valueDecimals.Substring(0, numberDecimal);

					// The integer part drops the other separator, and the result always uses a
					// comma before the decimals.
					var resultado = string.Format("{0}{1}{2}", valores[0].Replace(delimeter == '.' ? "," : ".", ""), delimeterNew, valueDecimals);

					return resultado;
				}
				catch (Exception)
				{

					// Reached when, for example, numberDecimal is negative and PadRight throws;
					// the original text is returned unchanged.
					return valueReturn;
				}
			}
			catch (Exception)
			{
				// Reached when valueContent is null and LastIndexOf throws.
				return "0.00";				
			}			
		}

		/// <summary>
        /// Remove o BOM(Byte order Mask) dos parametros caso tenham
        /// </summary>
        /// <param name="contents">string</param>
        /// <returns>string</returns>
        private string RemoveBOM(string contents)
        {
            if (string.IsNullOrEmpty(contents)) return contents;

            // A leading U+FEFF is removed only when more text follows, so a string holding just
            // that character is returned as is.
            if (contents.Length > 1 && contents.Substring(0, 1).ToCharArray()[0] == 0xFEFF )
                contents = contents.Substring(1);

            // Replace removes every occurrence of this three-character sequence, not only the
            // leading one.
            if (contents.StartsWith("ï»¿"))
                contents = contents.Replace("ï»¿", "");

            return contents;
        }

        /// <summary>
        /// Converte o valor informado de acordo com o Encoding padrão da aplicação
        /// Utilizado para converter o valor do parametro para BINARY
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] ConvertStringToByteArrayByEncoding(string data)
        {
            //O valor deve ser convertido com o mesmo Encoding em que ele foi recebido em < Msg Idoc='50' > para não dar erro nos caracteres especiais como acentuação, trema.
            //Por padrão a aplicação seta o Encoding para UTF8
            var retorno = Encoding.UTF8.GetBytes(data);
            // Uses UTF-8 here, while the Blob and Informix binary paths use Encoding.Default, so
            // the same text can yield different bytes.
            return retorno;
        }

        /// <summary>
        /// Maps the parameter's DbType text to an Oracle type, ignoring case; a null or
        /// unrecognised name yields Varchar2.
        /// </summary>
        private OracleDbType GetParamterType(DBParamVO paramn)
        {
            if(paramn.DbType != null)
            {
                if (paramn.DbType.ToLower() == "clob")
                    return OracleDbType.Clob;
                else if (paramn.DbType.ToLower() == "varchar")
                    return OracleDbType.Varchar2;
                else if (paramn.DbType.ToLower() == "byte")
                    return OracleDbType.Byte;
                else if (paramn.DbType.ToLower() == "blob")
                    return OracleDbType.Blob;
                else if (paramn.DbType.ToLower() == "char")
                    return OracleDbType.Char;
                else if (paramn.DbType.ToLower() == "decimal")
                    return OracleDbType.Decimal;
                else if (paramn.DbType.ToLower() == "double")
                    return OracleDbType.Double;
                else if (paramn.DbType.ToLower() == "int16")
                    return OracleDbType.Int16;
                else if (paramn.DbType.ToLower() == "int32")
                    return OracleDbType.Int32;
                else if (paramn.DbType.ToLower() == "int64")
                    return OracleDbType.Int64;
                else if (paramn.DbType.ToLower() == "date")
                    return OracleDbType.Date;
            }
            return OracleDbType.Varchar2;
        }
    }
}
