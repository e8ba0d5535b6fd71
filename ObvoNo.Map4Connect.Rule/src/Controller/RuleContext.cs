/*
 * Builds a process-wide registry of rule functions by loading assemblies from disk and inspecting
 * their types through reflection. The first call to Instance runs the constructor, which works out
 * where the main function assembly should be, sets up logging and then fills the registry. The
 * main assembly is loaded first if it exists, followed by every .dll in the configured repository
 * directory. Each type that subclasses FunctionMember is instantiated, and each of its signatures
 * becomes one RuleFunctionVO. The two lookup methods return null unless the license check passes.
 */
namespace ObvoNo.Map4Connect.Rule.Controller
{
    #region references

    using ObvoNo.Map4Connect.Helper.General;
    using Util.Logger;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using  Interface.ValueObject.Rule.Parent;
    using Logger.Service;

    #endregion

    public class RuleContext
    {
        /// <summary>
        /// The logFactory argument only has an effect on the first call, because later calls return
        /// the instance that already exists.
        /// </summary>
        public static RuleContext Instance(LogFactory logFactory = null)
        {
            lock (SyncRoot)
            {
                if (_instance == null)
                {
                    _instance = new RuleContext(logFactory);
                }
            }

            return _instance;
        }

        private RuleContext(LogFactory logFactory)
        {
            _functionAssemblyFullPath = Path.Combine(UtilHelper.GetParentPath(), FunctionAssemblyName);

            _ruleFunctions = new List<RuleFunctionVO>();

            logFactory = logFactory ?? InstanceFactory.Instance.GetInstance<LogFactory>("LogDefault", "LogError",
                FileHelper.GetCurrentAssemblyDirectory("logger.xml"));

            _logManager = new LogManager(logFactory);

            // Loading runs inside the constructor while Instance holds the lock, so the first
            // caller pays the whole cost of scanning the assemblies.
            LoadRuleFunction();
        }

        private void LoadRuleFunction()
        {
            try
            {
                _logManager.LogInitializingRule();

                // A missing main assembly is not treated as an error. If it fails to load, the
                // failure is logged and the repository is still scanned.
                if (File.Exists(_functionAssemblyFullPath))
                {
                    try
                    {
                        LoadFileAndAddRuleFunction(_functionAssemblyFullPath);

                        _logManager.LogNativeEndingRule();
                    }
                    catch (Exception functionAssemblyException)
                    {
                        _logManager.LogLoadExceptionRule(functionAssemblyException);
                    }
                }

                LoadRepositoryFunctionDirectory();
            }
            catch (Exception exception)
            {
                _logManager.LogLoadExceptionRule(exception);
            }
        }

        private void LoadRepositoryFunctionDirectory()
        {
            var repositoryFunctionsPath = UtilHelper.GetGeneralConfiguration(LicenseController.GlobalConfigurationFileName).FunctionAssembliesPath;

            if(Directory.Exists(repositoryFunctionsPath))
            {
                GetAllAssembliesToLoadFunctions(repositoryFunctionsPath);
            }
            else
            {
                _logManager.LogNotFoundRepositoryFunctionsRule(repositoryFunctionsPath);
            }
        }

        private void GetAllAssembliesToLoadFunctions(string repositoryFunctionsPath)
        {
            var directory = new DirectoryInfo(repositoryFunctionsPath);

            var files = directory.GetFiles("*.dll");

            // The count is taken before the scan so the loop can tell whether the main assembly
            // contributed any functions.
            var loadedBeforeRepository = _ruleFunctions.Count;

            if (files.Length > 0)
            {
                foreach (var file in files)
                {
                    try
                    {
                        // A repository file with the main assembly's name is skipped only if the
                        // main load added functions, since loading it again would register them a
                        // second time. For example, if the main load gave 5 functions the copy is
                        // skipped, but if it gave 0 the copy is loaded.
                        if (file.Name != FunctionAssemblyName || loadedBeforeRepository == 0)
                        {
                            LoadFileAndAddRuleFunction(file.FullName);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // This is logged only when the directory held at least one .dll.
                _logManager.LogRepositoryEndingRule();
            }
        }

        private void LoadFileAndAddRuleFunction(string assemblyFullPath)
        {
            var assembly = Assembly.Load(File.ReadAllBytes(assemblyFullPath));

            foreach (var type in assembly.GetTypes())
            {
                try
                {
                    if (type.IsSubclassOf(FunctionMember.Type))
                    {
                        string accessString = String.Format("{0}.{1}", type.Namespace, type.Name);

                        FunctionMember memberFunction = assembly.CreateInstance(accessString) as FunctionMember;

                        if (memberFunction != null)
                        {
                            try
                            {
                                // MakeSignature has to run before GetSignatureFunctions. Every
                                // signature yields its own entry, and all of them share one
                                // FunctionMember as ObjectToExecute. If a later signature throws,
                                // entries already added for earlier signatures stay in the list.
                                memberFunction.MakeSignature();

                                var signatureFunctions = memberFunction.GetSignatureFunctions();
                                foreach (var signatureFunction in signatureFunctions)
                                {
                                    var ruleFunction = PopulateRuleFunction(memberFunction, signatureFunction);

                                    _ruleFunctions.Add(ruleFunction);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private RuleFunctionVO PopulateRuleFunction(FunctionMember functionMember, SignatureFunction signatureFunction)
        {
            return new RuleFunctionVO
            {
                Category = functionMember.Category,
                Description = signatureFunction.Description,
                Name = functionMember.Name,
                ObjectToExecute = functionMember,
                OwnerName = functionMember.OwnerName,
                Parameters = signatureFunction.GetRuleParameterFunctions(),
                ReturnDescription = signatureFunction.ReturnDescription,
                FunctionReturnType = signatureFunction.ReturnType
            };
        }

        /// <summary>
        /// Returns the shared list itself, or null when unlicensed, so callers must handle null.
        /// </summary>
        public IList<RuleFunctionVO> GetRuleFunctions()
        {
            return LicenseController.Instance.VerifyIsLicensed() ? _ruleFunctions : null;
        }
       
        public RuleFunctionVO GetFunctionRuleByName(string name)
        {
            // Matches names exactly and returns the first hit in load order. A duplicate name from
            // a later assembly is therefore never returned, and null means either no match or no
            // license.
            return LicenseController.Instance.VerifyIsLicensed() ? _ruleFunctions.FirstOrDefault(ruleFunction => ruleFunction.Name == name) : null;
        }

        private static RuleContext _instance;

        private static readonly object SyncRoot;
        /// <summary>
        /// This list is static but is filled by the instance constructor, so it stays empty until
        /// Instance has run once.
        /// </summary>
        private static IList<RuleFunctionVO> _ruleFunctions;
        private readonly LogManager _logManager;
        private const string FunctionAssemblyName = "ObvoNo.Map4Connect.Functions.dll";
        private readonly string _functionAssemblyFullPath;

        /// <summary>
        /// Creating SyncRoot here makes the lock object exist before any call to Instance.
        /// </summary>
        static RuleContext()
        {
            SyncRoot = new object();
        }
    }
}
