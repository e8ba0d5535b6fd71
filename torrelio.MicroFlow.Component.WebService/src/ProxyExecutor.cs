/*
 * Builds a SOAP client at run time from a service's WSDL and calls one of its methods by
 * reflection. Initialize downloads the WSDL, optionally through a proxy and with a client
 * certificate, generates C# proxy source with ServiceDescriptionImporter, compiles it into a DLL
 * in a Bin folder, and then MapMethod creates the service instance and finds the method by name.
 * Callers fill ActionParams with named, typed values and call Invoke, which converts them into the
 * method's argument array and resets ActionParams afterwards. Initialize must run before Invoke,
 * since Invoke uses the instance and method that Initialize stores.
 */
using torrelio.MicroFlow.Component.WebService.Model;
using torrelio.MicroFlow.Logging;
using torrelio.MicroFlow.Model.Components;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Description;
using System.Xml;

namespace torrelio.MicroFlow.Component.WebService
{
    public class ProxyExecutor
    {
        #region Constructors

        public ProxyExecutor()
        {
            ActionParams = new ActionParams();
        }

        #endregion

        #region Private Members Variables

        /// <summary>
        /// Compiled proxy assembly, set only when the import reports no warnings or only ignored
        /// optional extensions.
        /// </summary>
        private Assembly _assembly;
        /// <summary>
        /// Generated service type, its instance and the target method, filled by MapMethod and used
        /// by Invoke.
        /// </summary>
        private Type _service;
        private object _obj;
        private MethodInfo _methodInfo;
        private LogHelper _logHelper;
        /// <summary>
        /// Static, so Initialize runs one call at a time across all instances of this class.
        /// </summary>
        private static readonly object _lock = new object();

        #endregion

        #region Public Methods

        /// <summary>
        /// Parameters for the next Invoke; MapParameters matches each one by name to the method's
        /// parameters, and Invoke replaces the set with an empty one.
        /// </summary>
        public ActionParams ActionParams = new ActionParams();

