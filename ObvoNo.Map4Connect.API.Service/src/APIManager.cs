/*
 * Keeps one shared instance that loads the project list once at construction, from a database or
 * from an encrypted XML file as chosen by "global.config". It then hands out APIExecutor instances
 * for a context name and project identifier, caching them once created, and only while the license
 * check passes. The reload methods act on cached executors only, so projects never requested are
 * not reloaded. A separate static dictionary caches SimpleXmlParserExecutor instances per Guid
 * until it is cleared.
 */
#region - Usings -

using ObvoNo.Map4Connect.DAO.Implementation.Parent.Project;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ObvoNo.Map4Connect.Parser.Controller.XmlParser;

#endregion

namespace ObvoNo.Map4Connect.API.Service
{
  public class APIManager : MarshalByRefObject
  {
    private static volatile object _object = new object();
    //Singleton
    private static APIManager _instance;
    private static IDictionary<string, APIExecutor> _apiExecutorInstances;
    private static readonly Dictionary<Guid, SimpleXmlParserExecutor> SimpleXmlParserFactories;

    public static string GlobalConfigurationFileName = "global.config";

    private static List<ProjectVO> _availableProjects;
    private static GeneralConfigurationVO _generalConfiguration;

    /// <summary>
    /// The null check sits inside the lock, so only one thread runs the constructor. If the
    /// constructor throws, _instance stays null and the next access tries again.
    /// </summary>
    public static APIManager Instance
    {
      get
      {
        lock (_object)
        {
          if (null == _instance)
          {
            _instance = new APIManager();
          }
        }

        return _instance;
      }
    }

    private APIManager()
    {
      try
      {
        _apiExecutorInstances = new Dictionary<string, APIExecutor>();
        _availableProjects = new List<ProjectVO>();
        // A null configuration throws inside the try and is rewrapped by the catch below, so every
        // load failure surfaces as the same message prefix followed by the inner message.
        _generalConfiguration = UtilHelper.GetGeneralConfiguration(GlobalConfigurationFileName);

        if (_generalConfiguration != null)
        {
          // Set before any license check so that LicenseController reads the same configuration
          // file.
          LicenseController.GlobalConfigurationFileName = GlobalConfigurationFileName;

          // Any provider other than File reads projects from the database; with File the connection
          // string holds the path of an encrypted project file, and a missing file leaves the
          // project list empty.
          if (_generalConfiguration.DbProviderType != DbProviderTypeEnum.File)
          {
            LoadAvailableProjectsByDataBase();
          }
          else if (File.Exists(_generalConfiguration.ConnectionString))
          {
            LoadAvailableProjectsByFile();
          }
        }
        else
        {
          throw new Exception();
        }
      }
      catch (Exception ex)
      {
        throw new Exception(string.Format("Configurações e/ou ambiente inválido, não é possível realizar o carregamento das informações. Mensagem: '{0}'", ex.Message));
      }

      if (_generalConfiguration == null)
      {
        throw new Exception("Favor verificar a existencia do arquivo 'global.config' no diretório raiz de sua aplicação e sua respectiva configuração");
      }
    }

    static APIManager()
    {
      SimpleXmlParserFactories = new Dictionary<Guid, SimpleXmlParserExecutor>();
    }

    private void LoadAvailableProjectsByDataBase()
    {
      // The DAO is built through InstanceFactory from the connection string, the provider type and
      // a false flag.
      ProjectDAOImpl projectDao = InstanceFactory.Instance.GetInstance<ProjectDAOImpl>(
        new object[] { _generalConfiguration.ConnectionString, _generalConfiguration.DbProviderType, false });

      _availableProjects = projectDao.GetProjects();
    }

    private void LoadAvailableProjectsByFile()
    {
      // With the File provider, ConnectionString is used as a file path; the text is decrypted
      // before XML deserialization replaces the project list.
      string fileContent = File.ReadAllText(_generalConfiguration.ConnectionString);
      fileContent = UtilHelper.DecryptValue(fileContent);
      ConfigurationDataVO projectConfiguration = SerializerHelper.Instance.XmlDeserialize<ConfigurationDataVO>(fileContent);

      _availableProjects = projectConfiguration.Projects;
    }

    public List<ProjectVO> GetAvailableProjects()
    {
      // Returns null rather than an empty list when unlicensed, so callers must handle null.
      if (LicenseController.Instance.VerifyIsLicensed())
      {
        return _availableProjects;
      }

      return null;
    }

