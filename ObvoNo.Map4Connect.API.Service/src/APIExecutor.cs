using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.DataType;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.Layout;
using ObvoNo.Map4Connect.DAO.Implementation.Parent.Mapper;
using ObvoNo.Map4Connect.Interface.ValueObject.API;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Context;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.Map4Connect.Helper.General;
using ObvoNo.Map4Connect.Mapper.Service;
using ObvoNo.Map4Connect.Parser.Service;
using TransformationResultTypeEnum = ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Others.TransformationResultTypeEnum;

namespace ObvoNo.Map4Connect.API.Service
{
    /// <summary>
    /// Serviço de ExecutorApi.
    /// </summary>
    public class APIExecutor : MarshalByRefObject
    {
        /// <summary>
        /// Holds everything loaded for one project: the executor context (tables and basic views)
        /// and two caches of deserialized layouts and mappers keyed by GUID. Every public lookup
        /// first checks the license. If the license check fails or any exception occurs, the lookup
        /// returns null or an empty result rather than throwing.
        /// </summary>
        private ApiExecutorContextVO _apiExecutorContext;
        private DataTypeDAOImpl _dataTypeDaoImpl;
        private LayoutDAOImpl _layoutDaoImpl;
        private MapperDAOImpl _mapperDaoImpl;

        private IDictionary<string, LayoutVO> _layouts;
        private IDictionary<string, MapperVO> _mappers;
        /// <summary>
        /// Lock object shared by GetCurrentLayout and GetCurrentMapper, so both caches are read and
        /// filled under the same lock.
        /// </summary>
        private object _object = new object();

        /// <summary>
        /// Método construtor
        /// </summary>
        /// <param name="project">Projeto atual</param>
        /// <param name="dbProviderType">Tipo do provedor de acesso a dados</param>
        /// <param name="connectionString">String de conexão</param>
        public APIExecutor(ProjectVO project,
                        DbProviderTypeEnum dbProviderType,
                        string connectionString)
        {
            // With a null project the context is never created. Later calls that read the context
            // then fail inside their try blocks and return null or defaults.
            if (project == null)
                return;

            // Initialization must run before loading, because loading reads the provider type, the
            // configuration data and the DAOs that initialization sets.
            InitializeApiExecutorContext(project, dbProviderType, connectionString);
            
            LoadApiExecutorContext(project.Id);
        }