        /// <summary>
        /// Inicializa a classe de execução e carrega todos os objetos necessários.
        /// </summary>
        public void Initialize(string serviceName, string methodName, string url, X509Certificate certificate,
            bool useSecurityProtocol, LogHelper logHelper, ProxyVO proxy = null)
        {
            lock (_lock)
            {
                _logHelper = logHelper;

                // Any url not ending in wsdl gets ?wsdl appended, e.g. Svc.asmx becomes
                // Svc.asmx?wsdl; a url already ending in wsdl is used as is.
                if (!url.EndsWith("wsdl"))
                    url += "?wsdl";

                // ServicePointManager is process-wide, so this protocol list also applies to later
                // requests made anywhere in the process.
                if (useSecurityProtocol)
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls |
                        SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // This request only downloads the WSDL document.
                var myWR = (HttpWebRequest)WebRequest.Create(url);

                if (proxy != null)
                {
                    var proxyObj = new WebProxy();
                    // new Uri throws if proxy.Url is null or not an absolute URI.
                    var proxyUri = new Uri(proxy.Url);

                    proxyObj.Address = proxyUri;

                    // Credentials are attached only when both user and password are non-empty;
                    // otherwise the proxy is used without credentials.
                    if (!String.IsNullOrEmpty(proxy.User) && !String.IsNullOrEmpty(proxy.Password))
                        proxyObj.Credentials = new NetworkCredential(proxy.User, proxy.Password);

                    myWR.Proxy = proxyObj;
                    // Also sets the process-wide default proxy, which later requests that set no
                    // proxy of their own pick up.
                    WebRequest.DefaultWebProxy = proxyObj;
                }

                // Sends the default credentials of the current process identity to the WSDL
                // server.
                myWR.Credentials = CredentialCache.DefaultCredentials;

                // The certificate is used for the WSDL download here; MapMethod attaches the same
                // certificate to the service instance.
                if (certificate != null)
                    myWR.ClientCertificates.Add(certificate);

                ServiceDescription doc;
                // Disposing the response and its stream closes the connection once the WSDL has
                // been parsed.
                using (var response = (HttpWebResponse)myWR.GetResponse())
                {
                    _logHelper.Debug("RESPONSE: {0}", response);

                    using (var stream = response.GetResponseStream())
                    {
                        _logHelper.Debug("STREAM: {0}", stream);

                        // Creates a ServiceDescription object from the wsdl by reading the stream.
                        doc = ServiceDescription.Read(stream);
                    }
                }
                _logHelper.Debug("SERVICE_DESCRIPTION: {0}", doc);

                // Creates an Importer object to translate the wsdl into a proxy class.
                var importer = new ServiceDescriptionImporter();
                // Generates a SOAP client proxy class with event-based async methods in addition
                // to the synchronous ones.
                importer.ProtocolName = "Soap";
                importer.Style = ServiceDescriptionImportStyle.Client;
                importer.CodeGenerationOptions = System.Xml.Serialization.CodeGenerationOptions.GenerateNewAsync;
                // The two nulls mean no application-settings URL key and no base URL are used.
                importer.AddServiceDescription(doc, null, null);
                _logHelper.Debug("IMPORTER: {0}", importer);

                // Creates the namespace in which the proxy class and its members reside.
                var nameSpace = new CodeNamespace();

                // Creates the compile unit that holds the namespace.
                var unit = new CodeCompileUnit();
                unit.Namespaces.Add(nameSpace);

                // Invokes the Import method to create the proxy class and returns the value to warnings.
                var warnings = importer.Import(nameSpace, unit);
                // Import returns a flag set; the check below compares it exactly, so
                // OptionalExtensionsIgnored combined with any other flag skips compilation.
                _logHelper.Debug("WARNINGS: {0}", warnings);

                // Compiles only if no warnings occurred or only optional extensions were ignored.
                if (warnings == 0 || warnings == ServiceDescriptionImportWarnings.OptionalExtensionsIgnored)
                {
                    // Renders the CodeDOM unit as C# source text, which is compiled from a string
                    // below.
                    var writer = new StringWriter();
                    var provider = CodeDomProvider.CreateProvider("CSharp");
                    provider.GenerateCodeFromCompileUnit(unit, writer, new CodeGeneratorOptions());

                    // Definition of the assemblies for compiler to count.
                    String[] assemblies = { "System.dll", "System.Data.dll", "System.Web.Services.dll", "System.Xml.dll" };

                    // Bin folder beside the parent folder of the executing assembly.
                    var exeLocation = Assembly.GetExecutingAssembly().Location;
                    // Goes two directory levels up: for an assembly at X\lib\A.dll, the output
                    // folder is X\Bin.
                    var pathToOutput = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(exeLocation)), "Bin");

                    // Defines the compiler parameters for the proxy assembly.
                    var parameter = new CompilerParameters(assemblies);
                    // The DLL is written to disk rather than kept only in memory.
                    parameter.GenerateInMemory = false;
                    parameter.TreatWarningsAsErrors = false;
                    // One DLL per method name, e.g. methodName GetData gives
                    // Bin\WebServiceReflector_GetData.dll.
                    parameter.OutputAssembly = string.Format(@"{0}\WebServiceReflector_{1}.dll", pathToOutput, methodName);

                    // The source string is compiled against the four assemblies listed above.
                    var results = provider.CompileAssemblyFromSource(parameter, writer.ToString());
                    _logHelper.Debug("ASSEMBLY: {0}", results.CompiledAssembly);

                    _assembly = results.CompiledAssembly;
                }

                _logHelper.Debug("METHOD_NAME: {0}", methodName);
                _logHelper.Debug("SERVICE_NAME: {0}", serviceName);
                _logHelper.Debug("CERTIFICATE: {0}", certificate);

