using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using MySql.Data.MySqlClient;
using Npgsql;
using Oracle.ManagedDataAccess.Client;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Global;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Json.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Text.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Child.Xml.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbInput.Others;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.SmartDbOutput.Element;
using ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Importer.Document.Parent;
using System.Data.SQLite;

namespace ObvoNo.ConnectUs.Core.Helper.General
{
    public class UtilHelper
    {
        #region Private Members

        private static bool _isAlreadyLogged;

        private static readonly string[] applicationsName = new string[] { "ObvoNo.ConnectUs.WindowsApp.exe", "ObvoNo.ConnectUs.WindowsApp.vshost.exe" };

        #endregion

        #region Getters

        /// <summary>
        /// Get the current application license type.
        /// </summary>
        /// <returns>Returns <see cref="int"/> object with current license type.</returns>
        public static int GetLicenseType()
        {
            // The host process's friendly name is its executable file name, so only the desktop
            // executable or its debugger host counts as a Windows install. Any other host, such as
            // a service or a web worker process, is licensed as web.
            if (applicationsName.Any(x => x.Equals(AppDomain.CurrentDomain.FriendlyName, StringComparison.OrdinalIgnoreCase)))
            {
                // Is winforms or windowsservice.
                return (int)LicenseController.LicenseTypeEnum.WindowsApplications;
            }

            // Is web.
            return (int)LicenseController.LicenseTypeEnum.Web;
        }

        /// <summary>
        /// Get the general configuration where are all attributes.
        /// </summary>
        /// <param name="globalConfigurationFileName"></param>
        /// <returns>Returns cached and decompressed configuration.</returns>
        public static GeneralConfigurationVO GetGeneralConfiguration(string globalConfigurationFileName = "")
        {
            // Setup variables.
            GeneralConfigurationVO generalConfigurationVo = null;
            string configurationParentPath = GetWebCurrentAssemblyLocation();
            // With no file name given, this looks for the default file beside the assembly's
            // original location. A given name is used exactly as passed, so it must be a full or
            // working-directory-relative path. The parent path stays the codebase directory either
            // way.
            string configurationFilePath = string.IsNullOrEmpty(globalConfigurationFileName) && configurationParentPath != null ? Path.Combine(configurationParentPath, LicenseController.GlobalConfigurationFileName) : globalConfigurationFileName;

            // Verify if file exists.
            if (FileHelper.Exists(configurationFilePath))
            {
                // Load configuration.
                generalConfigurationVo = LoadGeneralConfiguration(configurationFilePath, configurationParentPath);
            }
            else
            {
                // Get current assembly location.
                configurationParentPath = GetCurrentAssemblyLocation() ?? GetWebCurrentAssemblyLocation();
                // The fallback always uses the default file name, even when a custom name was
                // passed and not found. The directory comes from the loaded location first and the
                // codebase location second.
                configurationFilePath = Path.Combine(configurationParentPath, LicenseController.GlobalConfigurationFileName);

                // Verify if file exists.
                if (FileHelper.Exists(configurationFilePath))
                {
                    // Load configuration.
                    generalConfigurationVo = LoadGeneralConfiguration(configurationFilePath, configurationParentPath);
                }
            }

            // Return.
            return generalConfigurationVo;
        }