        /// <summary>
        /// Inicialização do controlador do executador
        /// </summary>
        /// <param name="project">Projeto atual</param>
        /// <param name="dbProviderType">Tipo do provedor de acesso a dados</param>
        /// <param name="connectionString">String de conexão</param>
        private void InitializeApiExecutorContext(ProjectVO project,
                                                DbProviderTypeEnum dbProviderType,
                                                string connectionString)
        {
            // Builds a new context each time, so a reload starts from empty tables and lookups
            // instead of merging with the previous load.
            _apiExecutorContext = new ApiExecutorContextVO
                                  {
                                      CurrentProject = project,
                                      CurrentDbProviderType = dbProviderType,
                                      CurrentConnectionString = connectionString
                                  };
            
            // New dictionaries here discard every cached deserialized layout and mapper. After
            // ReloadData they are rebuilt from the new tables on first use.
            _layouts = new Dictionary<string, LayoutVO>();
            _mappers = new Dictionary<string, MapperVO>();

            if (_apiExecutorContext.CurrentDbProviderType == DbProviderTypeEnum.File)
            {
                // An empty path leaves ConfigurationData null, so LoadElementsFromFile returns at
                // once and the executor has no layouts or mappers.
                if (String.IsNullOrEmpty(connectionString))
                    return;

                // For the File provider the connection string is the path of the configuration
                // file. A missing file throws here, outside the try.
                var configuration = File.ReadAllText(connectionString);

                try
                {
                    // The file holds an encrypted XML document. If decryption or deserialization
                    // fails, ConfigurationData stays null and nothing is loaded.
                    configuration = configuration.DecryptValue();
                    _apiExecutorContext.ConfigurationData = SerializerHelper.Instance.XmlDeserialize<ConfigurationDataVO>(configuration);
                }
                catch (Exception) { }
            }
            else
            {
                try
                {
                    // If creating a DAO fails, that DAO stays null. LoadElementsFromDb then
                    // throws, which makes LoadApiExecutorContext return false.
                    _dataTypeDaoImpl = InstanceFactory.Instance.GetInstance<DataTypeDAOImpl>(connectionString, dbProviderType, false);
                    _layoutDaoImpl = InstanceFactory.Instance.GetInstance<LayoutDAOImpl>(connectionString, dbProviderType, false);
                    _mapperDaoImpl = InstanceFactory.Instance.GetInstance<MapperDAOImpl>(connectionString, dbProviderType, false);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Carregar controlador do executador
        /// </summary>
        /// <param name="projectId">Identificador do projeto</param>
        /// <returns>retorna o sucesso ou não da execução da operação</returns>
        private bool LoadApiExecutorContext(long projectId)
        {
            try
            {
                // A project id of 0 falls back to the id already stored in the context.
                if (projectId == 0 && _apiExecutorContext != null)
                    projectId = _apiExecutorContext.ProjectId;

                if (_apiExecutorContext != null)
                    LoadContextInformations(projectId);

                // True only means nothing threw. A file with no matching tables still gives true
                // with empty lookups.
                return true;
            }
            catch (Exception)
            {
                // Any failure while loading (a missing DAO, a duplicate GUID, bad layout XML) ends
                // here. Whatever was loaded before the failure stays in the context.
                return false;
            }
        }

        /// <summary>
        /// Carregamento das informações do contexto do executador
        /// </summary>
        /// <param name="projectId">Identificador do projeto</param>
        private void LoadContextInformations(long projectId)
        {
            // Stores the resolved id, so a later call with id 0 reuses it.
            _apiExecutorContext.ProjectId = projectId;

            // The order matters: fetch the tables, sort them, build the layout basics, then build
            // the mapper basics. Mapper basics resolve their layouts from the layout basics, so
            // layouts must be built first.
            if (_apiExecutorContext.CurrentDbProviderType == DbProviderTypeEnum.File)
                LoadElementsFromFile(projectId);
            else
                LoadElementsFromDb(projectId);

            // Ordenar elementos
            OrderSearchedElements();

            // Carregando leiautes básicos
            LoadLayoutTables();

            // Carregando mapeadores básicos
            LoadMapperTables();
        }

        /// <summary>
        /// Recuperação de leiautes e mapeadores do arquivo de configurações
        /// </summary>
        /// <param name="projectId">Identificador do projeto</param>
        private void LoadElementsFromFile(long projectId)
        {
            // Without configuration data the tables stay empty and the rest of the load runs over
            // empty lists.
            if (_apiExecutorContext.ConfigurationData == null)
                return;

            // Recuperando informação de tipos de dado
            _apiExecutorContext.DataTypes.AddRange(_apiExecutorContext.ConfigurationData.DataTypes);

            // Recuperando informações de leiautes
            foreach (var layoutTable in _apiExecutorContext.ConfigurationData.LayoutTables
                .Where(layoutTable => layoutTable.ProjectId == projectId || layoutTable.ProjectId == -1))
            {
                _apiExecutorContext.LayoutTables.Add(layoutTable);
            }

            // Recuperando informações de mapeadores
            foreach (var mapperTable in _apiExecutorContext.ConfigurationData.MapperTables
                .Where(mapperTable => mapperTable.ProjectId == projectId || mapperTable.ProjectId == -1))
            {
                _apiExecutorContext.MapperTables.Add(mapperTable);
            }
        }

        /// <summary>
        /// Recuperação de leiautes e mapeadores do banco de dados
        /// </summary>
        /// <param name="projectId">Identificador do projeto</param>
        private void LoadElementsFromDb(long projectId)
        {
            // A positive id loads one project's layouts and mappers. Zero or a negative id loads
            // all of them from the database. Data types are always loaded in full.
            if (projectId > 0)
            {
                // Recuperando informação de tipos de dado
                _apiExecutorContext.DataTypes = _dataTypeDaoImpl.GetDataTypes();

                // These calls replace the table lists outright; they do not append like the file
                // path does.
                _apiExecutorContext.LayoutTables = _layoutDaoImpl.GetLayoutsByProjectId(projectId);
                _apiExecutorContext.MapperTables = _mapperDaoImpl.GetMappersByProjectId(projectId);
            }
            else
            {
                // Recuperando informação de tipos de dado
                _apiExecutorContext.DataTypes = _dataTypeDaoImpl.GetDataTypes();

                _apiExecutorContext.LayoutTables = _layoutDaoImpl.GetLayouts();
                _apiExecutorContext.MapperTables = _mapperDaoImpl.GetMappers();
            }
        }

        /// <summary>
        /// Ordenar listas buscadas
        /// </summary>
        private void OrderSearchedElements()
        {
            // Sorts by name so the lists keep a stable order. Find on these lists returns the
            // first entry with a matching GUID in that order.
            _apiExecutorContext.DataTypes = _apiExecutorContext.DataTypes.OrderBy(dataType => dataType.Name).ToList();
            _apiExecutorContext.LayoutTables = _apiExecutorContext.LayoutTables.OrderBy(layout => layout.Name).ToList();
            _apiExecutorContext.MapperTables = _apiExecutorContext.MapperTables.OrderBy(mapper => mapper.Name).ToList();
        }

        /// <summary>
        /// Carregar tabelas de leiautes
        /// </summary>
        private void LoadLayoutTables()
        {
            // Cleared first so that rebuilding over a reused context does not hit duplicate keys.
            _apiExecutorContext.LayoutBasics.Clear();

            foreach (var layoutTable in _apiExecutorContext.LayoutTables)
            {
                // Each table's XML content is deserialized here only to take its element tree.
                // Invalid XML aborts the whole load.
                var layoutBasic = new LayoutBasicVO
                                  {
                                      IdentifierGuid = layoutTable.LayoutGuid,
                                      Name = layoutTable.Name,
                                      Description = layoutTable.Description,
                                      LayoutType = layoutTable.LayoutType,
                                      Elements = SerializerHelper.Instance.XmlDeserialize<LayoutVO>(layoutTable.ValueContent).Elements                                      
                                  };

                // Dictionary.Add throws on a repeated layout GUID. The load stops there, and
                // layouts after it in name order are not added.
                _apiExecutorContext.LayoutBasics.Add(layoutBasic.IdentifierGuid, layoutBasic);
            }
        }

        /// <summary>
        /// Carregar tabelas mapeadores
        /// </summary>
        private void LoadMapperTables()
        {
            // Cleared for the same reason as the layout basics.
            _apiExecutorContext.MapperBasics.Clear();

            foreach (var mapperTable in _apiExecutorContext.MapperTables)
            {
                var mapperBasic = new MapperBasicVO
                {
                    IdentifierGuid = mapperTable.MapperGuid,
                    Name = mapperTable.Name,
                    Description = mapperTable.Description,
                    SourceLayout = GetLayoutByIdentifier(mapperTable.InputLayoutGuid),
                    TargetLayout = GetLayoutByIdentifier(mapperTable.TargetLayoutGuid)
                };

                // A repeated mapper GUID throws here and ends the load in the same way as a
                // duplicate layout.
                _apiExecutorContext.MapperBasics.Add(mapperBasic.IdentifierGuid, mapperBasic);
            }
        }

        /// <summary>
        /// Recarregar dados do executador
        /// </summary>
        /// <param name="connectionString">String de conexão eventualmente atualizada</param>
        /// <returns>Retorna sucesso no processo</returns>
        public bool ReloadData(string connectionString = "")
        {
            // An empty argument keeps the current connection string, while a non-empty one
            // replaces it for this and later reloads. The context is read before the try, so an
            // executor built with a null project throws here.
            InitializeApiExecutorContext(_apiExecutorContext.CurrentProject, _apiExecutorContext.CurrentDbProviderType, String.IsNullOrEmpty(connectionString) ? _apiExecutorContext.CurrentConnectionString : connectionString);

            // Reloads by the original project's id, not by any id resolved from 0 during the first
            // load.
            return LoadApiExecutorContext(_apiExecutorContext.CurrentProject.Id);
        }

        /// <summary>
        /// Recuperar leiaute pelo identificador
        /// </summary>
        /// <param name="layoutIdentifierGuid">Identificador do leiaute</param>
        /// <returns>Retorna os dados de Recuperar leiaute pelo identificador.</returns>
        public LayoutBasicVO GetLayoutByIdentifier(string layoutIdentifierGuid)
        {
            return GetLayoutBasicByIdentifier(layoutIdentifierGuid);
        }

        /// <summary>
        /// Recuperar leiaute básico pelo identificador
        /// </summary>
        /// <param name="layoutIdentifierGuid">Identificador do leiaute</param>
        /// <returns>Retorna os dados de Recuperar leiaute básico pelo identificador.</returns>
        private LayoutBasicVO GetLayoutBasicByIdentifier(string layoutIdentifierGuid)
        {
            try
            {
                // Unlicensed, unknown GUID and errors all give null, so callers cannot tell these
                // cases apart.
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    if (_apiExecutorContext.LayoutBasics.ContainsKey(layoutIdentifierGuid))
                        return _apiExecutorContext.LayoutBasics[layoutIdentifierGuid];
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Recuperar leiaute pelo nome
        /// </summary>
        /// <param name="layoutName">Nome do leiaute</param>
        /// <returns>Retorna os dados de Recuperar leiaute pelo nome.</returns>
        public LayoutBasicVO GetLayoutByName(string layoutName)
        {
            return GetLayoutBasicByName(layoutName);
        }

        /// <summary>
        /// Recuperar leiaute básico pelo nome
        /// </summary>
        /// <param name="layoutName">Nome do leiaute</param>
        /// <returns>Retorna os dados de Recuperar leiaute básico pelo nome.</returns>
        private LayoutBasicVO GetLayoutBasicByName(string layoutName)
        {
            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // Linear scan with exact, case-sensitive comparison. With several layouts of
                    // the same name, the first one in dictionary enumeration order is returned.
                    foreach (var layoutBasic in _apiExecutorContext.LayoutBasics.Values)
                        if (layoutBasic.Name == layoutName)
                            return layoutBasic;
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Recuperar leiautes
        /// </summary>
        /// <returns>Retorna os dados de Recuperar leiautes.</returns>
        public Dictionary<string, LayoutBasicVO> GetLayouts()
        {
            return GetLayoutBasics();
        }

        /// <summary>
        /// Recuperar leiautes básicos
        /// </summary>
        /// <returns>Retorna os dados de Recuperar leiautes básicos.</returns>
        private Dictionary<string, LayoutBasicVO> GetLayoutBasics()
        {
            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // Returns the live dictionary held by the context, not a snapshot. A reload
                    // clears and refills this same instance.
                    return _apiExecutorContext.LayoutBasics;
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Recuperar os valores atuais do elemento atual pelo identificador do elemento
        /// </summary>
        /// <param name="elements">Lista de Elementos onde o elemento está contido</param>
        /// <param name="elementIdentifierGuid">Identificador do elemento</param>
        /// <returns>Retorna os dados do elemento com o valor atual pelo identificador do elemento.</returns>
        public List<ElementXPathValueBasicVO> GetValuesByElementIdentifier(IEnumerable<ElementVO> elements, string elementIdentifierGuid)
        {
            return GetElementValueByIdentifier(elements, elementIdentifierGuid);
        }

        /// <summary>
        /// Recuperar elemento com valor atual pelo identificador do elemento
        /// </summary>
        /// <param name="elements">Lista de Elementos onde o elemento está contido</param>
        /// <param name="valuedElementIdentifierGuid">Identificador do elemento</param>
        /// <returns>Retorna os dados do elemento pelo identificador do elemento.</returns>
        private List<ElementXPathValueBasicVO> GetElementValueByIdentifier(IEnumerable<ElementVO> elements, string valuedElementIdentifierGuid)
        {
            List<ElementXPathValueBasicVO> elementXPathValues = null;

            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // Depth-first search that stops at the first element whose GUID matches.
                    foreach (var element in elements)
                    {
                        if (element.ElementGuid == valuedElementIdentifierGuid)
                        {
                            // Once a GUID matches, the result is at least an empty list, even if
                            // the element holds no values.
                            elementXPathValues = new List<ElementXPathValueBasicVO>();

                            var valuedElement = element as ValuedElementVO;
                            if (valuedElement != null)
                            {                                
                                elementXPathValues = AddCurrentValues(elementXPathValues, valuedElement.CurrentValues);
                                break;
                            }

                            var groupTagElement = element as GroupTagElementVO;
                            if (groupTagElement != null)
                            {
                                elementXPathValues = AddCurrentValues(elementXPathValues, groupTagElement.CurrentValues);
                                break;
                            }

                            var lineElement = element as LineElementVO;
                            if (lineElement != null)
                            {
                                elementXPathValues = AddCurrentValues(elementXPathValues, lineElement.CurrentValues);
                                break;
                            }

                            // If the match is not a valued, group tag or line element, the loop
                            // goes on without the break at the end. A later sibling's subtree can
                            // then replace the empty list. If no such sibling follows, an empty
                            // list is returned instead of null.
                            continue;
                        }
                        else
                        {
                            var withChildrenElement = element as WithChildrenElementVO;
                            if (withChildrenElement != null)
                            {
                                // The result of the subtree search replaces the current value.
                                // Null means the GUID was not found there and the loop keeps
                                // going.
                                elementXPathValues = GetElementValueByIdentifier(withChildrenElement.Elements, valuedElementIdentifierGuid);
                            }
                            else
                            {
                                var characterIgnoreGroupElement = element as CharacterIgnoreGroupElementVO;
                                if (characterIgnoreGroupElement != null)
                                {
                                    elementXPathValues = GetElementValueByIdentifier(characterIgnoreGroupElement.Elements, valuedElementIdentifierGuid);
                                }
                                else
                                {
                                    var tagElement = element as TagElementVO;
                                    // Tag elements are searched only when they have children.
                                    if (tagElement != null && tagElement.Elements.Count > 0)
                                    {
                                        elementXPathValues = GetElementValueByIdentifier(tagElement.Elements, valuedElementIdentifierGuid);
                                    }
                                }
                            }
                        }

                        // Stops at the first subtree that produced a list, which may be empty.
                        if (elementXPathValues != null)
                            break;
                    }                    
                }
            }
            catch (Exception) { }

            // Null means no element with that GUID was found, or the license check failed.
            return elementXPathValues;
        }

        /// <summary>
        /// Recuperar os valores atuais do elemento atual pelo nome do elemento
        /// </summary>
        /// <param name="elements">Lista de Elementos onde o elemento está contido</param>
        /// <param name="elementName">Nome do elemento</param>
        /// <returns>Retorna os dados do elemento com o valor atual pelo nome do elemento.</returns>
        public List<ElementXPathValueBasicVO> GetValuesByElementName(IEnumerable<ElementVO> elements, string elementName)
        {
            // The search name is upper-cased once here and each element name is upper-cased in the
            // search, making the match case-insensitive under current-culture rules. A null name
            // throws here, outside any try.
            return GetElementValueByName(elements, elementName.ToUpper());
        }

        /// <summary>
        /// Recuperar elemento com valor atual pelo nome do elemento
        /// </summary>
        /// <param name="elements">Lista de Elementos onde o elemento está contido</param>
        /// <param name="valuedElementName">Nome do elemento</param>
        /// <param name="elementXPathValues">Dados do elemento pelo nome do elemento</param>
        /// <returns>Retorna os dados do elemento pelo nome do elemento.</returns>
        private List<ElementXPathValueBasicVO> GetElementValueByName(IEnumerable<ElementVO> elements, string valuedElementName, List<ElementXPathValueBasicVO> elementXPathValues = null)
        {
            // Unlike the GUID search, this collects the values of every element with the name
            // anywhere in the tree. The list is threaded through the recursion.
            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    foreach (var element in elements)
                    {
                        // The children of a matched element are not searched, so a same-named
                        // descendant of a match is skipped.
                        if (element.Name.ToUpper() == valuedElementName)
                        {
                            var valuedElement = element as ValuedElementVO;
                            if (valuedElement != null)
                            {
                                elementXPathValues = AddCurrentValues(elementXPathValues, valuedElement.CurrentValues);
                                // Continue keeps scanning siblings so that repeated names are all
                                // gathered.
                                continue;
                            }

                            var groupTagElement = element as GroupTagElementVO;
                            if (groupTagElement != null)
                            {
                                elementXPathValues = AddCurrentValues(elementXPathValues, groupTagElement.CurrentValues);
                                continue;
                            }

                            var lineElement = element as LineElementVO;
                            if (lineElement != null)
                                elementXPathValues = AddCurrentValues(elementXPathValues, lineElement.CurrentValues);
                        }
                        else
                        {
                            var withChildrenElement = element as WithChildrenElementVO;
                            if (withChildrenElement != null)
                            {
                                // The accumulated list is passed down and returned, so matches
                                // from all branches end up in one list.
                                elementXPathValues = GetElementValueByName(withChildrenElement.Elements, valuedElementName, elementXPathValues);
                            }
                            else
                            {
                                var characterIgnoreGroupElement = element as CharacterIgnoreGroupElementVO;
                                if (characterIgnoreGroupElement != null)
                                {
                                    elementXPathValues = GetElementValueByName(characterIgnoreGroupElement.Elements, valuedElementName, elementXPathValues);
                                }
                                else
                                {
                                    var tagElement = element as TagElementVO;
                                    if (tagElement != null && tagElement.Elements.Count > 0)
                                    {
                                        elementXPathValues = GetElementValueByName(tagElement.Elements, valuedElementName, elementXPathValues);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            // Null when nothing matched. A non-empty result can hold values from several elements.
            return elementXPathValues;
        }

        /// <summary>
        /// Recuperar os valores atuais do elemento atual pelo xpath do elemento
        /// </summary>
        /// <param name="elements">Lista de Elementos onde o elemento está contido</param>
        /// <param name="elementXPath">xpath do elemento</param>
        /// <returns>Retorna os dados do elemento com o valor atual pelo xpath do elemento.</returns>
        public List<ElementXPathValueBasicVO> GetValuesByElementXPath(IEnumerable<ElementVO> elements, string elementXPath)
        {
            // The XPath is matched as a whole string after upper-casing both sides. No XPath
            // evaluation is done.
            return GetElementValueByXPath(elements, elementXPath.ToUpper());
        }

        /// <summary>
        /// Recuperar elemento com valor atual pelo xpath do elemento
        /// </summary>
        /// <param name="elements">Lista de Elementos onde o elemento está contido</param>
        /// <param name="valuedElementXPath">xpath do elemento</param>
        /// <param name="elementXPathValues">Dados do elemento pelo xpath do elemento</param>
        /// <returns>Retorna os dados do elemento pelo xpath do elemento.</returns>
        private List<ElementXPathValueBasicVO> GetElementValueByXPath(IEnumerable<ElementVO> elements, string valuedElementXPath, List<ElementXPathValueBasicVO> elementXPathValues = null)
        {
            // Same gathering rules as the name search, but keyed on each element's FullXPath.
            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    foreach (var element in elements)
                    {
                        // A null FullXPath on any visited element throws. Because of the catch
                        // below, the search then returns whatever was gathered so far.
                        if (element.FullXPath.ToUpper() == valuedElementXPath)
                        {
                            var valuedElement = element as ValuedElementVO;
                            if (valuedElement != null)
                            {
                                elementXPathValues = AddCurrentValues(elementXPathValues, valuedElement.CurrentValues);
                                continue;
                            }

                            var groupTagElement = element as GroupTagElementVO;
                            if (groupTagElement != null)
                            {
                                elementXPathValues = AddCurrentValues(elementXPathValues, groupTagElement.CurrentValues);
                                continue;
                            }

                            var lineElement = element as LineElementVO;
                            if (lineElement != null)
                                elementXPathValues = AddCurrentValues(elementXPathValues, lineElement.CurrentValues);
                        }
                        else
                        {
                            var withChildrenElement = element as WithChildrenElementVO;
                            if (withChildrenElement != null)
                            {
                                elementXPathValues = GetElementValueByXPath(withChildrenElement.Elements, valuedElementXPath, elementXPathValues);
                            }
                            else
                            {
                                var characterIgnoreGroupElement = element as CharacterIgnoreGroupElementVO;
                                if (characterIgnoreGroupElement != null)
                                {
                                    elementXPathValues = GetElementValueByXPath(characterIgnoreGroupElement.Elements, valuedElementXPath, elementXPathValues);
                                }
                                else
                                {
                                    var tagElement = element as TagElementVO;
                                    if (tagElement != null && tagElement.Elements.Count > 0)
                                    {
                                        elementXPathValues = GetElementValueByXPath(tagElement.Elements, valuedElementXPath, elementXPathValues);
                                    }
                                }
                            }
                        }
                    }                    
                }
            }
            catch (Exception) { }

            return elementXPathValues;
        }

        /// <summary>
        /// Adiciona os valores para busca pelo path/nome do elemento
        /// </summary>
        /// <param name="elementXPathValues">Lista de Tags/Valores do elemento</param>
        /// <param name="currentValues">Valor atual do elemento</param>
        /// <returns>Retorna os dados do elemento adicionado os valores para busca pelo path/nome.</returns>
        private List<ElementXPathValueBasicVO> AddCurrentValues(List<ElementXPathValueBasicVO> elementXPathValues, IEnumerable<ElementXPathValueVO> currentValues)
        {
            // Created on the first match, so callers get null until some element matches.
            if (elementXPathValues == null)
                elementXPathValues = new List<ElementXPathValueBasicVO>();

            // Only FullXPath, Value and XPath are carried into the basic value objects.
            foreach (var currentValue in currentValues)
            {
                elementXPathValues.Add(new ElementXPathValueBasicVO
                {
                    FullXPath = currentValue.FullXPath,
                    Value = currentValue.Value,
                    XPath = currentValue.XPath
                });
            }

            return elementXPathValues;
        }

        /// <summary>
        /// Recuperar mapeador pelo identificador
        /// </summary>
        /// <param name="mapperIdentifierGuid">Identificador do mapeador</param>
        /// <returns>Retorna os dados de Recuperar mapeador pelo identificador.</returns>
        public MapperBasicVO GetMapperByIdentifier(string mapperIdentifierGuid)
        {
            return GetMapperBasicByIdentifier(mapperIdentifierGuid);
        }

        /// <summary>
        /// Recuperar mapeador básico pelo identificador
        /// </summary>
        /// <param name="mapperIdentifierGuid">Identificador do mapeador</param>
        /// <returns>Retorna os dados de Recuperar mapeador básico pelo identificador.</returns>
        private MapperBasicVO GetMapperBasicByIdentifier(string mapperIdentifierGuid)
        {
            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // Lookup by exact GUID only. Unlicensed or unknown gives null.
                    if (_apiExecutorContext.MapperBasics.ContainsKey(mapperIdentifierGuid))
                        return _apiExecutorContext.MapperBasics[mapperIdentifierGuid];
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Recuperar mapeador pelo nome
        /// </summary>
        /// <param name="mapperName">Nome do mapeador</param>
        /// <returns>Retorna os dados de Recuperar mapeador pelo nome.</returns>
        public MapperBasicVO GetMapperByName(string mapperName)
        {
            return GetMapperBasicByName(mapperName);
        }

        /// <summary>
        /// Recuperar mapeador básico pelo nome
        /// </summary>
        /// <param name="mapperName">Nome do mapeador</param>
        /// <returns>Retorna os dados de Recuperar mapeador básico pelo nome.</returns>
        private MapperBasicVO GetMapperBasicByName(string mapperName)
        {
            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // Exact, case-sensitive scan. The first mapper with the name in enumeration
                    // order wins.
                    foreach (var mapperBasic in _apiExecutorContext.MapperBasics.Values)
                        if (mapperBasic.Name == mapperName)
                            return mapperBasic;
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Recuperar mapeadores
        /// </summary>
        /// <returns>Retorna os dados de Recuperar mapeadores.</returns>
        public Dictionary<string, MapperBasicVO> GetMappers()
        {
            return GetMapperBasics();
        }

        /// <summary>
        /// Recuperar mapeadores básicos
        /// </summary>
        /// <returns>Retorna os dados de Recuperar mapeadores básicos.</returns>
        private Dictionary<string, MapperBasicVO> GetMapperBasics()
        {
            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // Returns the live dictionary, which a reload clears and refills.
                    return _apiExecutorContext.MapperBasics;
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Executar parser
        /// </summary>
        /// <param name="layoutIdentifierGuid">Identificador do layout</param>
        /// <param name="contentMessage">Conteúdo da mensagem</param>
        /// <returns>Returna o resultado da execução</returns>
        public ParserResultBasicVO ExecuteParser(string layoutIdentifierGuid, string contentMessage)
        {
            return ExecuteParserResultBasic(layoutIdentifierGuid, contentMessage);
        }

        /// <summary>
        /// Executar parser básico
        /// </summary>
        /// <param name="layoutIdentifierGuid">Identificador do leiaute</param>
        /// <param name="contentMessage">Conteúdo da mensagem</param>
        private ParserResultBasicVO ExecuteParserResultBasic(string layoutIdentifierGuid, string contentMessage)
        {
            // Returned even on failure. When unlicensed or on an exception, its fields keep their
            // defaults and it holds no error message.
            var parserResultBasic = new ParserResultBasicVO();

            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // Looks in the raw tables, not the layout basics, so a layout whose table
                    // loaded but whose basic failed can still be parsed.
                    var parsedLayoutTable = _apiExecutorContext.LayoutTables.Find(x => x.LayoutGuid == layoutIdentifierGuid);

                    if (parsedLayoutTable != null)
                    {
                        var parserResult = ExecuteLayoutParser(contentMessage, parsedLayoutTable, parserResultBasic);

                        // Null when the layout type is neither XML schema nor text. The basic
                        // result is then returned with ParsedLayout filled in only for handled
                        // types.
                        if (parserResult != null)
                        {
                            parserResultBasic.ExtractedValues = parserResult.ExtratedValues;
                            parserResultBasic.Errors = parserResult.ResultMessage.GetTransformationResultMessages();
                            parserResultBasic.ProcessParserResult = parserResult.ProcessParserResult;

                            return parserResultBasic;
                        }
                    }
                    else
                    {
                        // An unknown GUID gives an Error result with one message instead of null.
                        parserResultBasic.ProcessParserResult = ProcessParserResultEnum.Error;
                        parserResultBasic.Errors.Add(new TransformationResultMessageVO
                                                     {
                                                         TransformationResultType = TransformationResultTypeEnum.Error,
                                                         Message = String.Format("O leiaute com identificador: '{0}' não foi encontrado", layoutIdentifierGuid),
                                                         ValidationKindError = ValidationKindErrorEnum.ValueByLocalization
                                                     });
                    }
                }
            }
            catch (Exception) { }
            
            return parserResultBasic;
        }

        /// <summary>
        /// Executar o parser
        /// </summary>
        /// <param name="contentMessage">Conteúdo da mensagem a ser parseado</param>
        /// <param name="layoutToParse">Tabela de leiaute que será parseado</param>
        /// <param name="parserResultBasic">Resultado da execução do parser</param>
        private ParserContextVO ExecuteLayoutParser(string contentMessage, LayoutTableVO layoutToParse, ParserResultBasicVO parserResultBasic)
        {
            ParserContextVO parserResult = null;
            // The layout table is passed in, so on a cache miss the layout is deserialized from it
            // without searching the table list again.
            var parsedLayout = GetCurrentLayout(layoutToParse.LayoutGuid, layoutToParse);

            // Only XML schema, positional text and delimited text layouts are parsed. Any other
            // type returns null.
            switch (layoutToParse.LayoutType)
            {
                case LayoutTypeEnum.XMLSchema:
                    parserResult = new XmlSchemaParserFactory(_apiExecutorContext.DataTypes).ExecuteParser(parsedLayout, contentMessage);
                    // Filled after the parser ran, so ParsedLayout exposes the elements of the
                    // layout the parser worked on.
                    PopulateParsedLayout(parserResultBasic, parsedLayout);
                    break;
                case LayoutTypeEnum.PositionalText:
                case LayoutTypeEnum.DelimitedText:
                    // Positional and delimited text share the text parser, which tells them apart
                    // by the layout it is given.
                    parserResult = new TextParserFactory(_apiExecutorContext.DataTypes).ExecuteParser(parsedLayout, contentMessage);
                    PopulateParsedLayout(parserResultBasic, parsedLayout);
                    break;
            }

            return parserResult;
        }

        /// <summary>
        /// Recuperar leiaute de mapeamento
        /// </summary>
        /// <param name="layoutGuid">Identificador do leiaute</param>
        /// <param name="layoutToParse">Tabela de layout a ser parseado</param>
        /// <returns>Leiaute de mapeamento já carregado</returns>
        private LayoutVO GetCurrentLayout(string layoutGuid, LayoutTableVO layoutToParse = null)
        {
            // The dictionary is normally set by initialization. This covers use before that point.
            if (_layouts == null)
                _layouts = new Dictionary<string, LayoutVO>();

            LayoutVO layout;

            lock (_object)
            {
                // Check and add happen under one lock, so two threads missing the same GUID cannot
                // both call Add. Dictionary.Add would throw on the second one.
                if (!_layouts.TryGetValue(layoutGuid, out layout))
                {
                    try
                    {
                        if (layoutToParse == null)
                        {
                            // Without a table argument the layout is found by GUID. An unknown
                            // GUID or bad XML leaves layout null and nothing is cached.
                            var layoutTable = _apiExecutorContext.LayoutTables.Find(x => x.LayoutGuid == layoutGuid);
                            layout = SerializerHelper.Instance.XmlDeserialize<LayoutVO>(layoutTable.ValueContent);
                        }
                        else
                            layout = SerializerHelper.Instance.XmlDeserialize<LayoutVO>(layoutToParse.ValueContent);
                        _layouts.Add(layoutGuid, layout);
                    }
                    catch
                    {
                    }
                }
            }

            // Callers get the result of DataCopy, not the cached instance itself. A layout that
            // failed to load is null here.
            return layout.DataCopy();
        }

        /// <summary>
        /// Preencher leiaute com parser executado
        /// </summary>
        /// <param name="parserResultBasic">Resultado da execução do parser</param>
        /// <param name="layout">Leiaute básico de resultado do parser</param>
        private void PopulateParsedLayout(ParserResultBasicVO parserResultBasic, LayoutVO layout)
        {
            parserResultBasic.ParsedLayout = new LayoutBasicVO
                                             {
                                                 IdentifierGuid = layout.LayoutGuid,
                                                 Description = layout.Description,
                                                 Name = layout.Name,
                                                 LayoutType = layout.LayoutType,
                                                 Elements = layout.Elements
                                             };
        }

        /// <summary>
        /// Executar mapeamento
        /// </summary>
        /// <param name="mapperIdentifier">Identificador ou nome do mapeador</param>
        /// <param name="contentMessage">Conteúdo da mensagem</param>
        /// <param name="isIgnoreValidationsErrorsInInputParser">Ignorar erros de validação no parser de entrada</param>
        /// <param name="targetFileName">Nome do arquivo de destino</param>
        /// <returns>Retorna o resultado do mapeador básico executado</returns>
        public MapperResultBasicVO ExecuteMapper(string mapperIdentifier, string contentMessage, bool isIgnoreValidationsErrorsInInputParser = false, string targetFileName = "")
        {
            // Without a context dictionary, the mapper gets no context variables.
            return ExecuteMapperResult(mapperIdentifier, contentMessage, null, isIgnoreValidationsErrorsInInputParser, targetFileName);
        }

        /// <summary>
        /// Executar mapeamento
        /// </summary>
        /// <param name="mapperIdentifier">Identificador ou nome do mapeador</param>
        /// <param name="contentMessage">Conteúdo da mensagem</param>
        /// <param name="contextDictionary">Dicionário de variáveis de contexto</param>
        /// <param name="isIgnoreValidationsErrorsInInputParser">Ignorar erros de validação no parser de entrada</param>
        /// <param name="targetFileName">Nome do arquivo de destino</param>
        /// <returns>Retorna o resultado do mapeador básico executado</returns>
        public MapperResultBasicVO ExecuteMapper(string mapperIdentifier, string contentMessage, Dictionary<string, object> contextDictionary, bool isIgnoreValidationsErrorsInInputParser = false, string targetFileName = "")
        {
            return ExecuteMapperResult(mapperIdentifier, contentMessage, contextDictionary, isIgnoreValidationsErrorsInInputParser, targetFileName);
        }

        /// <summary>
        /// Executar mapeamento
        /// </summary>
        /// <param name="mapperIdentifier">Identificador ou nome do mapeador</param>
        /// <param name="contentMessage">Conteúdo da mensagem</param>
        /// <param name="contextDictionary">Dicionário de variáveis de contexto</param>
        /// <param name="isIgnoreValidationsErrorsInInputParser">Ignorar erros de validação no parser de entrada</param>
        /// <param name="targetFileName">Nome do arquivo de destino</param>
        /// <returns>Retorna o resultado do mapeador básico executado</returns>
        private MapperResultBasicVO ExecuteMapperResult(string mapperIdentifier, string contentMessage, Dictionary<string, object> contextDictionary, bool isIgnoreValidationsErrorsInInputParser = false, string targetFileName = "")
        {
            var mapperResultBasic = new MapperResultBasicVO();

            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // The identifier is matched only against mapper GUIDs, not names.
                    var mapperToTransform = _apiExecutorContext.MapperTables.Find(x => x.MapperGuid == mapperIdentifier);

                    if (mapperToTransform != null)
                    {
                        ExecuteMappingResult(contentMessage, mapperToTransform, mapperResultBasic, contextDictionary, isIgnoreValidationsErrorsInInputParser, targetFileName);
                    }
                    else
                    {
                        mapperResultBasic.ProcessMapperResult = ProcessMapperResultEnum.Error;
                        // An unknown GUID sets Error and writes a message with the GUID.
                        mapperResultBasic.ResultMessage.WriteErrorMessage(ValidationKindErrorEnum.ValueByLocalization, "O mapeador com identificador: '{0}' não foi encontrado", mapperIdentifier);
                    }
                }
            }
            catch (Exception) { }

            // When unlicensed or on an exception, the result keeps its defaults.
            return mapperResultBasic;
        }

        /// <summary>
        /// Executar mapeamento
        /// </summary>
        /// <param name="contentMessage">Conteúdo da mensagem que será mapeada</param>
        /// <param name="mapperToTransform">Tabela de mapeador</param>
        /// <param name="mapperResultBasic">Resultado do processo de mapeamento básico</param>
        /// <param name="contextDictionary">Dicionário de variáveis de contexto</param>
        /// <param name="isIgnoreValidationsErrorsInInputParser">Ignorar erros de validação no parser de entrada</param>
        /// <param name="targetFileName">Nome do arquivo de destino</param>
        private void ExecuteMappingResult(string contentMessage, MapperTableVO mapperToTransform, MapperResultBasicVO mapperResultBasic, Dictionary<string, object> contextDictionary, bool isIgnoreValidationsErrorsInInputParser = false, string targetFileName = "")
        {
            // Null when the mapper XML could not be deserialized (see GetCurrentMapper), which
            // leads to the Error branch below.
            var mapperToTransformResult = GetCurrentMapper(mapperToTransform);

            if (mapperToTransformResult != null)
            {
                // The target layout is needed by both kinds of mapper, so it is resolved before
                // the branch.
                mapperToTransformResult.TargetLayout = GetCurrentLayout(mapperToTransformResult.TargetLayoutGuid);

                MappingResultVO mappingResult;

                // XPath mappers work directly on the message and need no input layout. Other
                // mappers parse through the input layout, which is loaded only in that branch.
                if (mapperToTransformResult.IsXPathMapper)
                {
                    using (var transformer = new XPathMapperFactory(_apiExecutorContext.DataTypes))
                    {
                        mappingResult = transformer.ExecuteMapper(mapperToTransformResult, contentMessage);
                    }
                }                
                else
                {
                    mapperToTransformResult.InputLayout = GetCurrentLayout(mapperToTransformResult.InputLayoutGuid);
                    
                    Dictionary<string, object> contextDictionaryCopy = null;

                    if (contextDictionary != null)
                    {
                        // The caller's dictionary is copied into one with case-insensitive keys,
                        // so the mapper sees keys regardless of case and the caller's dictionary
                        // is left as it was. Keys that differ only by case make Add throw, and the
                        // caught exception leaves the result at its defaults.
                        contextDictionaryCopy = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                        foreach (var pair in contextDictionary)
                        {
                            contextDictionaryCopy.Add(pair.Key, pair.Value);
                        }
                    }

                    using (var transformer = new MapperFactory(_apiExecutorContext.DataTypes))
                    {
                        mappingResult = transformer.ExecuteMapper(mapperToTransformResult, contentMessage, isIgnoreValidationsErrorsInInputParser, targetFileName, contextDictionaryCopy);
                    }

                    // The copy is emptied once the transformer has been disposed. Keep this after
                    // the using block, since the mapper reads the copy while it runs.
                    if (contextDictionaryCopy != null)
                    {
                        contextDictionaryCopy.Clear();
                        contextDictionaryCopy = null;
                    }
                }

                // Set even when the mapping returned null, so callers can still inspect the mapper
                // that was tried.
                mapperResultBasic.CurrentMapper = mapperToTransformResult;

                if (mappingResult != null)
                {
                    mapperResultBasic.TransformedDocument = mappingResult.TransformedDocument;
                    mapperResultBasic.ProcessMapperResult = mappingResult.ProcessMapperResult;
                    mapperResultBasic.SourceLayoutResult = mappingResult.InputLayout;
                    mapperResultBasic.TargetLayoutResult = mappingResult.TargetLayout;
                    mapperResultBasic.ResultMessage = mappingResult.ResultMessage;
                    mapperResultBasic.AlertMessage = mappingResult.AlertMessage;
                    mapperResultBasic.InputDocument = mappingResult.InputDocument;

                    // Dispose comes after every field is copied out. The copied references still
                    // point at objects produced by this mapping result.
                    mappingResult.Dispose();
                    mappingResult = null;
                }
            }
            else
            {
                // No message is written in this case; only the Error state signals the failed
                // mapper load.
                mapperResultBasic.ProcessMapperResult = ProcessMapperResultEnum.Error;
            }
        }

        /// <summary>
        /// Recuperar mapeador de mapeamento
        /// </summary>
        /// <param name="mapperToTransform">Tabela do mapeador a ser utilizado</param>
        /// <returns>Mapeador de mapeamento já carregado</returns>
        private MapperVO GetCurrentMapper(MapperTableVO mapperToTransform)
        {
            if (_mappers == null)
                _mappers = new Dictionary<string, MapperVO>();

            MapperVO mapper;

            lock (_object)
            {
                // Same single-lock check-then-add as GetCurrentLayout, keyed by the mapper GUID.
                if (!_mappers.TryGetValue(mapperToTransform.MapperGuid, out mapper))
                {
                    try
                    {
                        // On bad XML, mapper stays null and nothing is cached, so the next call
                        // tries to deserialize again.
                        mapper = SerializerHelper.Instance.XmlDeserialize<MapperVO>(mapperToTransform.ValueContent);
                        _mappers.Add(mapperToTransform.MapperGuid, mapper);
                    }
                    catch
                    {
                    }
                }
            }

            // Callers receive the result of DataCopy, not the cached instance.
            return mapper.DataCopy();
        }

        /// <summary>
        /// Recuperar uma coleção de fullXPaths referente a um leiaute
        /// </summary>
        /// <param name="elements">Coleção de Elementos do leiaute</param>
        /// <returns>Coleção de FullXPaths do leiaute</returns>
        public List<string> GetFullXPathsFromLayout(IEnumerable<ElementVO> elements)
        {
            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // Null when unlicensed or when the helper throws.
                    return UtilHelper.GetFullXPathsFromLayout(elements);
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Recuperar pares de Dicionário de Full XPaths referente a um leiaute
        /// </summary>
        /// <param name="elements">Coleção de Elementos do leiaute</param>
        /// <returns>Coleção de pares de Dicionário de FullXPaths do leiaute</returns>
        public Dictionary<string, string> GetFullXPathsDictionary(IEnumerable<ElementVO> elements)
        {
            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // Null when unlicensed or when the helper throws.
                    return UtilHelper.GetFullXPathsDictionaryFromLayout(elements);
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Recuperar informações do projeto atual
        /// </summary>
        /// <returns>Dados do projeto atual</returns>
        public ProjectVO GetCurrentProject()
        {
            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // Gives back the project stored in the context. It is null when the executor
                    // was built without a project, because the context does not exist then.
                    return _apiExecutorContext.CurrentProject;
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Recuperar lista de contagem de linhas de elementos baseado num leiaute de texto
        /// </summary>
        /// <param name="elements">Coleção de Elementos do leiaute</param>
        /// <returns>Lista de contagem de linhas de elementos</returns>
        public List<LineCountVO> GetLineCountList(IEnumerable<ElementVO> elements)
        {
            return GetLineCountFromElements(elements);
        }

        /// <summary>
        /// Recuperar lista de contagem de linhas de elementos baseado num leiaute de texto
        /// </summary>
        /// <param name="elements">Coleção de Elementos do leiaute</param>
        /// <param name="lineCountList">Lista de contagem de linhas de elementos</param>
        /// <returns>Lista de contagem de linhas de elementos</returns>
        private List<LineCountVO> GetLineCountFromElements(IEnumerable<ElementVO> elements, List<LineCountVO> lineCountList = null)
        {
            try
            {
                if (LicenseController.Instance.VerifyIsLicensed())
                {
                    // One list is created at the top level and filled through the recursion. The
                    // return values of the nested calls are ignored because they fill the same
                    // list.
                    if (lineCountList == null)
                        lineCountList = new List<LineCountVO>();

                    foreach (var element in elements)
                    {
                        var lineElement = element as LineElementVO;
                        if (lineElement != null)
                        {
                            // The line is recorded before its children, so nested lines follow
                            // their parent in the list.
                            lineCountList = AddLineCount(lineCountList, lineElement);

                            if (lineElement.Elements.Count > 0)
                            {
                                GetLineCountFromElements(lineElement.Elements, lineCountList);
                            }

                            continue;
                        }

                        // Containers are not counted themselves; only lines inside them are
                        // recorded.
                        var withChildrenElement = element as WithChildrenElementVO;
                        if (withChildrenElement != null)
                        {
                            if (withChildrenElement.Elements.Count > 0)
                            {
                                GetLineCountFromElements(withChildrenElement.Elements, lineCountList);
                            }
                            continue;
                        }

                        var characterIgnoreGroupElement = element as CharacterIgnoreGroupElementVO;
                        if (characterIgnoreGroupElement != null)
                        {
                            if (characterIgnoreGroupElement.Elements.Count > 0)
                            {
                                GetLineCountFromElements(characterIgnoreGroupElement.Elements, lineCountList);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            // If an element throws partway through, the lines counted so far are still returned.
            return lineCountList;
        }

        /// <summary>
        /// Adiciona uma linha na lista de contagem de linhas e tamanho
        /// </summary>
        /// <param name="lineCountList">Lista de contagem de linhas de elementos</param>
        /// <param name="lineElement">Element de linha do leiaute de texto</param>
        /// <returns>Lista de contagem de linhas de elementos</returns>
        private List<LineCountVO> AddLineCount(List<LineCountVO> lineCountList, LineElementVO lineElement)
        {
            // Line length is the length of the initial value plus the LengthField of each direct
            // field child. Fields inside nested groups do not count. For example, an initial value
            // "01" with fields of 10 and 5 gives 2 + 10 + 5 = 17. A null InitialValue throws.
            var fieldCount = lineElement.InitialValue.Length;

            foreach (var element in lineElement.Elements)
            {
                var field = element as FieldElementVO;

                if (field != null)
                {
                    fieldCount += field.LengthField;
                }
            }

            // Each line element gets one entry keyed by its GUID. A line reached twice would be
            // added twice.
            lineCountList.Add(new LineCountVO
                              {
                                  LineIdentifier = lineElement.ElementGuid, 
                                  LineName = lineElement.Name, 
                                  FullXPath = lineElement.FullXPath, 
                                  NumberOfLength = fieldCount
                              });
            
            return lineCountList;
        }
    }
}
