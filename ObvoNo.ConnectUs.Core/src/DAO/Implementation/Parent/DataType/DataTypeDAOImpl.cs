/*
 * Maps data type definitions between DataTypeVO objects and rows of the tbDataType table, using
 * BaseDAO's Insert, Update, Delete and Select helpers. On writes, PopulateDataTypeItemParameters
 * builds a column-to-value dictionary holding the common columns plus only the columns for the
 * object's TypeValue kind, and insert and update add LastUpdateDate as a separately typed
 * parameter. On reads, the queries return a DataSet and LoadAllFieldsOfDataSet turns each row of
 * its first table into a DataTypeVO: common columns first, then a switch on TypeValue fills the
 * kind-specific properties. The write switch and the read switch cover the same seven kinds and
 * must change together, or a kind's columns would be written but never read back, or read but
 * never written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ObvoNo.ConnectUs.Core.DAO.Implementation.Base;
using ObvoNo.ConnectUs.Core.DAO.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.Exceptions;

namespace ObvoNo.ConnectUs.Core.DAO.Implementation.Parent.DataType
{
	public class DataTypeDAOImpl : BaseDAO
	{
        /// <summary>
        /// Table name that is concatenated into the SELECT statements of GetDataTypes, GetDataType
        /// and GetCountOfDataTypes.
        /// </summary>
        protected override string Table { get; set; }="tbDataType";

        /// <summary>
        /// constructor
        /// </summary>
        public DataTypeDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
            : base(true, connectionString, dbProvider, isTransactionContext, "")
        {

        }

        #region DataType Items
        /// <summary>
        /// insert a dataType
        /// </summary>
        public bool InsertDataTypeItem(DataTypeVO dataType)
        {
            // The shared builder adds Id only when it is positive, so a new object with Id 0 is
            // inserted without an Id column.
            IDictionary<string, object> parameters = PopulateDataTypeItemParameters(dataType);

            // LastUpdateDate is not part of the builder's dictionary; it is passed as a typed
            // parameter with DbType.Date and the current local time, and DbType.Date describes a
            // date with no time-of-day part.
            Dictionary<string, ParameterDBVO> datemode = new Dictionary<string, ParameterDBVO>
            {
                {"LastUpdateDate",new ParameterDBVO{DbType = DbType.Date,Value = DateTime.Now}}
            };
            // The result is whatever Insert reports.
            return Insert(parameters, datemode, true);
        }

        /// <summary>
        /// update a dataType
        /// </summary>
        public bool UpdateDataTypeItem(DataTypeVO dataType)
        {
            IDictionary<string, object> parameters = PopulateDataTypeItemParameters(dataType);
            // The row to change is identified by DataTypeGuid, which the builder adds to the
            // dictionary on every call.
            if (parameters.ContainsKey("DataTypeGuid"))
            {
                // The guid is placed in the WHERE text as a literal with single quotes doubled, so
                // abc'd becomes 'abc''d'. A null guid converts to an empty string and matches only
                // rows whose guid is empty.
                string condition = "WHERE \"DataTypeGuid\" = '" + Convert.ToString(parameters["DataTypeGuid"]).Replace("'", "''") + "'";
                // The key column is taken out so that it is used only for matching and is not
                // rewritten by the SET list. A positive Id stays in the dictionary and is written.
                parameters.Remove("DataTypeGuid");
                Dictionary<string, ParameterDBVO> datemode = new Dictionary<string, ParameterDBVO>
                {
                    {"LastUpdateDate",new ParameterDBVO{DbType = DbType.Date,Value = DateTime.Now}}
                };
                // Only the columns for the current TypeValue are set, so if a row changes kind,
                // the columns of its previous kind keep their old values.
                return Update(parameters, condition, datemode);
            }
            return false;
        }

        /// <summary>
        /// populate dataType parameters
        /// </summary>
        private IDictionary<string, object> PopulateDataTypeItemParameters(DataTypeVO dataType)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            // A zero or negative Id leaves the Id column out of the dictionary entirely.
            if (dataType.Id > 0)
            {
                parameters.Add("Id", dataType.Id);
            }
            parameters.Add("DataTypeGuid", dataType.DataTypeGuid);
            parameters.Add("Name", dataType.Name);
            parameters.Add("Description", dataType.Description);            
            // The enum is stored as its integer value. LoadAllFieldsOfDataSet casts it back and
            // uses -1 as its fallback.
            parameters.Add("TypeValue", Convert.ToInt32(dataType.TypeValue));
            // Each kind adds its own column set. Any other TypeValue falls to default and adds no
            // kind-specific columns.
            switch (dataType.TypeValue)
            {
                case TypeValueEnum.String:
                    PopulateStringTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.Integer:
                    PopulateNumericTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.Regex:
                    PopulateRegexTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.Enumeration:
                    PopulateEnumerationTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.Boolean:
                    PopulateBooleanTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.Decimal:
                    PopulateDecimalTypeParameters(dataType, parameters);
                    break;
                case TypeValueEnum.DateTime:
                    PopulateDateTimeTypeParameters(dataType, parameters);
                    break;
                default:
                    break;
            }

            return parameters;
        }
        
        /// <summary>
        /// populates dataType StringType related parameters
        /// </summary>
        private void PopulateStringTypeParameters(DataTypeVO dataType, IDictionary<string, object> parameters)
        {
            // Lengths are passed through unchanged and are read back as ints with a fallback of
            // -1.
            parameters.Add("MinimumLength", dataType.MinimumLength);
            parameters.Add("MaximumLength", dataType.MaximumLength);
        }

        /// <summary>
        /// populates dataType NumericType related parameters
        /// </summary>
        private void PopulateNumericTypeParameters(DataTypeVO dataType, IDictionary<string, object> parameters)
        {
            // Written as-is and read back with GetLongValue in LoadNumericParameters.
            parameters.Add("MinimumValue", dataType.MinimumValue);
            parameters.Add("MaximumValue", dataType.MaximumValue);
        }

        /// <summary>
        /// populates dataType RegexType related parameters
        /// </summary>
        private void PopulateRegexTypeParameters(DataTypeVO dataType, IDictionary<string, object> parameters)
        {
            parameters.Add("RegexValidate", dataType.RegexValidate);
        }

        /// <summary>
        /// populates dataType EnumarationType related parameters
        /// </summary>
        private void PopulateEnumerationTypeParameters(DataTypeVO dataType, IDictionary<string, object> parameters)
        {
            // The delimiter character is stored as a one-character string and read back with
            // GetCharValue.
            parameters.Add("Delimiter", dataType.Delimiter.ToString());
            parameters.Add("DelimitedValue", dataType.DelimitedValue);
            // The flag is stored as the character '1' or '0' rather than as a bool. GetBoolValue
            // converts it back when the row is loaded.
            parameters.Add("IsCaseSensitiveValue", dataType.IsCaseSensitiveValue ? '1' : '0');
        }

        /// <summary>
        /// populates dataType BooleanType related parameters
        /// </summary>
        private void PopulateBooleanTypeParameters(DataTypeVO dataType, IDictionary<string, object> parameters)
        {
            // ToString stores the enum member's name as text, which LoadBooleanParameters parses
            // back with Enum.Parse.
            parameters.Add("BooleanResultType", dataType.BooleanResultType.ToString());
        }
        
        /// <summary>
        /// populates dataType DecimalType related parameters
        /// </summary>
        private void PopulateDecimalTypeParameters(DataTypeVO dataType, IDictionary<string, object> parameters)
        {
            // Stored as a one-character string. The two counts that follow are stored as plain
            // ints.
            parameters.Add("NumericCharacter", dataType.NumericCharacter.ToString());
            parameters.Add("DecimalFirstCount", dataType.DecimalFirstCount);
            parameters.Add("DecimalSecondCount", dataType.DecimalSecondCount);
        }

        /// <summary>
        /// populates dataType DateTimeType related parameters
        /// </summary>
        private void PopulateDateTimeTypeParameters(DataTypeVO dataType, IDictionary<string, object> parameters)
        {
            // The format string is stored unchanged and read back with an empty-string fallback.
            parameters.Add("DateTimeFormat", dataType.DateTimeFormat);
        }

        
        /// <summary>
        /// Delete a DataType
        /// </summary>
        public bool DeleteDataTypeItem(int dataTypeId)
        {
            // The Id is an int, so it concatenates as a numeric literal with no quoting; for
            // example, 5 gives WHERE "Id" = 5.
            string condition = "WHERE \"Id\" = " + dataTypeId;
            return Delete(condition);
        }

        /// <summary>
        /// get all of DataType objects
        /// </summary>
        public DataTypeVO[] GetDataTypes()
        {
            // Selects every column of every row with no filter. Unlike GetDataType, the text does
            // not pass through CommandAdjust.
            string commandText = "SELECT * FROM " + Table;

            DataSet resultDataSet = Select(commandText);
            // A null DataSet, a DataSet with no tables, or a table with no rows all produce an
            // empty array, so callers never get null.
            if (resultDataSet != null && resultDataSet.Tables.Count > 0)
                if (resultDataSet.Tables[0].Rows.Count > 0)
                    return LoadAllFieldsOfDataSet(resultDataSet).ToArray();
            return new DataTypeVO[0];
        }
       
        /// <summary>
        /// gets a dataType details by dataTypeGuid
        /// </summary>
        public DataTypeVO GetDataType(string guid)
        {
            // A null guid becomes an empty string and single quotes are doubled before the value
            // is placed in the literal. The finished text passes through CommandAdjust before it
            // is run.
            string commandText = CommandAdjust(string.Format("SELECT * FROM {0} WHERE \"DataTypeGuid\" = '{1}'", Table, (guid ?? string.Empty).Replace("'", "''")));
            DataSet resultDataSet = Select(commandText);
            // Only the first matching row is used. Because the loader yields lazily,
            // FirstOrDefault builds just that one object.
            if (resultDataSet != null && resultDataSet.Tables.Count > 0)
                if (resultDataSet.Tables[0].Rows.Count > 0)
                    return LoadAllFieldsOfDataSet(resultDataSet).FirstOrDefault();
            // Returns null when there is no DataSet, no table or no matching row.
            return null;
        }

        /// <summary>
        /// Counts the table's rows. Any exception, or an empty result, yields 0, so a return of 0
        /// does not tell an empty table apart from a failed query.
        /// </summary>
        public int GetCountOfDataTypes()
        {
            try
            {
                string commandText = "SELECT COUNT(*) AS Counter FROM " + Table;

                DataSet resultDataSet = Select(commandText);
                // The COUNT query returns a single row, and the loop returns on its first
                // iteration, reading the column through its Counter alias.
                if (resultDataSet != null && resultDataSet.Tables.Count > 0)
                    if (resultDataSet.Tables[0].Rows.Count > 0)
                        foreach (DataRow row in resultDataSet.Tables[0].Rows)
                            return Convert.ToInt32(row["Counter"].ToString());
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// loads all possible fields of dataSet
        /// </summary>
        private IEnumerable<DataTypeVO> LoadAllFieldsOfDataSet(DataSet resultDataSet)
        {
            // Only the first table of the DataSet is read. Because this is an iterator, rows are
            // converted only as the caller enumerates, and ToArray in GetDataTypes forces all of
            // them.
            foreach (DataRow currentRow in resultDataSet.Tables[0].Rows)
            {
                // Each common column has a fallback passed to the helper: -1 for Id and TypeValue,
                // an empty string for text, and default(DateTime) for LastUpdateDate.
                DataTypeVO currentDataType = new DataTypeVO()
                {
                    Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
                    DataTypeGuid = DAOContextManager.Instance.GetStringValue(currentRow, "DataTypeGuid", ""),
                    Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", ""),
                    Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", ""),                    
                    TypeValue = (TypeValueEnum)DAOContextManager.Instance.GetIntValue(currentRow, "TypeValue", -1),
                    LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow,"LastUpdateDate", default(DateTime))
                };
                // A TypeValue that matches none of the cases, such as the -1 fallback, takes the
                // default branch and leaves the kind-specific properties unset.
                switch (currentDataType.TypeValue)
                {
                    case TypeValueEnum.String:
                        LoadStringParameters(currentDataType, currentRow);
                        break;
                    case TypeValueEnum.Integer:                        
                        LoadNumericParameters(currentDataType, currentRow);
                        break;
                    case TypeValueEnum.Regex:                        
                        LoadRegexParameters(currentDataType, currentRow);
                        break;
                    case TypeValueEnum.Enumeration:                        
                        LoadEnumerationParameters(currentDataType, currentRow);
                        break;
                    case TypeValueEnum.Boolean:                        
                        LoadBooleanParameters(currentDataType, currentRow);
                        break;
                    case TypeValueEnum.Decimal:                        
                        LoadDecimalParameters(currentDataType, currentRow);
                        break;
                    case TypeValueEnum.DateTime:                        
                        LoadDateTimeParameters(currentDataType, currentRow);
                        break;
                    default:
                        break;
                }
                // Each object is handed out as soon as its row has been mapped.
                yield return currentDataType;
            }
        }
        
        /// <summary>
        /// loads StringType related parameters from data base
        /// </summary>
        private void LoadStringParameters(DataTypeVO currentDataType, DataRow currentRow)
        {
            // -1 is the fallback passed to GetIntValue for both lengths.
            currentDataType.MinimumLength = DAOContextManager.Instance.GetIntValue(currentRow, "MinimumLength", -1);
            currentDataType.MaximumLength = DAOContextManager.Instance.GetIntValue(currentRow, "MaximumLength", -1);
        }

        /// <summary>
        /// loads NumericType related parameters from data base
        /// </summary>
        private void LoadNumericParameters(DataTypeVO currentDataType, DataRow currentRow)
        {
            // Read as long values with a fallback of -1.
            currentDataType.MinimumValue = DAOContextManager.Instance.GetLongValue(currentRow, "MinimumValue", -1);
            currentDataType.MaximumValue = DAOContextManager.Instance.GetLongValue(currentRow, "MaximumValue", -1);
        }

        /// <summary>
        /// loads RegexType related parameters from data base
        /// </summary>
        private void LoadRegexParameters(DataTypeVO currentDataType, DataRow currentRow)
        {
            currentDataType.RegexValidate = DAOContextManager.Instance.GetStringValue(currentRow, "RegexValidate", "");
        }

        /// <summary>
        /// loads EnumarationType related parameters from data base
        /// </summary>
        private void LoadEnumerationParameters(DataTypeVO currentDataType, DataRow currentRow)
        {
            // '\0' is the fallback passed to GetCharValue, and the other two fields fall back to
            // an empty string and false.
            currentDataType.Delimiter = DAOContextManager.Instance.GetCharValue(currentRow, "Delimiter", '\0');
            currentDataType.DelimitedValue = DAOContextManager.Instance.GetStringValue(currentRow, "DelimitedValue", "");
            currentDataType.IsCaseSensitiveValue = DAOContextManager.Instance.GetBoolValue(currentRow, "IsCaseSensitiveValue", false);            
        }

        /// <summary>
        /// loads BooleanType related parameters from data base
        /// </summary>
        private void LoadBooleanParameters(DataTypeVO currentDataType, DataRow currentRow)
        {
            // Unlike the other loaders, this reads the raw column with no helper and no fallback.
            // A DBNull turns into an empty string, and Enum.Parse throws on that or on any unknown
            // name. The exception surfaces to whoever is enumerating, such as GetDataTypes or
            // GetDataType.
            currentDataType.BooleanResultType = (BooleanResultTypeEnum)Enum.Parse(typeof(BooleanResultTypeEnum), currentRow["BooleanResultType"].ToString());
        }

        /// <summary>
        /// loads DecimalType related parameters from data base
        /// </summary>
        private void LoadDecimalParameters(DataTypeVO currentDataType, DataRow currentRow)
        {
            // '\0' is the fallback for the character, and -1 is the fallback for both counts.
            currentDataType.NumericCharacter = DAOContextManager.Instance.GetCharValue(currentRow, "NumericCharacter", '\0');
            currentDataType.DecimalFirstCount = DAOContextManager.Instance.GetIntValue(currentRow, "DecimalFirstCount", -1);
            currentDataType.DecimalSecondCount = DAOContextManager.Instance.GetIntValue(currentRow, "DecimalSecondCount", -1);
        }

        /// <summary>
        /// loads DateTimeType related parameters from data base
        /// </summary>
        private void LoadDateTimeParameters(DataTypeVO currentDataType, DataRow currentRow)
        {
            // An empty string is the fallback when the format cannot be read.
            currentDataType.DateTimeFormat = DAOContextManager.Instance.GetStringValue(currentRow, "DateTimeFormat", "");
        }
        #endregion
    }
}