        /// <summary>
        /// Get the parent path.
        /// </summary>
        /// <returns>Returns <see cref="string"/> with paths.</returns>
        public static string GetParentPath()
        {
            string configurationParentPath = GetWebCurrentAssemblyLocation();

            // Verify if is correct.
            if (FileHelper.DirectoryExists(configurationParentPath))
            {
                return configurationParentPath;
            }

            // Get current assembly location.
            configurationParentPath = GetCurrentAssemblyLocation() ?? GetWebCurrentAssemblyLocation();

            // Verify if is correct.
            if (FileHelper.DirectoryExists(configurationParentPath))
            {
                return configurationParentPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Load the configuration file for file and deserializing.
        /// </summary>
        /// <param name="configurationFileName">The file name and location to be loaded.</param>
        /// <param name="currentLocation">The current location to inject in GeneralConfigurationVo class.</param>
        /// <returns></returns>
        private static GeneralConfigurationVO LoadGeneralConfiguration(string configurationFileName, string currentLocation)
        {
            // Setup variables.
            GeneralConfigurationVO generalConfigurationVo = null;

            // Any read or parse failure is logged and turns into a null result instead of an
            // exception. Callers must handle a null configuration.
            try
            {
                // Read configuration file.
                string configurationFileText = FileHelper.ReadAllText(configurationFileName, Encoding.UTF8);
                // If deserialization yields null, the next line throws, and that is logged like
                // any other failure.
                generalConfigurationVo = SerializerHelper.Instance.XmlDeserialize<GeneralConfigurationVO>(configurationFileText);
                // Stored so later code knows which directory the settings were found in; it is not
                // read from the file.
                generalConfigurationVo.CurrentAssemblyLocation = currentLocation;
            }
            catch (Exception ex)
            {
                // Log error.
                EventLogger.DefaultInstance.Error("Falha ao ler o arquivo de configuração '" + configurationFileName + "' na localização '" + currentLocation + "'" + ex.GetMessageComplete() + Environment.NewLine + ex.StackTrace);
            }

            // Return.
            return generalConfigurationVo;
        }

        /// <summary>
        /// Get the current assembly location within a base directory.
        /// </summary>
        /// <returns>Returns current location of assembly.</returns>
        public static string GetWebCurrentAssemblyLocation()
        {
            // CodeBase points at the assembly's original file, while Location can point into a
            // shadow-copy cache, as under ASP.NET. Unescaping turns "%20" and similar back into
            // real characters, so paths with spaces resolve.
            UriBuilder executionUri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            return Path.GetDirectoryName(Uri.UnescapeDataString(executionUri.Path));
        }

        /// <summary>
        /// Returns the absolute assembly file path. The value is injected in a run time.
        /// </summary>
        /// <returns>Returns absolute file name.</returns>
        public static string GetGlobalConfigurationPath()
        {
            // A default configuration sits beside the loaded assembly. Otherwise the stored file
            // name is treated as the full path.
            return LicenseController.IsDefaultGlobalConfiguration ? Path.Combine(GetCurrentAssemblyLocation(), LicenseController.GlobalConfigurationFileName) : LicenseController.GlobalConfigurationFileName;
        }

        /// <summary>
        /// Get the current assembly location.
        /// </summary>
        /// <returns>Returns current location of assembly.</returns>
        private static string GetCurrentAssemblyLocation()
        {
            // Location is the file actually loaded, which may be a shadow copy rather than the
            // install directory.
            return Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
        }
        #endregion

        #region Encrypted Messages

        /// <summary>
        /// Compression runs before encryption because encrypted output no longer compresses. Undo
        /// it in reverse order.
        /// </summary>
        public static string CompressAndEncryptValue(string value)
        {
            try
            {
                value = CompressionHelper.Compress(value);
                value = CryptographyHelper.Encrypt(value);
                // The three-character prefix marks a stored value as processed by these helpers.
                // The decrypt methods strip exactly three characters.
                value = value.Insert(0, "M4C");
            }
            catch (FileNotFoundException exception)
            {
                // Only a missing-file failure from the helpers is caught. The value is then
                // returned as transformed so far, and all other exceptions reach the caller.
                EventLogFileNotFoundException(exception);
            }

            return value;
        }

        public static string DecryptAndDeCompressValue(string value)
        {
            try
            {
                // Assumes the value carries the three-character prefix. An input shorter than
                // three characters throws ArgumentOutOfRangeException, which is not caught here.
                value = value.Remove(0, 3);
                // Order is the reverse of CompressAndEncryptValue: decrypt first, then decompress.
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
                // Same prefix as the compressed form, so the prefix alone does not tell which
                // decrypt method a value needs.
                value = value.Insert(0, "M4C");
            }
            catch (FileNotFoundException exception)
            {
                EventLogFileNotFoundException(exception);
            }

            return value;
        }

        public static string DecryptValue(string value)
        {
            try
            {
                // Strips the prefix unchecked, as in DecryptAndDeCompressValue.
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
        /// Logs a missing-file error only once per process, through a static flag, so repeated
        /// calls don't flood the event log.
        /// </summary>
        private static void EventLogFileNotFoundException(FileNotFoundException exception)
        {
            if (!_isAlreadyLogged)
            {
                EventLogger.DefaultInstance.Error(exception.Message);
                _isAlreadyLogged = true;
            }
        }

        #endregion

        #region Decode/Parsing methods

        private byte[] DecodeFrom64(string encodedData)
        {
            return Convert.FromBase64String(encodedData);
        }

        private string DecodeFrom64ToString(string encodedData)
        {
            byte[] encodedDataAsBytes = Convert.FromBase64String(encodedData);
            return Encoding.Default.GetString(encodedDataAsBytes);
        }

        private string EncodeFromByteToBase64(byte[] documentText)
        {
            return Convert.ToBase64String(documentText, 0, documentText.Length);
        }

        private void CreateOneRowDataSet(DataSet resultSet, DataRow row)
        {
            DataTable clonedTable = resultSet.Clone().Tables[0];
            clonedTable.Rows.Clear();
            clonedTable.ImportRow(row);
        }

        /// <summary>
        /// The braces are optional and matched independently.
        /// "{0123abcd-0000-0000-0000-00000000abcd}" matches, and so does the same text with only
        /// one brace. Hex digits of either case are accepted.
        /// </summary>
        private readonly Regex _isGuid = new Regex("^(\\{){0,1}[0-9a-fA-F]{8}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{12}(\\}){0,1}$", RegexOptions.Compiled);

        private bool IsGuid(string valueToVerify)
        {
            // Null is reported as not a GUID rather than passed to the regex, which would throw.
            return (valueToVerify != null) && _isGuid.IsMatch(valueToVerify);
        }

        #endregion

        #region Import Document

        /// <summary>
        /// Nodes whose Tag is not a TreeElementVO are left unchanged, but their children are still
        /// visited. The whole subtree is covered.
        /// </summary>
        public static void SetElementsToRequiredOrNot(TreeNodeCollection nodes, bool isRequired)
        {
            // Foreach element found into the layout. This method is recursive.
            foreach (TreeNode node in nodes)
            {
                // Get element.
                var element = (node.Tag as TreeElementVO)?.Element;

                // Set to required.
                if (element != null)
                {
                    // Changes the element object itself, so the layout holding the same element
                    // sees the change.
                    element.IsRequired = isRequired;
                }

                // Recursion.
                SetElementsToRequiredOrNot(node.Nodes, isRequired);
            }
        }

        public static void SetElementsToDefaultDataType(TreeNodeCollection nodes, string dataTypeGuid)
        {
            // Foreach element found into the layout. This method is recursive.
            foreach (TreeNode node in nodes)
            {
                // Get element.
                ElementVO element = (node.Tag as TreeElementVO)?.Element;

                // If selected to Default.
                if (element != null && element is ITypedValue)
                {
                    // Static and sequential elements keep their own data type, because their
                    // values are not read from input.
                    if (element is ITypedValue targetTypedElement)
                    {
                        // Only if is not static data or sequential.
                        if (!targetTypedElement.IsStaticValue && !targetTypedElement.IsSequential)
                        {
                            // Set to default data type.
                            targetTypedElement.SetDataType(dataTypeGuid);
                        }
                    }
                }

                // Recursion.
                SetElementsToDefaultDataType(node.Nodes, dataTypeGuid);
            }
        }

        #endregion

        #region Full XPaths

        /// <summary>
        /// Builds a map from ElementGuid to path. The first path seen for a GUID wins, and later
        /// duplicates are skipped rather than added, which avoids Add throwing on a repeated key. A
        /// null elements array or a null child list throws.
        /// </summary>
        public static Dictionary<string, string> GetCompleteFullXPaths(ElementVO[] elements, Dictionary<string, string> fullXPaths = null)
        {
            // Create the object if is not created, because of recursive.
            if (fullXPaths == null)
            {
                fullXPaths = new Dictionary<string, string>();
            }

            // Verify all items into the layout. This method is recursive.
            for (int i = 0; i < elements.Length; i++)
            {
                // Get current element.
                ElementVO element = elements[i];

                // Get the current type of element.
                ElementTypeEnum typeEnum = element.Type;

                // Verify which type of element type it is.
                switch (typeEnum)
                {
                    // Attributes get their last path segment prefixed with "@". For example,
                    // "/root/item/code" becomes "/root/item/@code".
                    case ElementTypeEnum.Attribute:
                    {
                        // Verify if already loaded.
                        if (!VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                        {
                            // Inside the switch, continue and break both move on to the next
                            // element, because nothing follows the switch in the loop.
                            continue;
                        }

                        // Change the last name to an attribute like this: /root/xml/element/@attribute.
                        string[] splittedFullXPath = element.FullXPath.Split('/');
                        // A path without "/" is a single segment, which becomes "@" plus the whole
                        // path.
                        string insertedAttributeSyntax = "@" + splittedFullXPath[splittedFullXPath.Length - 1];
                        splittedFullXPath[splittedFullXPath.Length - 1] = insertedAttributeSyntax;
                        string completeFullXPath = String.Join("/", splittedFullXPath);
                        fullXPaths.Add(element.ElementGuid, completeFullXPath);

                        break;
                    }
                    case ElementTypeEnum.Choice:
                    {
                        // Verify if is already added.
                        if (VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.ElementGuid, element.FullXPath);
                        }

                        // Get current element with correct type.
                        if (!(element is ChoiceElementVO choiceElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetCompleteFullXPaths(choiceElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.GroupTag:
                    {
                        // Verify if is already added.
                        if (VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.ElementGuid, element.FullXPath);
                        }

                        // Get current element with correct type.
                        if (!(element is GroupTagElementVO groupTagElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetCompleteFullXPaths(groupTagElement.Elements, fullXPaths);

                        break;
                    }

                    // Groups without order, sequences and character-ignore groups add no path of
                    // their own; only their children are recorded.
                    case ElementTypeEnum.GroupWithoutOrder:
                    {
                        // Get current element with correct type.
                        if (!(element is GroupWithoutOrderElementVO groupWithoutOrderElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetCompleteFullXPaths(groupWithoutOrderElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.RepeaterGroup:
                    {
                        // Get current element with correct type.
                        if (!(element is RepeaterGroupElementVO repeaterGroupElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetCompleteFullXPaths(repeaterGroupElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.Tag:
                    {
                        // Verify if is already added.
                        if (VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                            fullXPaths.Add(element.ElementGuid, element.FullXPath);

                        // Get current element with correct type.
                        if (!(element is TagElementVO tagElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetCompleteFullXPaths(tagElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.Line:
                    {
                        // Verify if is already added.
                        if (VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.ElementGuid, element.FullXPath);
                        }

                        // Get current element with correct type.
                        if (!(element is LineElementVO lineElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetCompleteFullXPaths(lineElement.Elements, fullXPaths);

                        break;
                    }
                    // Fields are leaves and are not searched for children.
                    case ElementTypeEnum.Field:
                    {
                        // Verify if already configured.
                        if (!VerifyIsToAddCompleteFullXPath(fullXPaths, element))
                        {
                            continue;
                        }

                        // Add to the dictionary.
                        fullXPaths.Add(element.ElementGuid, element.FullXPath);

                        break;
                    }
                    case ElementTypeEnum.Sequence:
                    {
                        // Get current element with correct type.
                        if (!(element is SequenceElementVO sequenceElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetCompleteFullXPaths(sequenceElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.CharacterIgnoreGroup:
                    {
                        // Get current element with correct type.
                        if (!(element is CharacterIgnoreGroupElementVO characterElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetCompleteFullXPaths(characterElement.Elements, fullXPaths);

                        break;
                    }
                }
            }

            // Return.
            return fullXPaths;
        }

        /// <summary>
        /// Verify if should add complete full XPath.
        /// </summary>
        /// <param name="fullXPaths"></param>
        /// <param name="element"></param>
        private static bool VerifyIsToAddCompleteFullXPath(IDictionary<string, string> fullXPaths, ElementVO element)
        {
            // Verify if is already loaded.
            return !fullXPaths.ContainsKey(element.ElementGuid);
        }
        #endregion

        #region JumpSmart

        /// <summary>
        /// Get the current full xpaths for layout.
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        public static List<string> GetFullXPathsFromLayout(IEnumerable<ElementVO> elements)
        {
            // Returns distinct paths in order of first appearance. Two elements sharing a path
            // yield a single entry.
            return GetFullXPaths(elements);
        }

        /// <summary>
        /// Get the current full xpaths for layout.
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="fullXPaths"></param>
        /// <returns></returns>
        private static List<string> GetFullXPaths(IEnumerable<ElementVO> elements, List<string> fullXPaths = null)
        {
            // Create the object if is not created, because of recursive.
            if (fullXPaths == null)
            {
                // One list is shared by all recursive calls, so duplicates are found across the
                // whole layout, not per level.
                fullXPaths = new List<string>();
            }

            // Verify all items into the layout. This method is recursive.
            foreach (var element in elements)
            {
                // Get the current type of element.
                ElementTypeEnum typeEnum = element.Type;

                // Verify which type of element type it is.
                switch (typeEnum)
                {
                    // Unlike GetCompleteFullXPaths, attributes are stored with their path
                    // unchanged, without the "@" form.
                    case ElementTypeEnum.Attribute:
                    {
                        // Verify if already configured.
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        break;
                    }
                    // Choice elements here contribute only their children, while
                    // GetCompleteFullXPaths also records the choice itself.
                    case ElementTypeEnum.Choice:
                    {
                        // Get current element with correct type.
                        if (!(element is ChoiceElementVO choiceElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(choiceElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.GroupTag:
                    {
                        // Verify if already configured.
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        // Get current element with correct type.
                        if (!(element is GroupTagElementVO groupTagElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(groupTagElement.Elements, fullXPaths);

                        break;
                    }

                    case ElementTypeEnum.GroupWithoutOrder:
                    {
                        // Get current element with correct type.
                        if (!(element is GroupWithoutOrderElementVO groupWithoutOrderElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(groupWithoutOrderElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.Tag:
                    {
                        // Verify if already configured.
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        // Get current element with correct type.
                        if (!(element is TagElementVO tagElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(tagElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.Line:
                    {
                        // Verify if already configured.
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        // Get current element with correct type.
                        if (!(element is LineElementVO lineElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(lineElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.RepeaterGroup:
                    {
                        // Verify if already configured.
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        // Get current element with correct type.
                        if (!(element is RepeaterGroupElementVO repeaterGroupElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(repeaterGroupElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.Grouper:
                    {
                        // Verify if already configured.
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        // Get current element with correct type.
                        if (!(element is GrouperElementVO grouperElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(grouperElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.Field:
                    {
                        // Verify if already configured.
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        break;
                    }
                    case ElementTypeEnum.Sequence:
                    {
                        // Get current element with correct type.
                        if (!(element is SequenceElementVO sequenceElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(sequenceElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.CharacterIgnoreGroup:
                    {
                        // Get current element with correct type.
                        if (!(element is CharacterIgnoreGroupElementVO characterGroupElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(characterGroupElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.Query:
                    {
                        // Get current element with correct type.
                        if (!(element is QueryElementVO queryElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(queryElement.Elements, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.Parameter:
                    {
                        // Verify if already configured.
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        break;
                    }
                    case ElementTypeEnum.Parameters:
                    {
                        // Get current element with correct type.
                        if (!(element is ParametersVO parameterListElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(parameterListElement.Parameters, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.Column:
                    {
                        // Verify if already configured.
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        break;
                    }
                    case ElementTypeEnum.CommandItem:
                    {
                        // Get current element with correct type.
                        if (!(element is CommandItemElementVO commandItensElement))
                        {
                            continue;
                        }

                        // Recursive.
                        if (commandItensElement.Parameters != null)
                        {
                            // Parameters are listed before the command items, and the order
                            // matters for the returned list. A null Parameters object is skipped,
                            // but a null CommandItens list throws.
                            GetFullXPaths(commandItensElement.Parameters.Parameters, fullXPaths);
                        }
                        GetFullXPaths(commandItensElement.CommandItens, fullXPaths);

                        break;
                    }
                    // Pre- and post-execution commands share one shape and are handled alike.
                    case ElementTypeEnum.PreExecutionCommand:
                    case ElementTypeEnum.PosExecutionCommand:
                    {
                        // Get current element with correct type.
                        if (!(element is ExecuteCommandVO executeCommandElement))
                        {
                            continue;
                        }

                        // Recursive.
                        GetFullXPaths(executeCommandElement.Parameters, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.JsonObject:
                    {
                        // Verify if already configured.
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        // Get current element with correct type.
                        if (!(element is JsonObjectElementVO jsonObjectElement))
                        {
                            continue;
                        }
                        // JSON objects recurse through Children, not Elements.
                        GetFullXPaths(jsonObjectElement.Children, fullXPaths);

                        break;
                    }
                    case ElementTypeEnum.JsonValue:
                    {
                        // Verify if already configured.
                        if (VerifyIsToAddFullXPath(fullXPaths, element))
                        {
                            fullXPaths.Add(element.FullXPath);
                        }

                        break;
                    }
                }
            }

            // Return.
            return fullXPaths;
        }

        /// <summary>
        /// Verify if should add full xpath.
        /// </summary>
        /// <param name="fullXPaths"></param>
        /// <param name="element"></param>
        private static bool VerifyIsToAddFullXPath(ICollection<string> fullXPaths, ElementVO element)
        {
            // Verify if is already loaded.
            return !fullXPaths.Contains(element.FullXPath);
        }

        #endregion

        #region Clone

        /// <summary>
        /// Only the static type T is checked for [Serializable]. A serializable root holding a
        /// non-serializable member still throws during Serialize. A null source or a
        /// non-serializable type returns default(T) instead of throwing.
        /// </summary>
        public T Clone<T>(T source)
        {
            if (!typeof(T).IsSerializable)
            {
                return default(T);
            }

            if (ReferenceEquals(source, null))
            {
                return default(T);
            }
            // Serialize object to clone.
            using (Stream stream = new MemoryStream())
            {
                // Binary serializer.
                var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                // Serializer object and deserializer again.
                formatter.Serialize(stream, source);
                // The stream must be rewound after writing, or Deserialize starts at the end and
                // fails.
                stream.Seek(0, SeekOrigin.Begin);

                // Return.
                return (T)formatter.Deserialize(stream);
            }
        }

        #endregion

        #region IsConnectedToInternet

        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// Indicate if is connected with internet.
        /// </summary>
        /// <returns>Returns true if it is, false if it isn't.</returns>
        public static bool IsConnectedToInternet()
        {
            // True means Windows reports a configured connection, not that any remote host
            // answered. The connection-type flags are discarded.
            return InternetGetConnectedState(out int _, 0);
        }

        #endregion

        #region DbProvider

        /// <summary>
        /// Valid connection string according database provider.
        /// </summary>
        /// <param name="dbProviderTypeEnum">Type of DB Provider.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>Validity according database.</returns>
        public static bool ValidateConnectionString(DbProviderTypeEnum dbProviderTypeEnum, string connectionString)
        {
            // Every provider check opens a real connection, so a call can block until the
            // provider's connect timeout. Unknown providers report invalid.
            switch (dbProviderTypeEnum)
            {
                case DbProviderTypeEnum.SqlServer:
                    return ValidateSqlServerConnectionString(connectionString);
                case DbProviderTypeEnum.Oracle:
                    return ValidateOracleConnectionString(connectionString);
                case DbProviderTypeEnum.PostgreSQL:
                    return ValidatePostgreSqlConnectionString(connectionString);
                case DbProviderTypeEnum.SqLite:
                    return ValidateSqLiteConnectionString(connectionString);
                case DbProviderTypeEnum.MySql:
                    return ValidateMySqlConnectionString(connectionString);
                case DbProviderTypeEnum.DB2:
                    return ValidateDB2ConnectionString(connectionString);
                case DbProviderTypeEnum.Firebird:
                    return ValidateFirebirdConnectionString(connectionString);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Valid connection string if can connect to SQL Server.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>If validity is success.</returns>
        private static bool ValidateSqlServerConnectionString(string connectionString)
        {
            // Objects.
            System.Data.SqlClient.SqlConnection sqlConnection = null;

            // Any failure, including a malformed string, bad credentials or an unreachable server,
            // is reported as false, and the cause is discarded.
            try
            {
                // Create and open connection.
                sqlConnection = new System.Data.SqlClient.SqlConnection(connectionString);
                sqlConnection.Open();

                // Return.
                return true;
            }
            catch (Exception)
            {
                // Return false.
                return false;
            }
            finally
            {
                // Close connection.
                if (sqlConnection != null)
                {
                    // Runs on success and on failure, so a validation never leaves a connection
                    // open or pooled as busy.
                    sqlConnection.Close();
                    sqlConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Valid connection string if can connect to Oracle.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>If validity is success.</returns>
        private static bool ValidateOracleConnectionString(string connectionString)
        {
            // Objects.
            OracleConnection oracleConnection = null;

            try
            {
                // Create and open connection.
                oracleConnection = new OracleConnection(connectionString);
                oracleConnection.Open();

                // Return.
                return true;
            }
            catch (Exception)
            {
                // Return false.
                return false;
            }
            finally
            {
                // Close connection.
                if (oracleConnection != null)
                {
                    oracleConnection.Close();
                    oracleConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Valid connection string if can connect to PostgreSQL.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>If validity is success.</returns>
        private static bool ValidatePostgreSqlConnectionString(string connectionString)
        {
            // Objects.
            NpgsqlConnection postgreSqlConnection = null;

            try
            {
                // Create and open connection.
                postgreSqlConnection = new NpgsqlConnection(connectionString);
                postgreSqlConnection.Open();

                // Return.
                return true;
            }
            catch (Exception)
            {
                // Return false.
                return false;
            }
            finally
            {
                // Close connection.
                if (postgreSqlConnection != null)
                {
                    postgreSqlConnection.Close();
                    postgreSqlConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Valid connection string if can connect to SqLite.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>If validity is success.</returns>
        private static bool ValidateSqLiteConnectionString(string connectionString)
        {
            // Objects.
            SQLiteConnection sqLiteConnection = null;

            // Validation object.
            try
            {
                // Create builder for validation.
                SQLiteConnectionStringBuilder sqliteConnectionString = null;

                // Check if connection string is valid.
                bool valid = false;

                // Create and verify if exists database.
                try
                {
                    // A string the builder cannot parse leaves the builder null and the result
                    // invalid, without reaching the outer catch.
                    sqliteConnectionString = new SQLiteConnectionStringBuilder(connectionString);
                }
                catch (Exception)
                { }

                // Verify connection data source.
                if (!String.IsNullOrEmpty(sqliteConnectionString?.DataSource) && FileHelper.Exists(sqliteConnectionString.DataSource))
                {
                    // Valid.
                    valid = true;
                }

                // Check validation.
                if (valid)
                {
                    // Create and open connection.
                    sqLiteConnection = new SQLiteConnection(connectionString);
                    // Opening only after the file check matters because SQLite would otherwise
                    // create a new empty database at a missing path and report success.
                    sqLiteConnection.Open();
                }

                // Return.
                return valid;
            }
            catch (Exception)
            {
                // Return false.
                return false;
            }
            finally
            {
                // Close connection.
                if (sqLiteConnection != null)
                {
                    sqLiteConnection.Close();
                    sqLiteConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Valid connection string if can connect to Firebird.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>If validity is success.</returns>
        private static bool ValidateFirebirdConnectionString(string connectionString)
        {
            // Objects.
            FbConnection firebirdConnection = null;

            try
            {
                // Create and open connection.
                firebirdConnection = new FbConnection(connectionString);
                firebirdConnection.Open();

                // Return.
                return true;
            }
            catch (Exception)
            {
                // Return false.
                return false;
            }
            finally
            {
                // Close connection.
                if (firebirdConnection != null)
                {
                    firebirdConnection.Close();
                    firebirdConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Valid connection string if can connect to Db2.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>If validity is success.</returns>
        private static bool ValidateDB2ConnectionString(string connectionString)
        {
            // DB2 is reached through OLE DB, so the connection string must name the provider
            // itself.
            OleDbConnection oleDbConnection = null;

            try
            {
                // Create and open connection.
                oleDbConnection = new OleDbConnection(connectionString);
                oleDbConnection.Open();

                // Return.
                return true;
            }
            catch (Exception)
            {
                // Return false.
                return false;
            }
            finally
            {
                // Close connection.
                if (oleDbConnection != null)
                {
                    oleDbConnection.Close();
                    oleDbConnection.Dispose();
                }
            }
        }

        /// <summary>
        /// Valid connection string if can connect to MySQL.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>If validity is success.</returns>
        private static bool ValidateMySqlConnectionString(string connectionString)
        {
            // Objects.
            MySqlConnection mySqlConnection = null;

            try
            {
                // Create and open connection.
                mySqlConnection = new MySqlConnection(connectionString);
                mySqlConnection.Open();

                // Return.
                return true;
            }
            catch (Exception)
            {
                // Return false.
                return false;
            }
            finally
            {
                // Close connection.
                if (mySqlConnection != null)
                {
                    mySqlConnection.Close();
                    mySqlConnection.Dispose();
                }
            }
        }

        #endregion
    }
}
