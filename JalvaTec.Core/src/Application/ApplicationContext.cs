/*
 * Builds a Spring.NET application context from a list of configuration locations. It first sets up
 * log4net from an optional file, then registers the AOP, database and transaction XML namespaces
 * and a "string" resource scheme. When a database provider kind is given, an inline DbProvider
 * definition is appended to the caller's location list before the context is created. Objects are
 * resolved by key through the wrapped context, and the last context built is kept statically for
 * Refresh.
 */
using System.Collections.Generic;
using System.Linq;
using Spring.Context;
using System.IO;
using Spring.Context.Support;
using Spring.Transaction.Config;
using Spring.Data.Config;
using Spring.Objects;
using log4net.Config;
using Spring.Core.IO;
using System.Xml;
using log4net;


namespace JalvaTec.Core.Application
{
    public class ApplicationContext
    {
        private IApplicationContext _ctx;
        private string _name = null;

        /// <summary>
        /// Shared by all instances and overwritten by each constructor call, so Refresh always acts
        /// on the most recently built context and needs at least one to exist.
        /// </summary>
        private static IApplicationContext PermaCtx;

        /// <summary>
        /// A complete Spring XML document carried in the location string itself: {0} receives the
        /// provider name and {1} the connection string, which becomes the DbProvider object.
        /// </summary>
        private static string ProviderMask = "string://<?xml version=\"1.0\" encoding=\"utf-8\"?><objects xmlns=\"http://www.springframework.net\" xmlns:db=\"http://www.springframework.net/database\"><db:provider id=\"DbProvider\" provider=\"{0}\" connectionString=\"{1}\"/></objects>";

        public ApplicationContext(ApplicationContextData contextData)
        {
            if (!string.IsNullOrEmpty(contextData.LogPath))
            {
                // ConfigureAndWatch reloads the log configuration when the file changes; the other
                // branch reads the file once and closes it.
                if (contextData.WatchLog)
                {
                    FileInfo fi = new FileInfo(contextData.LogPath);

                    XmlConfigurator.ConfigureAndWatch(fi);
                }
                else
                {
                    using (FileStream fs = new FileStream(contextData.LogPath,FileMode.Open,FileAccess.Read))
                    {
                        XmlConfigurator.Configure(fs);
                    }
                }
            }

            Spring.Objects.Factory.Xml.NamespaceParserRegistry.RegisterParser(typeof(Spring.Aop.Config.AopNamespaceParser));
            Spring.Objects.Factory.Xml.NamespaceParserRegistry.RegisterParser(typeof(DatabaseNamespaceParser));
            Spring.Objects.Factory.Xml.NamespaceParserRegistry.RegisterParser(typeof(TxNamespaceParser));

            Spring.Core.IO.ResourceHandlerRegistry.RegisterResourceHandler("string", typeof(XmlStringResource));

            // With None, no DbProvider is declared and only the caller's own locations are loaded.
            if (contextData.DBProviderKind != DBProviderEnum.None)
                CreateProviderInfo(contextData);


            PermaCtx = _ctx = new XmlApplicationContext(contextData.ConfigurationLocations.ToArray());
        }


        /// <summary>
        /// Adds to the caller's list, so passing the same data object twice declares DbProvider
        /// twice. The connection string is XML-escaped so quotes or ampersands cannot break the
        /// attribute. The list entry comes from DBName indexed by the enum value, so for example
        /// Sqlite (9) gives "SQLITE".
        /// </summary>
        private void CreateProviderInfo(ApplicationContextData contextData)
        {
            string providerStack = string.Format(ProviderMask, DBProviderNames.DBName[(byte)contextData.DBProviderKind], System.Security.SecurityElement.Escape(contextData.ConnectionString));

            contextData.ConfigurationLocations.Add(providerStack);
        }

        public object GetObject(string key)
        {

            return _ctx.GetObject(key);
        }

        public object GetObject(string key, object[] arguments)
        {

            return _ctx.GetObject(key, arguments);
        }


        public static void Refresh()
        {
            ((AbstractApplicationContext)PermaCtx).Refresh();
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }


  
    public class ApplicationContextData
    {
        public string ConnectionString;
        public string LogPath = null;
        public DBProviderEnum DBProviderKind;

        public List<string> ConfigurationLocations = new List<string>();

        public bool WatchLog = false;
    }
}