                // Runs inside the lock, so the instance and method it stores come from this call's
                // assembly.
                MapMethod(methodName, serviceName, certificate);
            }
        }

        /// <summary>
        /// Carrega as estruturas de propriedades e métodos em memória para que possam ser invocados.
        /// </summary>
        private void MapMethod(string methodName, string serviceName, X509Certificate certificate)
        {
            // The generated namespace has no name, so serviceName is the bare class name;
            // CreateInstance returns null when no type has that name, and GetType below then
            // throws.
            _logHelper.Debug("OBJ: {0}", _assembly.CreateInstance(serviceName));

            _obj = _assembly.CreateInstance(serviceName);
            _logHelper.Debug("SERVICE: {0}", _obj.GetType());

            _service = _obj.GetType();
            _logHelper.Debug("METHOD_INFOS: {0}", _service.GetMethods());

            var methodInfos = _service.GetMethods();
            _logHelper.Debug("PROPERTY_INFOS: {0}", _service.GetProperties());

            var propertyInfos = _service.GetProperties();

            // Takes the first public method whose name matches exactly; if none matches,
            // _methodInfo keeps its previous value.
            foreach (MethodInfo info in methodInfos)
            {
                if (methodName.Equals(info.Name))
                {
                    _methodInfo = info;
                    break;
                }
            }

            // Adds the certificate to the generated client's ClientCertificates collection so
            // service calls present it; nothing is added when certificate is null.
            for (int i = 0; i < propertyInfos.Length; i++)
                if (propertyInfos[i].Name.Equals("ClientCertificates") && certificate != null)
                {
                    var certificateCollections = (X509CertificateCollection)propertyInfos[i].GetValue(_obj, null);
                    certificateCollections.Add(certificate);
                    break;
                }
        }

        /// <summary>
        /// Invoca o método do serviço adequado.
        /// </summary>
        public object Invoke()
        {
            // Arguments are rebuilt from ActionParams on every call.
            var response = _methodInfo.Invoke(_obj, MapParameters(_methodInfo));
            // Parameters are cleared after each successful call, so every Invoke needs its own
            // ActionParams filled beforehand; if the call throws, the old parameters stay.
            ActionParams = null;
            ActionParams = new ActionParams();
            return response;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the argument array by position: each ActionParam goes to the index of the method
        /// parameter with the same case-sensitive name, and parameters without an ActionParam stay
        /// null.
        /// </summary>
        private object[] MapParameters(MethodInfo method)
        {
            string[] parameters = method.GetParameters().Select(p => p.Name).ToArray();
            object[] methodParams = new object[parameters.Length];

            for (int i = 0; i < methodParams.Length; i++)
                methodParams[i] = null;

            XmlDocument doc;

            foreach (ActionParam p in ActionParams.Params)
            {
                var name = p.Name;
                // For example, parameters {id, name} and an ActionParam named name give index 1.
                var index = Array.IndexOf(parameters, name);

                switch (p.Type)
                {
                    case ActionParamTypeEnum.type_xml:
                        // Malformed XML makes LoadXml throw.
                        doc = new XmlDocument();
                        doc.LoadXml(p.Value);
                        methodParams[index] = doc;
                        break;
                    case ActionParamTypeEnum.type_byte:
                        // Numeric values parse with the current culture and throw on text that
                        // does not fit, e.g. 300 for a byte overflows.
                        methodParams[index] = byte.Parse(p.Value);
                        break;
                    case ActionParamTypeEnum.type_int:
                        methodParams[index] = int.Parse(p.Value);
                        break;
                    case ActionParamTypeEnum.type_long:
                        methodParams[index] = long.Parse(p.Value);
                        break;
                    case ActionParamTypeEnum.type_string:
                        methodParams[index] = p.Value.ToString();
                        break;
                    default:
                        // Other types pass the raw value through unchanged.
                        methodParams[index] = p.Value;
                        break;
                }
            }
            return methodParams;
        }
        #endregion
    }
}
