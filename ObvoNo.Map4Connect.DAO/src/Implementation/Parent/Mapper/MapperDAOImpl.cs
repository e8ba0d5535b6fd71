namespace ObvoNo.Map4Connect.DAO.Implementation.Parent.Mapper
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Linq;

  using ObvoNo.Map4Connect.DAO.Parent;
  using ObvoNo.Map4Connect.DAO.Implementation.Base;
  using ObvoNo.Map4Connect.Helper.General;
  using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
  using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;

  /// <summary>
  ///     The mapper dao impl.
  /// </summary>
  public class MapperDAOImpl : BaseDAO
  {    
    #region Constants

		/// <summary>
    /// The table name constant value.
    /// </summary>
    private const string TableName = "tbMapper";
    #endregion

    #region Fields
    /// <summary>
    ///     The _db provider.
    /// </summary>
    private readonly DbProviderTypeEnum _dbProviderType;
    #endregion

    #region Constructors and Destructors

		/// <summary>
		///     Constructor..
		/// </summary>
		/// <param name="connectionString">
		/// The connection String.
		/// </param>
		/// <param name="dbProvider">
		/// The database provider.
		/// </param>		
		/// <param name="isTransactionContext">
		/// The is Transaction Context.
		/// </param>		
		public MapperDAOImpl(string connectionString, DbProviderTypeEnum dbProvider, bool isTransactionContext = false)
			: base(connectionString, dbProvider, isTransactionContext)
		{
		  // The provider is kept so that each query can choose standard or PostgreSQL identifier
		  // quoting.
		  this._dbProviderType = dbProvider;
		}
    #endregion

    #region Methods

    /// <summary>
    /// The insert Mapper.
    /// </summary>
    /// <param name="mapperTable">
    /// The mapper table to be inserted.
    /// </param>
    /// <returns>
    /// If true the given mapper was inserted successfully
    /// otherwise false.
    /// </returns>
    public bool InsertMapper(MapperTableVO mapperTable)
    {
      var mapperParameters = this.PopulateMapperParameters(mapperTable);

      return this.Insert(TableName, mapperParameters);
    }

    /// <summary>
    /// The update Mapper.
    /// </summary>
    /// <param name="mapperTable">
    /// The mapper table to be updated.
    /// </param>
    /// <returns>
    /// If true the given mapper was update successfully
    /// otherwise false.
    /// </returns>
    public bool UpdateMapper(MapperTableVO mapperTable)
    {
			var mapperParameters = this.PopulateMapperParameters(mapperTable);

			// Only a parameter set that carries MapperGuid can be updated; without it the method
			// returns false and no SQL is issued.
			if (mapperParameters.ContainsKey("MapperGuid"))
			{
				string conditions;

        if (this._dbProviderType != DbProviderTypeEnum.PostgreSql)
        {
          // PopulateMapperParameters writes the literal string "null" when ProjectId is -1 or
          // lower, so a mapper with no project is matched by MapperGuid alone.
          if (mapperParameters["ProjectId"] != "null")
          {
            conditions = string.Format(
              "WHERE MapperGuid = '{0}' AND ProjectId = {1}",
              EscapeSqlValue(mapperParameters["MapperGuid"]),
              mapperParameters["ProjectId"]);
          }
          else
          {
            conditions = string.Format(
              "WHERE MapperGuid = '{0}'",
              EscapeSqlValue(mapperParameters["MapperGuid"]));
          }         
        }
        else
        {
          // PostgreSQL folds unquoted identifiers to lower case, so every column name is
          // double-quoted here to keep its mixed case.
          if (mapperParameters["ProjectId"] != "null")
          {
            conditions = string.Format(
                "WHERE \"MapperGuid\" = '{0}' AND \"ProjectId\" = {1}",
                EscapeSqlValue(mapperParameters["MapperGuid"]),
                mapperParameters["ProjectId"]);
          }
          else
          {
            conditions = string.Format(
              "WHERE \"MapperGuid\" = '{0}'",
              EscapeSqlValue(mapperParameters["MapperGuid"]));
          }   
				}        

				// MapperGuid only identifies the row in the WHERE clause, so it is taken out of
				// the SET list and never overwritten.
				mapperParameters.Remove("MapperGuid");

				return this.Update(TableName, mapperParameters, conditions);
			}

			return false;
    }

    /// <summary>
    /// The populate mapper parameters.
    /// </summary>
    /// <param name="mapperTable">
    /// The mapper table.
    /// </param>
    /// <returns>
    /// The list of parameters to be updated in the database.
    /// </returns>
    private IDictionary<string, string> PopulateMapperParameters(MapperTableVO mapperTable)
    {
      IDictionary<string, string> mapperParameters = new Dictionary<string, string>();

      // Id is sent only when it is positive, so an insert with Id 0 or -1 leaves the key out and
      // lets the database assign it.
      if (mapperTable.Id > 0)
      {
        mapperParameters.Add(new KeyValuePair<string, string>("Id", mapperTable.Id.ToString()));
      }

      mapperParameters.Add(new KeyValuePair<string, string>("MapperGuid", mapperTable.MapperGuid));
      mapperParameters.Add(new KeyValuePair<string, string>("Name", mapperTable.Name));
      mapperParameters.Add(new KeyValuePair<string, string>("Description", mapperTable.Description));
      mapperParameters.Add(new KeyValuePair<string, string>("IsXPathMapper", mapperTable.IsXPathMapper.ToString()));
      mapperParameters.Add(new KeyValuePair<string, string>("InputLayoutGuid", mapperTable.InputLayoutGuid));
      mapperParameters.Add(new KeyValuePair<string, string>("TargetLayoutGuid", mapperTable.TargetLayoutGuid));
      mapperParameters.Add(new KeyValuePair<string, string>("PackageGuid", mapperTable.PackageGuid));      
      
			// A ProjectId of -1 or lower means the mapper belongs to no project, and it is stored
			// as SQL NULL through the bare text "null"; a ProjectId of 0 is still written as 0.
			if (mapperTable.ProjectId > -1)
			{
				mapperParameters.Add(new KeyValuePair<string, string>("ProjectId", mapperTable.ProjectId.ToString()));
			}
			else
      {
        mapperParameters.Add(new KeyValuePair<string, string>("ProjectId", "null"));
      }

      // Only the date part is kept, so 2024-03-05 14:30 is stored as "2024-03-05" and the time of
      // day is lost.
      mapperParameters.Add(new KeyValuePair<string, string>("LastUpdateDate", mapperTable.LastUpdateDate.ToString("yyyy-MM-dd")));
      // ValueContent is always stored encrypted; LoadCurrentMapperTable decrypts it again when
      // reading.
      var parameterString = UtilHelper.EncryptValue(mapperTable.ValueContent);
      mapperParameters.Add(new KeyValuePair<string, string>("ValueContent", parameterString));     

      return mapperParameters;
    }

    /// <summary>
    /// The delete Mapper.
    /// </summary>
    /// <param name="mapperId">
    /// The identification of the mapper
    /// </param>
    /// <returns>
    /// If true the given mapper was successfully removed
    /// from the database
    /// otherwise false.
    /// </returns>
    public bool DeleteMapper(int mapperId)
    {
      var conditions = string.Format(this._dbProviderType != DbProviderTypeEnum.PostgreSql ? "WHERE Id = {0}" : "WHERE \"Id\" = {0}", mapperId);

      return this.Delete(TableName, conditions);
    }

    /// <summary>
    /// The get list of saved Mappers.
    /// </summary>    
    /// <returns>
    /// The list of saved Mappers
    /// or an empty list if no value is found.
    /// </returns>
    public List<MapperTableVO> GetMappers()
    {
      var outputResult = new List<MapperTableVO>();

      var sql = this._dbProviderType != DbProviderTypeEnum.PostgreSql
        ? "SELECT * FROM tbMapper"
        : "SELECT * FROM public.\"tbMapper\"";
      
      var dataSet = this.Select(sql);

      if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
      {
        foreach (DataRow currentRow in dataSet.Tables[0].Rows)
        {
          // A row that fails to load is skipped on purpose, so one bad record does not empty the
          // whole list.
          try
          {
            var currentMapperTable = this.LoadCurrentMapperTable(currentRow);

            outputResult.Add(currentMapperTable);
          }
          catch (Exception)
          {
          }
        }
      }

      return outputResult;
    }

    /// <summary>
    /// The get list of saved Mappers related
    /// to a specific project id.
    /// </summary>    
    /// <param name="projectId">
    /// The identification of the current project.
    /// </param>
    /// <returns>
    /// The list of saved Mappers related
    /// to a specific project id.
    /// or an empty list if no value is found.
    /// </returns>
    public List<MapperTableVO> GetMappersByProjectId(long projectId)
    {
      var outputResult = new List<MapperTableVO>();

       string sql;
      if (this._dbProviderType != DbProviderTypeEnum.PostgreSql)
      {
        // Each matching checkout row joined here adds another row for the same mapper, so a mapper
        // checked out more than once appears more than once in the result.
        sql = "SELECT MAP.*, "
            + "CASE WHEN CHECKOUT.\"UserId\" IS NULL "
            + "THEN 0 "
            + "ELSE 1 "
            + "END  IsCheckoutItem, "
            + "CHECKOUT.\"UserId\" UserIdCheckout "
            + "FROM tbMapper MAP "
            + "LEFT JOIN \"tbProjectCheckoutItem\" CHECKOUT ON MAP.\"ProjectId\" = CHECKOUT.\"ProjectId\" "
            + "AND  MAP.\"MapperGuid\" = CHECKOUT.\"ElementGuid\" "
            + "WHERE MAP.\"ProjectId\" = " + projectId;        
      }
      else
      {
        // This branch also returns mappers whose ProjectId is NULL, which the branch above does
        // not, and the subqueries give exactly one row per mapper, taking only the first checkout
        // user.
        sql = string.Format(
            "SELECT public.\"tbMapper\".*, " +
            "(SELECT CASE WHEN EXISTS(SELECT \"Id\" FROM public.\"tbProjectCheckoutItem\" WHERE \"ProjectId\" = {0} AND \"ElementGuid\" = public.\"tbMapper\".\"MapperGuid\") " +
            "THEN 1 " +
            "ELSE 0 " +
            "END) IsCheckoutItem, " +
            "(SELECT \"UserId\" FROM public.\"tbProjectCheckoutItem\" WHERE \"ProjectId\" = {0} AND \"ElementGuid\" = public.\"tbMapper\".\"MapperGuid\" LIMIT 1) UserIdCheckout " +
            "FROM public.\"tbMapper\" " +
            "WHERE public.\"tbMapper\".\"ProjectId\" = {0} OR public.\"tbMapper\".\"ProjectId\" IS NULL",
            projectId);
      }

		  var dataSet = this.Select(sql);

      if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
      {
        foreach (DataRow currentRow in dataSet.Tables[0].Rows)
        {
          try
          {
            var currentMapperTable = this.LoadCurrentMapperTable(currentRow);
            // A missing or NULL checkout column reads as not checked out, and UserIdCheckout falls
            // back to -1.
            currentMapperTable.IsCheckoutItem = DAOContextManager.Instance.GetBoolValue(currentRow, "IsCheckoutItem", false);
            currentMapperTable.UserIdCheckout = DAOContextManager.Instance.GetLongValue(currentRow, "UserIdCheckout", -1);

            outputResult.Add(currentMapperTable);
          }
          catch (Exception)
          {
          }
        }
      }

      return outputResult;
    }

    /// <summary>
    /// The verify Mapper exists by given name.
    /// </summary>
    /// <param name="name">
    /// The mapper name that should be verified.
    /// </param>
    /// <param name="mapperGuid">
    /// The current mapperGuid.
    /// </param>
    /// <param name="projectId">
    /// The current project id.
    /// </param>
    /// <returns>
    /// If true the mapper name already exists
    /// false otherwise.
    /// </returns>
    public bool VerifyMapperExistsByName(string name, string mapperGuid,long projectId)
    {      
      var sql = this._dbProviderType != DbProviderTypeEnum.PostgreSql
          ? string.Format("SELECT * FROM tbMapper WHERE Name = '{0}' AND MapperGuid != '{1}' AND ProjectId = {2}", EscapeSqlValue(name), EscapeSqlValue(mapperGuid), projectId)
          : string.Format("SELECT * FROM public.\"tbMapper\" WHERE \"Name\" = '{0}' AND \"MapperGuid\" != '{1}' AND \"ProjectId\" = {2}", EscapeSqlValue(name), EscapeSqlValue(mapperGuid), projectId);
      
			var dataSet = this.Select(sql);

      // The result is true when at least one other mapper, with a different MapperGuid, in the
      // same project already has this name, so a mapper saved under its own name does not collide
      // with itself.
      var verifyExists = dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0 && dataSet.Tables[0].Rows.Cast<DataRow>().Any();

      return verifyExists;
    }

    /// <summary>
    /// The get mapper by id and project id.
    /// </summary>
    /// <param name="mapperId">
    /// The mapper id that should be searched
    /// for.
    /// </param>
    /// <param name="projectId">
    /// The current project id.
    /// </param>
    /// <returns>
    /// The mapper with the given identification.
    /// </returns>
    public MapperTableVO GetMapperByIdAndProjectId(long mapperId, long projectId)
    {      
		  string sql;
      if (this._dbProviderType != DbProviderTypeEnum.PostgreSql)
		  {
        // A projectId of -1 or lower finds only mappers with a NULL ProjectId, which pairs with the
        // "null" that PopulateMapperParameters writes.
        if (projectId > -1)
        {
          sql = string.Format("SELECT * FROM tbMapper WHERE Id = {0} and ProjectId = {1}", mapperId, projectId);          
        }
				else
        {
          sql = string.Format("SELECT * FROM tbMapper WHERE Id = {0} and ProjectId IS NULL", mapperId);
        }
      }
		  else
		  {
        if (projectId > -1)
        {
          sql = string.Format("SELECT * FROM public.\"tbMapper\" WHERE \"Id\" = {0} and \"ProjectId\" = {1}", mapperId, projectId);          
        }
				else
        {
          sql = string.Format("SELECT * FROM public.\"tbMapper\" WHERE \"Id\" = {0} and \"ProjectId\" IS NULL", mapperId);
        }
      }

      var dataSet = this.Select(sql);

      if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
      {
        // Only the first row that loads is returned; a row that fails to load is skipped and the
        // next one is tried.
        foreach (DataRow currentRow in dataSet.Tables[0].Rows)
        {
          try
          {
            var currentMapperTable = this.LoadCurrentMapperTable(currentRow);

            return currentMapperTable;
          }
          catch (Exception)
          {
          }
        }
      }

      // null means no mapper matched the id and project, or that no row could be loaded.
      return null;
    }

    /// <summary>
    /// The Exists Mapper By Layout Guid.
    /// </summary>
    /// <param name="layoutGuid">
    /// The Layout Guid.
    /// </param>
    /// <param name="projectId">
    /// The current project id.
    /// </param>
    /// <returns>
    /// True if exist a mapper with the LayoutGuid in Input or in Target
    /// False otherwise or error
    /// </returns>
    public bool ExistsMapperByLayoutGuid(string layoutGuid, long projectId)
    {
      try
      {
        string sql;
        if (this._dbProviderType != DbProviderTypeEnum.PostgreSql)
        {
          // Here ProjectId is compared with =, so mappers with a NULL ProjectId are never counted.
          sql = string.Format("SELECT COUNT(Id) FROM tbMapper WHERE (InputLayoutGuid = '{0}' OR TargetLayoutGuid = '{0}') AND ProjectId = {1}", EscapeSqlValue(layoutGuid), projectId);
        }
        else
        {
          sql = string.Format("SELECT COUNT(\"Id\") FROM public.\"tbMapper\" WHERE (\"InputLayoutGuid\" = '{0}' OR \"TargetLayoutGuid\" = '{0}') AND \"ProjectId\" = {1};", EscapeSqlValue(layoutGuid), projectId);
        }

        var dataSet = this.Select(sql);

        // COUNT always gives one row, so the result rests only on whether that count is above
        // zero.
        if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
          return Convert.ToInt32(dataSet.Tables[0].Rows[0][0]) > 0;
      }
      catch (Exception)
      {
      }
      // Both an error and an empty result give false, so a false value does not prove that the
      // layout is unused.
      return false;
    }

    /// <summary>
    /// The Get Mappers By Layout Guid.
    /// </summary>
    /// <param name="layoutGuid">
    /// The Input or Target Layout Guid.
    /// </param>
    /// <param name="projectId">
    /// The current project id.
    /// </param>
    /// <returns>
    /// A list of Mapper that use the Layout as Input or Target
    /// or Null if not found.
    /// </returns>
    public IEnumerable<MapperTableVO> GetMappersByLayoutGuid(string layoutGuid, long projectId)
    {
      // The result stays null, not an empty list, when nothing matches or the query fails, so
      // callers must check for null.
      IList<MapperTableVO> outputResult = null;

      try
      {
        string sql;
        if (this._dbProviderType != DbProviderTypeEnum.PostgreSql)
        {
          sql =
            string.Format(
              "SELECT * FROM tbMapper WHERE (InputLayoutGuid = '{0}' OR TargetLayoutGuid = '{0}') AND ProjectId = {1}",
              EscapeSqlValue(layoutGuid),
              projectId);
        }
        else
        {
          sql =
            string.Format(
              "SELECT * FROM public.\"tbMapper\" WHERE (\"InputLayoutGuid\" = '{0}' OR \"TargetLayoutGuid\" = '{0}') AND \"ProjectId\" = {1};",
              EscapeSqlValue(layoutGuid),
              projectId);
        }

        var dataSet = this.Select(sql);

        if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
        {
          outputResult = new List<MapperTableVO>();

          foreach (DataRow currentRow in dataSet.Tables[0].Rows)
          {
            try
            {
              var currentMapperTable = this.LoadCurrentMapperTable(currentRow);
              outputResult.Add(currentMapperTable);
            }
            catch (Exception)
            {
            }
          }
        }

        return outputResult;
      }
      catch (Exception)
      {
      }

      return outputResult;
    }

    /// <summary>
    /// The load current mapper.
    /// </summary>
    /// <param name="currentRow">
    /// The current row.
    /// </param>
    /// <returns>
    /// The <see cref="MapperTableVO"/>.
    /// </returns>
    private MapperTableVO LoadCurrentMapperTable(DataRow currentRow)
    {
      var currentMapperTable = new MapperTableVO
      {
        Id = DAOContextManager.Instance.GetIntValue(currentRow, "Id", -1),
        MapperGuid = DAOContextManager.Instance.GetStringValue(currentRow, "MapperGuid", string.Empty),
        PackageGuid = DAOContextManager.Instance.GetStringValue(currentRow, "PackageGuid", string.Empty),
        Name = DAOContextManager.Instance.GetStringValue(currentRow, "Name", string.Empty),
        Description = DAOContextManager.Instance.GetStringValue(currentRow, "Description", string.Empty),
        IsXPathMapper = DAOContextManager.Instance.GetBoolValue(currentRow, "IsXPathMapper", false),
        InputLayoutGuid = DAOContextManager.Instance.GetStringValue(currentRow, "InputLayoutGuid", string.Empty),
        TargetLayoutGuid = DAOContextManager.Instance.GetStringValue(currentRow, "TargetLayoutGuid", string.Empty),
        ValueContent = DAOContextManager.Instance.GetStringValue(currentRow, "ValueContent", string.Empty),
        ProjectId = DAOContextManager.Instance.GetLongValue(currentRow, "ProjectId", -1),
        LastUpdateDate = DAOContextManager.Instance.GetDateTimeValue(currentRow, "LastUpdateDate")
      };

      // Only content that starts with the "M4C" prefix is decrypted; any other content is returned
      // as it was stored.
      if (currentMapperTable.ValueContent.StartsWith("M4C"))
      {
        currentMapperTable.ValueContent = UtilHelper.DecryptValue(currentMapperTable.ValueContent);
      }

      return currentMapperTable;
    }

    /// <summary>
    /// Escapes a value to be placed inside a quoted SQL string literal.
    /// </summary>
    /// <param name="value">
    /// The value to be escaped.
    /// </param>
    /// <returns>
    /// The escaped value.
    /// </returns>
    private static string EscapeSqlValue(string value)
    {
      // Doubling the single quotes keeps a value such as O'Brien inside its quoted SQL literal as
      // O''Brien. A null value is returned as null, and string.Format then inserts it as empty
      // text.
      return value == null ? null : value.Replace("'", "''");
    }
    #endregion
  }
}
