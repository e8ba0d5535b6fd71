/*
 * Stores and loads data-type definitions in the tbDataType table through the base insert, update,
 * delete and select helpers. Writes flatten a DataTypeVO into a column-to-text dictionary: first a
 * common set of columns, then only the columns for its TypeValue. Reads go the other way, building
 * each object from the shared columns and then reading the columns picked by the same TypeValue
 * switch, so the two switches must stay in step. Table and column names are quoted and
 * schema-qualified when the provider is PostgreSQL.
 */
using System;
using System.Collections.Generic;
using ObvoNo.Map4Connect.DAO.Implementation.Base;
using ObvoNo.Map4Connect.DAO.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.DataType
{
    public class DataTypeDAOImpl : BaseDAO
    {
        #region Private Constants
        /// <summary>
        /// Unquoted table name; the base helpers add PostgreSQL quoting, while the hand-written
        /// queries below spell out both forms.
        /// </summary>
        private const string TableName = "tbDataType";
        #endregion

        #region Fields
        /// <summary>
        /// Own copy of the provider because the base field is private; it chooses between the SQL
        /// Server and PostgreSQL form of each hand-written query.
        /// </summary>
        private readonly DbProviderTypeEnum _dbProviderType;
        #endregion

        #region Ctor.
        public DataTypeDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false) :
            base(connectionString, dbProvider, isTransactionContext)
        {
            _dbProviderType = dbProvider;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Every value goes in as text and is quoted by the base Insert, which skips null values.
        /// </summary>
        public bool InsertDataTypeItem(DataTypeVO dataType)
        {
            IDictionary<string, string> parameters = PopulateDataTypeItemParameters(dataType);
            return Insert(TableName, parameters);
        }

        public bool UpdateDataTypeItem(DataTypeVO dataType)
        {
            IDictionary<string, string> parameters = PopulateDataTypeItemParameters(dataType);

            // The guid identifies the row; PopulateDataTypeItemParameters always adds this key,
            // though its value may be null.
            if (parameters.ContainsKey("DataTypeGuid"))
            {
                string whereClause;
                // A null guid is replaced by an empty string so the quote escaping below has a
                // value to work on.
                string dataTypeGuid = parameters["DataTypeGuid"] ?? string.Empty;
                if (_dbProviderType != DbProviderTypeEnum.PostgreSql)
                {
                    // Quotes are escaped the same way as in the base ToSqlLiteral, e.g. ab'c gives
                    // WHERE DataTypeGuid = 'ab''c'.
                    whereClause = string.Format("WHERE DataTypeGuid = '{0}'", dataTypeGuid.Replace("'", "''"));
                }
                else
                {
                    // The PostgreSQL form uses a quoted column and an E'' string, so backslashes
                    // are doubled before quotes.
                    whereClause = string.Format("WHERE \"DataTypeGuid\" = E'{0}'",
                        dataTypeGuid.Replace("\\", "\\\\").Replace("'", "''"));
                }
                // Removed so the guid is used only to find the row and is not written into the SET
                // list.
                parameters.Remove("DataTypeGuid");
                return Update(TableName, parameters, whereClause);
            }
            return false;
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key; each name here is added once, and at most one
        /// type-specific branch runs.
        /// </summary>
        private IDictionary<string, string> PopulateDataTypeItemParameters(DataTypeVO dataType)
        {
            IDictionary<string, string> parameters = new Dictionary<string, string>();

            #region Base Parameters
            // Note: The identity field is inserted if the DTO contains it. This will only occur with a ClearTable and 
            // sequent insertion. In this way the dependency of another tables will be maintained.
            if (dataType.Id > 0)
            {
                // The base Insert and Update skip any entry keyed Id when they build their
                // statements.
                parameters.Add(new KeyValuePair<string, string>("Id", dataType.Id.ToString()));
            }
            parameters.Add(new KeyValuePair<string, string>("DataTypeGuid", dataType.DataTypeGuid));
            parameters.Add(new KeyValuePair<string, string>("Name", dataType.Name));
            parameters.Add(new KeyValuePair<string, string>("Description", dataType.Description));
            // The enum is stored as its integer value, e.g. a member with value 2 is written as
            // '2'; the loader casts that integer back.
            parameters.Add(new KeyValuePair<string, string>("TypeValue", Convert.ToInt32(dataType.TypeValue).ToString()));
            // Only the date part is written, so the time of day is lost on save.
            parameters.Add(new KeyValuePair<string, string>("LastUpdateDate", dataType.LastUpdateDate.ToString("yyyy-MM-dd")));
            #endregion

            #region Specific Parameters
            // A TypeValue not listed here adds no specific columns, leaving only the base ones.
            switch (dataType.TypeValue)
            {
                case TypeValueEnum.String:

                    PopulateStringTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.Numeric:
                    PopulateNumericTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.Regex:
                    PopulateRegexTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.Enumeration:
                    PopulateEnumerationTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.Bool:
                    PopulateBooleanTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.Decimal:
                    PopulateDecimalTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.DateTime:
                    PopulateDateTimeTypeParameters(dataType, parameters);
                    break;
            }
            #endregion

            return parameters;
        }

        private void PopulateStringTypeParameters(DataTypeVO dataType, IDictionary<string, string> parameters)
        {
            // Numbers are written through ToString, so they reach the database as quoted text.
            parameters.Add(new KeyValuePair<string, string>("MinimumLength", dataType.MinimumLength.ToString()));
            parameters.Add(new KeyValuePair<string, string>("MaximumLength", dataType.MaximumLength.ToString()));
        }

        private void PopulateNumericTypeParameters(DataTypeVO dataType, IDictionary<string, string> parameters)
        {
            parameters.Add(new KeyValuePair<string, string>("MinimumValue", dataType.MinimumValue.ToString()));
            parameters.Add(new KeyValuePair<string, string>("MaximumValue", dataType.MaximumValue.ToString()));
        }

        private void PopulateRegexTypeParameters(DataTypeVO dataType, IDictionary<string, string> parameters)
        {
            parameters.Add(new KeyValuePair<string, string>("RegexValidate", dataType.RegexValidate));
        }

        private void PopulateEnumerationTypeParameters(DataTypeVO dataType, IDictionary<string, string> parameters)
        {
            // The delimiter char becomes a one-character string, and IsCaseSensitiveValue becomes
            // the text True or False.
            parameters.Add(new KeyValuePair<string, string>("Delimiter", dataType.Delimiter.ToString()));
            parameters.Add(new KeyValuePair<string, string>("DelimitedValue", dataType.DelimitedValue));
            parameters.Add(new KeyValuePair<string, string>("IsCaseSensitiveValue", dataType.IsCaseSensitiveValue.ToString()));
        }

        private void PopulateBooleanTypeParameters(DataTypeVO dataType, IDictionary<string, string> parameters)
        {
            // Written as the enum member's name, which LoadBooleanParameters parses back with
            // Enum.Parse.
            parameters.Add(new KeyValuePair<string, string>("BooleanResultType", dataType.BooleanResultType.ToString()));
        }

        private void PopulateDecimalTypeParameters(DataTypeVO dataType, IDictionary<string, string> parameters)
        {
            parameters.Add(new KeyValuePair<string, string>("NumericCharacter", dataType.NumericCharacter.ToString()));
            parameters.Add(new KeyValuePair<string, string>("DecimalFirstCount", dataType.DecimalFirstCount.ToString()));
            parameters.Add(new KeyValuePair<string, string>("DecimalSecondCount", dataType.DecimalSecondCount.ToString()));
            parameters.Add(new KeyValuePair<string, string>("IsToUseDecimalCharacterInMapping", dataType.IsToUseDecimalCharacterInMapping.ToString()));
        }

        private void PopulateDateTimeTypeParameters(DataTypeVO dataType, IDictionary<string, string> parameters)
        {
            parameters.Add(new KeyValuePair<string, string>("DateTimeFormat", dataType.DateTimeFormat));
        }

        /// <summary>
        /// The id is an int, so it is formatted straight into the clause without quoting; the
        /// clause carries its own WHERE, as Delete requires.
        /// </summary>
        public bool DeleteDataTypeItem(int dataTypeId)
        {
            var whereClause = string.Format(_dbProviderType != DbProviderTypeEnum.PostgreSql ? 
                @"WHERE Id = {0}" : @"WHERE ""Id"" = {0}", dataTypeId);
            return Delete(TableName, whereClause);
        }
        #endregion

        #region Public Queries Methods
        /// <summary>
        /// Returns an empty list, never null, when the select yields no DataSet, no table or no
        /// rows.
        /// </summary>
        public List<DataTypeVO> GetDataTypes()
        {
            List<DataTypeVO> dataTypes = new List<DataTypeVO>();

            var commandText = _dbProviderType != DbProviderTypeEnum.PostgreSql ? "SELECT * FROM tbDataType" :
                "SELECT * FROM public.\"tbDataType\"";

            var resultDataSet = Select(commandText);

            if (resultDataSet != null && resultDataSet.Tables.Count > 0 && resultDataSet.Tables[0].Rows.Count > 0)
            {
                LoadAllFieldsOfDataSet(resultDataSet, dataTypes);
            }
            return dataTypes;
        }

        /// <summary>
        /// Reads the Counter column of the first row; no rows, or any exception while querying or
        /// converting, gives 0.
        /// </summary>
        public int GetCountOfDataTypes()
        {
            try
            {
                // SQL Server takes the alias in brackets right after the expression; PostgreSQL
                // takes it after a space.
                var commandText = _dbProviderType != DbProviderTypeEnum.PostgreSql ? 
                    "SELECT COUNT(Id)[Counter] FROM tbDataType" : "SELECT COUNT(\"Id\") Counter FROM public.\"tbDataType\"";
                var resultDataSet = Select(commandText);

                if (resultDataSet != null && resultDataSet.Tables.Count > 0 && resultDataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (var row in resultDataSet.Tables[0].Rows)
                    {
                        return Convert.ToInt32(((System.Data.DataRow)(row))["Counter"].ToString());
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return 0;
        }
        #endregion

        #region Private Methods
        private void LoadAllFieldsOfDataSet(System.Data.DataSet resultDataSet, List<DataTypeVO> dataTypes)
        {
            // Appends one DataTypeVO per row of the first table, in row order, to the caller's
            // list. Generic fields are read with fallbacks passed to the manager: -1 for Id and
            // TypeValue, and empty text for strings.
            foreach (System.Data.DataRow currentRow in resultDataSet.Tables[0].Rows)
            {
                //Load Generic Parameters
                var dataType = new DataTypeVO
                {
                    Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                    DataTypeGuid = DAOContextManager.Instance.GetStringValue(currentRow, "DataTypeGuid", ""),
                    Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", ""),
                    Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", ""),
                    TypeValue =
                        (TypeValueEnum)DAOContextManager.Instance.GetIntValue(currentRow, "TypeValue", -1),
                    LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "LastUpdateDate"),
                };

                // Load Specific Parameters
                switch (dataType.TypeValue)
                {
                    // Must mirror the switch in PopulateDataTypeItemParameters; a TypeValue read
                    // as -1 or any unlisted value matches no case, so only the generic fields are
                    // set.
                    case TypeValueEnum.String:
                        LoadStringParameters(dataType, currentRow);
                        break;
                    case TypeValueEnum.Numeric:
                        LoadNumericParameters(dataType, currentRow);
                        break;
                    case TypeValueEnum.Regex:
                        LoadRegexParameters(dataType, currentRow);
                        break;
                    case TypeValueEnum.Enumeration:
                        LoadEnumerationParameters(dataType, currentRow);
                        break;
                    case TypeValueEnum.Bool:
                        LoadBooleanParameters(dataType, currentRow);
                        break;
                    case TypeValueEnum.Decimal:
                        LoadDecimalParameters(dataType, currentRow);
                        break;
                    case TypeValueEnum.DateTime:
                        LoadDateTimeParameters(dataType, currentRow);
                        break;
                }
                //  Add the finished DataType
                dataTypes.Add(dataType);
            }
        }

        private void LoadStringParameters(DataTypeVO currentDataType, System.Data.DataRow currentRow)
        {
            // No fallback value is passed here, unlike the generic fields.
            currentDataType.MinimumLength = DAOContextManager.Instance.GetIntValue(currentRow, "MinimumLength");
            currentDataType.MaximumLength = DAOContextManager.Instance.GetIntValue(currentRow, "MaximumLength");
        }

        private void LoadNumericParameters(DataTypeVO currentDataType, System.Data.DataRow currentRow)
        {
            // Read as long values for the numeric range.
            currentDataType.MinimumValue = DAOContextManager.Instance.GetLongValue(currentRow, "MinimumValue");
            currentDataType.MaximumValue = DAOContextManager.Instance.GetLongValue(currentRow, "MaximumValue");
        }

        private void LoadRegexParameters(DataTypeVO currentDataType, System.Data.DataRow currentRow)
        {
            currentDataType.RegexValidate = DAOContextManager.Instance.GetStringValue(currentRow, "RegexValidate", "");
        }

        private void LoadEnumerationParameters(DataTypeVO currentDataType, System.Data.DataRow currentRow)
        {
            // Read back through GetCharValue, matching the single character written by
            // PopulateEnumerationTypeParameters.
            currentDataType.Delimiter = DAOContextManager.Instance.GetCharValue(currentRow, "Delimiter");
            currentDataType.DelimitedValue = DAOContextManager.Instance.GetStringValue(currentRow, "DelimitedValue", "");
            currentDataType.IsCaseSensitiveValue = DAOContextManager.Instance.GetBoolValue(currentRow, "IsCaseSensitiveValue", false);
        }

        private void LoadBooleanParameters(DataTypeVO currentDataType, System.Data.DataRow currentRow)
        {
            // Reads the column directly rather than through the manager. Enum.Parse accepts a
            // member name or its number as text and throws on anything else, including the empty
            // string that a database null gives here.
            currentDataType.BooleanResultType = (BooleanResultTypeEnum)Enum.Parse(typeof(BooleanResultTypeEnum), currentRow["BooleanResultType"].ToString());
        }

        private void LoadDecimalParameters(DataTypeVO currentDataType, System.Data.DataRow currentRow)
        {
            // Uses the same char, int and bool readers as the other loaders, here for the decimal
            // settings.
            currentDataType.NumericCharacter = DAOContextManager.Instance.GetCharValue(currentRow, "NumericCharacter");
            currentDataType.DecimalFirstCount = DAOContextManager.Instance.GetIntValue(currentRow, "DecimalFirstCount");
            currentDataType.DecimalSecondCount = DAOContextManager.Instance.GetIntValue(currentRow, "DecimalSecondCount");
            currentDataType.IsToUseDecimalCharacterInMapping = DAOContextManager.Instance.GetBoolValue(currentRow, "IsToUseDecimalCharacterInMapping");
        }

        private void LoadDateTimeParameters(DataTypeVO currentDataType, System.Data.DataRow currentRow)
        {
            // The format text is stored and returned as-is.
            currentDataType.DateTimeFormat = DAOContextManager.Instance.GetStringValue(currentRow, "DateTimeFormat", "");
        }
        #endregion
    }
}