    public APIExecutor GetApiExecutorByIdentifier(string contextName, string identifierGuid)
    {
      //Método responsável por retornar a instância da API selecionada verificando o IdentifierGuid
      return ReturnProjectApiExecutor(contextName, identifierGuid);
    }

    private APIExecutor ReturnProjectApiExecutor(string contextName, string identifierGuid)
    {
      APIExecutor result = null;

      try
      {
        if (LicenseController.Instance.VerifyIsLicensed())
        {
          // For example, context "Sales" and identifier "abc" give the key "Sales_abc".
          string instanceKey = string.Format("{0}_{1}", contextName, identifierGuid);
          // The lock covers both the lookup and the insertion, so two threads asking for the same
          // key get a single executor.
          lock (_apiExecutorInstances)
          if (_apiExecutorInstances.ContainsKey(instanceKey) && (_apiExecutorInstances[instanceKey] != null))
          {
            result = _apiExecutorInstances[instanceKey];
          }
          else
          {
            // The first project whose IdentifierGuid matches by ordinal, case-sensitive string
            // equality is used. With no match, result stays null and nothing is cached.
            foreach (ProjectVO project in _availableProjects)
            {
              if (project.IdentifierGuid == identifierGuid)
              {
                if (!_apiExecutorInstances.ContainsKey(instanceKey))
                {
                  // contextName only shapes the key, so one project requested under two context
                  // names gets two separate executors.
                  _apiExecutorInstances.Add(instanceKey, new APIExecutor(project, _generalConfiguration.DbProviderType, _generalConfiguration.ConnectionString));
                }

                result = _apiExecutorInstances[instanceKey];
                break;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Failures are only written to debug output; the caller receives null, as for an
        // unlicensed call or an unknown project.
        Debug.WriteLine("ERRO: Falha ao instanciar objeto[" + ex.Message + "]");
      }

      return result;
    }

    public bool ReloadDataAllProjects()
    {
      return ExecuteReloadDataFromAllProjects();
    }

    private bool ExecuteReloadDataFromAllProjects()
    {
      // Starts true and turns false at the first failed reload, yet every remaining executor is
      // still reloaded. Results true, false, true give false; an empty cache gives true.
      bool result = true;
      lock (_apiExecutorInstances)
      foreach (KeyValuePair<string, APIExecutor> pair in _apiExecutorInstances)
      {
        if (pair.Value != null)
        {
          bool resultApi = pair.Value.ReloadData(string.Empty);
          if (result)
          {
            result = resultApi;
          }
        }
      }

      return result;
    }

    public bool ReloadDataSpecificProject(string contextName, string identifierGuid)
    {
      return ExecuteReloadDataFromSpecificProject(contextName, identifierGuid);
    }

    private bool ExecuteReloadDataFromSpecificProject(string contextName, string identifierGuid)
    {
      // Stays false when no executor was cached for the key, which callers cannot tell apart from
      // a failed reload.
      bool result = false;
      string instanceKey = string.Format("{0}_{1}", contextName, identifierGuid);
      lock (_apiExecutorInstances)
      if (_apiExecutorInstances.ContainsKey(instanceKey))
      {
        APIExecutor apiExecutor = _apiExecutorInstances[instanceKey];
        if (apiExecutor != null)
        {
          //Método responsável por recarregar os dados de uma determinada entidade
          result = apiExecutor.ReloadData(string.Empty);
        }
      }

      return result;
    }

    public SimpleXmlParserExecutor GetSimpleXmlParserExecutor()
    {
      // Not cached: each call returns a fresh parser.
      return new SimpleXmlParserExecutor();
    }

    public SimpleXmlParserExecutor GetSimpleXmlParserExecutor(Guid identifierGuid)
    {
      // Get-or-add under the lock, so the same Guid returns the same instance until
      // ClearAllSimpleParserInstances runs.
      lock (SimpleXmlParserFactories)
      {
        if (!SimpleXmlParserFactories.ContainsKey(identifierGuid))
        {
          SimpleXmlParserExecutor simpleXmlParserExecutor = new SimpleXmlParserExecutor();
          SimpleXmlParserFactories.Add(identifierGuid, simpleXmlParserExecutor);
        }

        return SimpleXmlParserFactories[identifierGuid];
      }
    }

    public void ClearAllSimpleParserInstances()
    {
      // Only empties the cache; later calls for a Guid create new instances.
      lock (SimpleXmlParserFactories)
        SimpleXmlParserFactories.Clear();
    }
  }
}
