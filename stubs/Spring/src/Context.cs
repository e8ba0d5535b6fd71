// Stand-in for Spring.NET's Spring.Core (not served for net48): an object container that reads
// <object id="" type=""> definitions (with <property name="" value|ref=""/> and <constructor-arg/>) from
// XML resources (assembly://Assembly/Namespace/File.xml, file paths, or a registered handler such as string://)
// and hands objects out by id; namespaced elements go to the registered namespace parsers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Spring.Core.IO;
using Spring.Objects.Factory.Xml;

namespace Spring.Context
{
    public interface IApplicationContext
    {
        object GetObject(string name);
        object GetObject(string name, object[] arguments);
    }
}

namespace Spring.Context.Support
{
    public abstract class AbstractApplicationContext : IApplicationContext
    {
        public const string ObjectsNamespace = "http://www.springframework.net";

        private readonly object _lock = new object();
        private readonly Dictionary<string, XmlElement> _definitions = new Dictionary<string, XmlElement>();
        private readonly Dictionary<string, object> _singletons = new Dictionary<string, object>();

        protected abstract IEnumerable<string> Locations { get; }

        /// <summary>Reads every location again and drops the objects made so far.</summary>
        public void Refresh()
        {
            lock (_lock)
            {
                _definitions.Clear();
                _singletons.Clear();
                foreach (string location in Locations)
                {
                    var document = new XmlDocument();
                    using (Stream stream = ResourceHandlerRegistry.GetResource(location).InputStream)
                        document.Load(stream);

                    foreach (XmlElement element in document.DocumentElement.ChildNodes.OfType<XmlElement>())
                    {
                        // Only top-level object elements become definitions. Other elements in the
                        // objects namespace, such as import and alias, are skipped here unless a
                        // parser is registered for that namespace. Spring.NET, by contrast, loads
                        // imported resources and registers aliases.
                        if (element.NamespaceURI == ObjectsNamespace && element.LocalName == "object")
                            _definitions[ObjectId(element)] = element;
                        else
                            NamespaceParserRegistry.GetParser(element.NamespaceURI)?.ParseElement(element, this);
                    }
                }
            }
        }

        /// <summary>Used by namespace parsers to add an object made from their own element.</summary>
        public void RegisterSingleton(string name, object instance)
        {
            lock (_lock)
                _singletons[name] = instance;
        }

        public object GetObject(string name)
        {
            return GetObject(name, null);
        }

        public object GetObject(string name, object[] arguments)
        {
            lock (_lock)
            {
                object instance;
                if (arguments == null && _singletons.TryGetValue(name, out instance))
                    return instance;

                XmlElement definition;
                // An unknown id throws ArgumentException here, where Spring.NET throws its
                // NoSuchObjectDefinitionException.
                if (!_definitions.TryGetValue(name, out definition))
                    throw new ArgumentException(string.Format("No object named '{0}' is defined.", name));

                instance = CreateObject(definition, arguments);
                if (arguments == null && definition.GetAttribute("singleton") != "false")
                    _singletons[name] = instance;
                return instance;
            }
        }

        private static string ObjectId(XmlElement element)
        {
            string id = element.GetAttribute("id");
            return id.Length > 0 ? id : element.GetAttribute("name");
        }

        private object CreateObject(XmlElement definition, object[] arguments)
        {
            Type type = ResolveType(definition.GetAttribute("type"));
            if (arguments == null)
                arguments = Children(definition, "constructor-arg").Select(arg => Value(arg, null)).ToArray();

            object instance = Activator.CreateInstance(type, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, arguments, null);

            foreach (XmlElement property in Children(definition, "property"))
            {
                PropertyInfo info = type.GetProperty(property.GetAttribute("name"));
                if (info == null)
                    throw new ArgumentException(string.Format("Type '{0}' has no property '{1}'.", type, property.GetAttribute("name")));
                info.SetValue(instance, Value(property, info.PropertyType), null);
            }

            string initMethod = definition.GetAttribute("init-method");
            if (initMethod.Length > 0)
                type.GetMethod(initMethod, Type.EmptyTypes).Invoke(instance, null);

            return instance;
        }

        private static IEnumerable<XmlElement> Children(XmlElement element, string name)
        {
            return element.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == name);
        }

        /// <summary>
        /// Only a ref attribute, an inner object element, or a value attribute (else the element's
        /// text) is understood. Spring.NET's list, dictionary, null and ref child elements are not,
        /// so a list child, for example, is read as its inner text.
        /// </summary>
        private object Value(XmlElement element, Type targetType)
        {
            if (element.HasAttribute("ref"))
                return GetObject(element.GetAttribute("ref"));

            XmlElement inner = element.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "object");
            if (inner != null)
                return CreateObject(inner, null);

            string text = element.HasAttribute("value") ? element.GetAttribute("value") : element.InnerText;
            if (targetType == null || targetType == typeof(string) || targetType == typeof(object))
                return text;
            return TypeDescriptor.GetConverter(targetType).ConvertFromInvariantString(text);
        }

        /// <summary>An assembly-qualified name, or a full type name searched in the loaded assemblies.</summary>
        public static Type ResolveType(string typeName)
        {
            Type type = Type.GetType(typeName, false);
            if (type != null)
                return type;

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName, false);
                if (type != null)
                    return type;
            }
            throw new TypeLoadException(string.Format("Type '{0}' could not be found.", typeName));
        }
    }

    public class XmlApplicationContext : AbstractApplicationContext
    {
        private readonly string[] _locations;

        public XmlApplicationContext(params string[] configurationLocations)
        {
            _locations = configurationLocations;
            // Refresh only records definitions, and each object is built on its first GetObject.
            // Spring.NET's application context instead creates its non-lazy singletons while
            // refreshing, so constructor and init-method errors show up later here.
            Refresh();
        }

        protected override IEnumerable<string> Locations
        {
            get { return _locations; }
        }
    }
}

