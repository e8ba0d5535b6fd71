/*
 * Finds and loads global.config, adds or removes the "M4C" marker around encrypted (and optionally
 * compressed) values, walks layout element trees to collect FullXPaths, edits WinForms tree nodes,
 * deep-copies objects and tests SQL Server connection strings. Configuration lookup runs
 * GetGeneralConfiguration, which picks a path from the CodeBase directory or the Location
 * directory, and then LoadGeneralConfiguration, which reads the file and deserializes it.
 * Encryption wraps from the inside out: compress, then encrypt, then prefix. The decrypt methods
 * undo this in reverse order, stripping the prefix first. The four encryption methods share one
 * static flag, so a missing-file error is logged once per process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ObvoNo.Map4Connect.Interface.ValueObject.Configuration;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Importer.Document.Parent;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
using Convert = System.Convert;

namespace ObvoNo.Map4Connect.Helper.General
{
    public class UtilHelper
    {
        #region regex
        /// <summary>
        /// Accepts the 8-4-4-4-12 hex form with an opening and a closing brace that are each
        /// optional on their own, so "{xxxxxxxx-…}", "xxxxxxxx-…", "{xxxxxxxx-…" and "xxxxxxxx-…}"
        /// all match. It is an instance field, so each UtilHelper instance builds its own compiled
        /// regex.
        /// </summary>
        private readonly Regex _isGuid = new Regex(@"^(\{){0,1}[0-9a-fA-F]{8}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{4}\-[0-9a-fA-F]{12}(\}){0,1}$", RegexOptions.Compiled);
        #endregion

        #region Generic

        #region EventLog
        /// <summary>
        /// Static and not locked; once set, every later FileNotFoundException from the encryption
        /// helpers goes unlogged for the life of the process.
        /// </summary>
        private static bool _isAlreadyLogged = false;
        private static EventLogger _eventLogger;

        #endregion

        #region Global Configuration

        /// <summary>
        /// Returns null when no readable global.config is found, or when reading or deserializing
        /// it fails.
        /// </summary>
        public static GeneralConfigurationVO GetGeneralConfiguration(string globalConfigurationFileName = "")
        {
            GeneralConfigurationVO generalConfigurationVO = null;
            string currentAssemblyLocation = GetWebCurrentAssemblyLocation();
            string configurationFileName = "global.config";

            // An empty argument means "global.config" in the CodeBase directory. Any non-empty
            // argument is used exactly as given, whether it is relative or absolute.
            configurationFileName = string.IsNullOrEmpty(globalConfigurationFileName) && currentAssemblyLocation != null ? Path.Combine(currentAssemblyLocation, configurationFileName) : globalConfigurationFileName;

            if (FileHelper.Exists(configurationFileName))
            {
                generalConfigurationVO = LoadGeneralConfiguration(configurationFileName, currentAssemblyLocation);
            }
            else
            {                
                // When the chosen file is missing, this always retries the default name in the
                // directory from Assembly.Location, even if the caller passed its own path. The
                // CodeBase directory is used only if that lookup returns null.
                currentAssemblyLocation = GetCurrentAssemblyLocation() ?? GetWebCurrentAssemblyLocation();
                configurationFileName = "global.config";
                configurationFileName = Path.Combine(currentAssemblyLocation, configurationFileName);
                if (FileHelper.Exists(configurationFileName))
                {
                    generalConfigurationVO = LoadGeneralConfiguration(configurationFileName, currentAssemblyLocation);
                }
            }

            return generalConfigurationVO;
        }

        /// <summary>
        /// Every exception is swallowed, so a malformed file gives the same null as a missing one.
        /// </summary>
        private static GeneralConfigurationVO LoadGeneralConfiguration(string configurationFileName, string currentLocation)
        {
            GeneralConfigurationVO generalConfigurationVO = null;

            try
            {
                var text = FileHelper.ReadAllText(configurationFileName, Encoding.UTF8);
                generalConfigurationVO = SerializerHelper.Instance.XmlDeserialize<GeneralConfigurationVO>(text);
                // Records which directory the configuration came from, which can differ from the
                // directory of the file that was read when a custom path was given.
                generalConfigurationVO.CurrentAssemblyLocation = currentLocation;
            }
            catch
            {
                // ignored
            }
            return generalConfigurationVO;
        }        
        #endregion

        #region Global Configuration Path
        /// <summary>
        /// Uses CodeBase, the place the assembly was loaded from, which can differ from Location
        /// when the assembly is shadow-copied.
        /// </summary>
        public static string GetWebCurrentAssemblyLocation()
        {            
            var uriBuilder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            // UriBuilder.Path keeps escapes. For example, "C:/My%20App/bin/x.dll" is unescaped to
            // "C:/My App/bin/x.dll", and GetDirectoryName then gives "C:\My App\bin".
            return Path.GetDirectoryName(Uri.UnescapeDataString(uriBuilder.Path));
        }

        /// <summary>
        /// Checks the Location directory before the CodeBase directory, the reverse of the order
        /// used by GetGeneralConfiguration. Returns an empty string, not null, when neither
        /// directory holds global.config.
        /// </summary>
        public static string GetGlobalConfigurationPath()
        {   
            var currentAssemblyLocation = GetCurrentAssemblyLocation();

            if(currentAssemblyLocation == null)
            {
                currentAssemblyLocation = GetWebCurrentAssemblyLocation();
            }            

            var globalConfigurationPath = "global.config";
            globalConfigurationPath = Path.Combine(currentAssemblyLocation, globalConfigurationPath);

            if (FileHelper.Exists(globalConfigurationPath))
            {                
                return globalConfigurationPath;
            }

            var webAssemblyLocation = GetWebCurrentAssemblyLocation();

            globalConfigurationPath = "global.config";
            globalConfigurationPath = Path.Combine(webAssemblyLocation, globalConfigurationPath);

            if (FileHelper.Exists(globalConfigurationPath))
            {                
                return globalConfigurationPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Prefers the CodeBase directory and falls back to the Location directory. It gives an
        /// empty string when neither exists, so FileHelper.GetCurrentAssemblyDirectory, whose
        /// Path.Combine has an empty first part, yields just the bare file name.
        /// </summary>
        public static string GetParentPath()
        {
            var webCurrentAssemblyLocation = GetWebCurrentAssemblyLocation();
            if (FileHelper.DirectoryExists(webCurrentAssemblyLocation))
            {
                return webCurrentAssemblyLocation;
            }

            var currentAssemblyLocation = GetCurrentAssemblyLocation();
            currentAssemblyLocation = currentAssemblyLocation ?? GetWebCurrentAssemblyLocation();

            if (FileHelper.DirectoryExists(currentAssemblyLocation))
            {
                return currentAssemblyLocation;
            }

            return string.Empty;
        }

        /// <summary>
        /// Directory.GetParent on the assembly's file path gives the folder that holds the
        /// assembly, not that folder's parent.
        /// </summary>
        private static string GetCurrentAssemblyLocation()
        {            
            return Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
        }

        #endregion

        #region Encryption and Compression

        /// <summary>
        /// Only FileNotFoundException is caught. When it occurs, the value from the last step that
        /// finished is returned without the "M4C" prefix. Any other exception reaches the caller.
        /// </summary>
        public static string CompressAndEncryptValue(string value)
        {
            try
            {
                value = CompressionHelper.Compress(value);
                value = CryptographyHelper.Encrypt(value);
                // The prefix is added after encryption, so it is plain text in front of the cipher
                // text and lets readers detect encrypted values.
                value = value.Insert(0, "M4C");                
            }
            catch (FileNotFoundException exception)
            {
                EventLogFileNotFoundException(exception);
            }
            
            return value;
        }

        /// <summary>
        /// Must receive the output of CompressAndEncryptValue. Values from EncryptValue were never
        /// compressed, so DeCompress would get plain text.
        /// </summary>
        public static string DecryptAndDeCompressValue(string value)
        {
            try
            {
                // The first three characters are dropped without checking that they are "M4C". A
                // string shorter than three characters throws ArgumentOutOfRangeException, which
                // is not caught here.
                value = value.Remove(0, 3);
                value = CryptographyHelper.Decrypt(value);
                value = CompressionHelper.DeCompress(value);
            }
            catch (FileNotFoundException exception)
            {
                EventLogFileNotFoundException(exception);
            }

            return value;
        }

        public static string EncryptValue(string value)
        {
            try
            {
                value = CryptographyHelper.Encrypt(value);
                value = value.Insert(0, "M4C");
            }
            catch (FileNotFoundException exception)
            {
                EventLogFileNotFoundException(exception);
            }

            return value;
        }

        /// <summary>
        /// Same prefix handling as DecryptAndDeCompressValue, but with no decompression.
        /// CryptographyExtensions.DecryptValue forwards here.
        /// </summary>
        public static string DecryptValue(string value)
        {
            try
            {
                value = value.Remove(0, 3);
                value = CryptographyHelper.Decrypt(value);
            }
            catch (FileNotFoundException exception)
            {
                EventLogFileNotFoundException(exception);
            }

            return value;
        }

        /// <summary>
        /// Creates the logger on first use. Its empty source makes EventLogger tag the entries
        /// "Map4Connect".
        /// </summary>
        private static void EventLogFileNotFoundException(FileNotFoundException exception)
        {
            if (!_isAlreadyLogged)
            {
                if (_eventLogger == null)
                {
                    _eventLogger = new EventLogger("");
                }

                _eventLogger.Error(exception.Message);
                _isAlreadyLogged = true;
            }
        }

        #endregion

        private byte[] DecodeFrom64(string encodedData)
        {
            return Convert.FromBase64String(encodedData);
        }

        private string DecodeFrom64ToString(string encodedData)
        {
            var encodedDataAsBytes = Convert.FromBase64String(encodedData);
            // Encoding.Default depends on the runtime and the machine, so bytes outside ASCII can
            // decode differently on different hosts.
            return Encoding.Default.GetString(encodedDataAsBytes);
        }

        private string EncodeFromByteToBase64(byte[] documentText)
        {
            return Convert.ToBase64String(documentText, 0, documentText.Length);
        }        
       
        private void CreateOneRowDataSet(DataSet resultSet, DataRow row)
        {
            // DataSet.Clone copies tables and constraints but no rows. ImportRow then copies the
            // row's values and row state into Tables[0], so resultSet needs at least one table
            // with matching columns.
            var dataSet = resultSet.Clone();
            dataSet.Tables[0].Rows.Clear();
            dataSet.Tables[0].ImportRow(row);
        }

        /// <summary>
        /// A null value gives false instead of reaching the regex, which would throw on null.
        /// </summary>
        private bool IsGuid(string valueToVerify)
        {
            var result = false;
            if ((valueToVerify != null) && (_isGuid.IsMatch(valueToVerify)))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Depth-first over every level. A node whose Tag is not a TreeElementVO, or whose Element
        /// is null, is skipped, but its children are still visited.
        /// </summary>
        public static void SetElementsToRequiredOrNot(TreeNodeCollection nodes, bool isRequired)
        {
            foreach (TreeNode node in nodes)
            {
                var elementVO = (node.Tag as TreeElementVO)?.Element;

                if (elementVO != null) {
                    elementVO.IsRequired = isRequired;
                }

                SetElementsToRequiredOrNot(node.Nodes, isRequired);
            }
        }

        /// <summary>
        /// Only elements that are ValuedElementVO change. Each one loses its sequential and
        /// static-value flags and gets the given data type, while container elements are left
        /// untouched.
        /// </summary>
        public static void SetElementsToDefaultDataType(TreeNodeCollection nodes, string dataTypeGuid)
        {
            foreach (TreeNode node in nodes)
            {
                var elementVO = (node.Tag as TreeElementVO)?.Element;

                if (elementVO != null)
                {
                    var valuedElementVo = elementVO as ValuedElementVO;
                    if (valuedElementVo != null)
                    {
                        valuedElementVo.IsSequential = false;
                        valuedElementVo.IsStaticValue = false;
                        valuedElementVo.DataTypeGuid = dataTypeGuid;
                    }
                }

                SetElementsToDefaultDataType(node.Nodes, dataTypeGuid);
            }
        }

        public static Dictionary<string, string> GetFullXPathsDictionaryFromLayout(IEnumerable<ElementVO> elements)
        {
            return GetCompleteFullXPaths(elements);
        }

        /// <summary>
        /// Maps ElementGuid to FullXPath. The same dictionary is passed down every recursive call,
        /// so entries build up in pre-order across the whole tree. Element types not listed in the
        /// switch add nothing and are not descended into.
        /// </summary>
        private static Dictionary<string, string> GetCompleteFullXPaths(IEnumerable<ElementVO> elements, Dictionary<string, string> fullXPaths = null)
        {
            if (fullXPaths == null)
            {
                fullXPaths = new Dictionary<string, string>();
            }

            foreach (var element in elements)
            {
                var elementType = element.ElementType;
                switch (elementType)
                {
                    case ElementTypeEnum.Attribute:
                        if (VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                        {
                            // Marks the last path segment as an attribute. For example,
                            // "Root/Item/id" becomes "Root/Item/@id", the form an XPath attribute
                            // step uses.
                            var fullXPathArray = element.FullXPath.Split('/');
                            var lastPartOfArray = "@" + fullXPathArray[fullXPathArray.Length - 1];

                            fullXPathArray[fullXPathArray.Length - 1] = lastPartOfArray;

                            var newFullXPath = string.Join("/", fullXPathArray);

                            fullXPaths.Add(element.ElementGuid, newFullXPath);
                        }
                        break;
                    case ElementTypeEnum.Choice:
                        if (VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.ElementGuid, element.FullXPath);
                        }

                        var choiceElementVO = element as ChoiceElementVO;

                        if (choiceElementVO != null)
                        {
                            GetCompleteFullXPaths(choiceElementVO.Elements, fullXPaths);
                        }
                        break;
                    case ElementTypeEnum.GroupTag:
                        if (VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.ElementGuid, element.FullXPath);
                        }

                        var groupTagElementVO = element as GroupTagElementVO;

                        if (groupTagElementVO != null)
                        {
                            GetCompleteFullXPaths(groupTagElementVO.Elements, fullXPaths);
                        }
                        break;
                    // Grouping-only containers (GroupWithoutOrder, RepeaterGroup, Sequence,
                    // CharacterIgnoreGroup) add no entry of their own, and only their children are
                    // collected.
                    case ElementTypeEnum.GroupWithoutOrder:
                        var groupWithoutOrderElementVO = element as GroupWithoutOrderElementVO;

                        if (groupWithoutOrderElementVO != null)
                        {
                            GetCompleteFullXPaths(groupWithoutOrderElementVO.Elements, fullXPaths);
                        }
                        break;
                    case ElementTypeEnum.Tag:
                        if (VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.ElementGuid, element.FullXPath);
                        }

                        var tagElementVO = element as TagElementVO;

                        if (tagElementVO != null)
                        {
                            GetCompleteFullXPaths(tagElementVO.Elements, fullXPaths);
                        }
                        break;
                    case ElementTypeEnum.Text:
                        if (VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.ElementGuid, element.FullXPath);
                        }
                    
                        // Text elements are cast to LineElementVO. If the cast fails, the
                        // element's own path is still added, but no children are visited.
                        var lineElementVO = element as LineElementVO;

                        if (lineElementVO != null)
                        {
                            GetCompleteFullXPaths(lineElementVO.Elements, fullXPaths);
                        }
                        break;
                    case ElementTypeEnum.RepeaterGroup:
                        var repaterGroupElementVo = element as RepeaterGroupElementVO;
                        if (repaterGroupElementVo != null)
                        {
                            GetCompleteFullXPaths(repaterGroupElementVo.Elements, fullXPaths);
                        }
                        break;
                    case ElementTypeEnum.Value:
                        if (VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.ElementGuid, element.FullXPath);
                        }
                        break;
                    case ElementTypeEnum.Sequence:
                        var sequenceElementVO = element as SequenceElementVO;

                        if (sequenceElementVO != null)
                        {
                            GetCompleteFullXPaths(sequenceElementVO.Elements, fullXPaths);
                        }
                        break;

                    case ElementTypeEnum.CharacterIgnoreGroup:
                        CharacterIgnoreGroupElementVO characterIgnoreGroupElementVo = element as CharacterIgnoreGroupElementVO;

                        if (characterIgnoreGroupElementVo != null)
                        {
                            GetCompleteFullXPaths(characterIgnoreGroupElementVo.Elements,fullXPaths);
                        }
                        break;
                }
            }

            return fullXPaths;
        }

        private static bool VerifyIsToAddCompleteFullXPath(IDictionary<string, string> fullXPaths, ElementVO element)
        {
            // Keyed by guid, so the first element met with a given guid keeps its path and later
            // duplicates are ignored rather than making Add throw.
            return !fullXPaths.ContainsKey(element.ElementGuid);
        }

        public static List<string> GetFullXPathsFromLayout(IEnumerable<ElementVO> elements)
        {
            return GetFullXPaths(elements);
        }
        
        /// <summary>
        /// Same traversal as GetCompleteFullXPaths, but it returns distinct paths in first-seen
        /// order. Attribute paths are kept without the "@" marker.
        /// </summary>
        private static List<string> GetFullXPaths(IEnumerable<ElementVO> elements, List<string> fullXPaths = null)
        {
            if (fullXPaths == null)
            {
                fullXPaths = new List<string>();
            }

            foreach (var element in elements)
            {
                var elementType = element.ElementType;
                switch (elementType)
                {
                    case ElementTypeEnum.Attribute:                        
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {                            
                            fullXPaths.Add(element.FullXPath);
                        }
                        break;
                    case ElementTypeEnum.Choice:
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        var choiceElementVO = element as ChoiceElementVO;

                        if (choiceElementVO != null)
                        {
                            GetFullXPaths(choiceElementVO.Elements, fullXPaths);
                        }
                        break;
                    case ElementTypeEnum.GroupTag:
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        var groupTagElementVO = element as GroupTagElementVO;

                        if (groupTagElementVO != null)
                        {
                            GetFullXPaths(groupTagElementVO.Elements, fullXPaths);
                        }
                        break;
                    case ElementTypeEnum.GroupWithoutOrder:
                        var groupWithoutOrderElementVO = element as GroupWithoutOrderElementVO;

                        if (groupWithoutOrderElementVO != null)
                        {
                            GetFullXPaths(groupWithoutOrderElementVO.Elements, fullXPaths);
                        }
                        break;
                    case ElementTypeEnum.Tag:
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        var tagElementVO = element as TagElementVO;

                        if (tagElementVO != null)
                        {
                            GetFullXPaths(tagElementVO.Elements, fullXPaths);
                        }
                        break;
                    case ElementTypeEnum.Text:
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        var lineElementVO = element as LineElementVO;

                        if (lineElementVO != null)
                        {
                            GetFullXPaths(lineElementVO.Elements, fullXPaths);
                        }
                        break;
                    case ElementTypeEnum.RepeaterGroup:
                        var repaterGroupElementVo = element as RepeaterGroupElementVO;
                        if (repaterGroupElementVo != null)
                        {
                            GetFullXPaths(repaterGroupElementVo.Elements, fullXPaths);
                        }
                        break;
                    case ElementTypeEnum.Value:
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }
                        break;
                    case ElementTypeEnum.Sequence:
                        var sequenceElementVO = element as SequenceElementVO;

                        if (sequenceElementVO != null)
                        {
                            GetFullXPaths(sequenceElementVO.Elements, fullXPaths);
                        }
                        break;

                    case ElementTypeEnum.CharacterIgnoreGroup:
                        var characterIgnoreGroup = element as CharacterIgnoreGroupElementVO;

                        if (characterIgnoreGroup != null)
                        {
                            GetFullXPaths(characterIgnoreGroup.Elements, fullXPaths);
                        }
                        break;
                }
            }

            return fullXPaths;
        }

        private static bool VerifyIsToAddFullXPath(ICollection<string> fullXPaths, ElementVO element)
        {
            // Duplicates are judged by path text, not by guid, so two elements sharing a FullXPath
            // give one entry. Each check scans the whole list, so the cost grows with the square
            // of the element count.
            return !fullXPaths.Contains(element.FullXPath);
        }

        /// <summary>
        /// Makes a deep copy by round-tripping through BinaryFormatter. Every object in the graph
        /// must be serializable, or Serialize throws SerializationException.
        /// </summary>
        public T Clone<T>(T source)
        {
            // Tests the declared type T, not the runtime type of source. Cloning through an
            // interface type or a non-serializable base type returns default(T) even when the
            // object itself is serializable.
            if (!typeof(T).IsSerializable)
            {
                return default(T);
            }

            if (ReferenceEquals(source, null))
            {
                return default(T);
            }

            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            Stream stream = new MemoryStream();

            using (stream)
            {
                formatter.Serialize(stream, source);
                // Rewinds the stream, because Deserialize reads from the current position, which
                // is the end after Serialize.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }
        
        /// <summary>
        /// Only SQL Server is actually tested. Any other provider, including PostgreSQL, returns
        /// false.
        /// </summary>
        public static bool ValidateConnectionString(DbProviderTypeEnum dbProviderTypeEnum, string connectionString)
        {
            bool validConnectionString = false;

            if (dbProviderTypeEnum == DbProviderTypeEnum.SqlServer)
            {
                validConnectionString = ValidateSqlServerConnectionString(connectionString);
            }

            return validConnectionString;
        }

        /// <summary>
        /// Opens a real connection, so this can block for the connection timeout. A malformed
        /// string, which the constructor rejects, and an unreachable server both give false. The
        /// connection is closed and disposed in every case.
        /// </summary>
        private static bool ValidateSqlServerConnectionString(string connectionString)
        {
            System.Data.SqlClient.SqlConnection connection = null;
            try
            {
                connection = new System.Data.SqlClient.SqlConnection(connectionString);
                connection.Open();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }
            }
        }

        #endregion
    }
}