namespace Spring.Core.IO
{
    public interface IResource
    {
        IResource CreateRelative(string relativePath);
        string Description { get; }
        bool Exists { get; }
        FileInfo File { get; }
        bool IsOpen { get; }
        Uri Uri { get; }
        Stream InputStream { get; }
    }

    /// <summary>
    /// Opens a location by its prefix: a registered handler type (built with the whole location
    /// text), assembly://Assembly/Namespace/File (a manifest resource), or a file path.
    /// </summary>
    public static class ResourceHandlerRegistry
    {
        private static readonly Dictionary<string, Type> Handlers = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public static void RegisterResourceHandler(string protocolName, Type handlerType)
        {
            lock (Handlers)
                Handlers[protocolName] = handlerType;
        }

        public static IResource GetResource(string location)
        {
            int separator = location.IndexOf("://", StringComparison.Ordinal);
            string protocol = separator > 0 ? location.Substring(0, separator) : "file";
            Type handler;
            lock (Handlers)
                Handlers.TryGetValue(protocol, out handler);

            if (handler != null)
                return (IResource)Activator.CreateInstance(handler, location);
            if (protocol.Equals("assembly", StringComparison.OrdinalIgnoreCase))
                return new AssemblyResource(location.Substring(separator + 3));
            if (protocol.Equals("file", StringComparison.OrdinalIgnoreCase))
                return new FileSystemResource(separator > 0 ? location.Substring(separator + 3) : location);
            throw new ArgumentException(string.Format("No resource handler for '{0}'.", location));
        }
    }

    internal class AssemblyResource : IResource
    {
        private readonly string _assembly;
        private readonly string _name;

        /// <summary>path is "Assembly/Namespace/File.xml".</summary>
        public AssemblyResource(string path)
        {
            string[] parts = path.Split('/');
            _assembly = parts[0];
            _name = parts[1] + "." + parts[2];
        }

        public IResource CreateRelative(string relativePath) { throw new NotSupportedException(); }
        public string Description { get { return "assembly [" + _assembly + "], resource [" + _name + "]"; } }
        public bool Exists { get { return Assembly.Load(_assembly).GetManifestResourceInfo(_name) != null; } }
        public FileInfo File { get { throw new NotSupportedException(); } }
        public bool IsOpen { get { return false; } }
        public Uri Uri { get { return new Uri("assembly://" + _assembly + "/" + _name); } }

        public Stream InputStream
        {
            get
            {
                Stream stream = Assembly.Load(_assembly).GetManifestResourceStream(_name);
                if (stream == null)
                    throw new FileNotFoundException("Resource not found: " + Description);
                return stream;
            }
        }
    }

    internal class FileSystemResource : IResource
    {
        private readonly FileInfo _file;

        public FileSystemResource(string path)
        {
            _file = new FileInfo(Path.IsPathRooted(path) ? path : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
        }

        public IResource CreateRelative(string relativePath) { return new FileSystemResource(Path.Combine(_file.DirectoryName, relativePath)); }
        public string Description { get { return "file [" + _file.FullName + "]"; } }
        public bool Exists { get { return _file.Exists; } }
        public FileInfo File { get { return _file; } }
        public bool IsOpen { get { return false; } }
        public Uri Uri { get { return new Uri(_file.FullName); } }
        public Stream InputStream { get { return _file.OpenRead(); } }
    }
}

namespace Spring.Objects.Factory.Xml
{
    /// <summary>Handles the elements of one XML namespace inside an objects file.</summary>
    public interface INamespaceParser
    {
        string NamespaceUri { get; }
        void ParseElement(XmlElement element, Spring.Context.Support.AbstractApplicationContext context);
    }

    public static class NamespaceParserRegistry
    {
        private static readonly Dictionary<string, INamespaceParser> Parsers = new Dictionary<string, INamespaceParser>();

        public static void RegisterParser(Type parserType)
        {
            var parser = (INamespaceParser)Activator.CreateInstance(parserType);
            lock (Parsers)
                Parsers[parser.NamespaceUri] = parser;
        }

        public static INamespaceParser GetParser(string namespaceUri)
        {
            INamespaceParser parser;
            lock (Parsers)
                Parsers.TryGetValue(namespaceUri, out parser);
            return parser;
        }
    }
}

namespace Spring.Aop.Config
{
    /// <summary>AOP proxies are not used by the module files here: the elements are read and ignored.</summary>
    public class AopNamespaceParser : INamespaceParser
    {
        public string NamespaceUri { get { return "http://www.springframework.net/aop"; } }
        /// <summary>
        /// Because nothing is created, no proxies or advisors result, unlike Spring.NET, whose aop
        /// parser turns these elements into proxy configuration.
        /// </summary>
        public void ParseElement(XmlElement element, Spring.Context.Support.AbstractApplicationContext context) { }
    }
}

namespace Spring.Transaction.Config
{
    /// <summary>Declarative transactions are not used by the module files here: the elements are read and ignored.</summary>
    public class TxNamespaceParser : INamespaceParser
    {
        public string NamespaceUri { get { return "http://www.springframework.net/tx"; } }
        /// <summary>
        /// Likewise, no transaction advice or attribute source is set up here, unlike Spring.NET's
        /// tx namespace parser.
        /// </summary>
        public void ParseElement(XmlElement element, Spring.Context.Support.AbstractApplicationContext context) { }
    }
}
