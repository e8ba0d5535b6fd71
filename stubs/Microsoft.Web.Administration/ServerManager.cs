// Stand-in for Microsoft.Web.Administration.ServerManager (IIS 7+), which is not served and needs IIS.
// Keeps the sites and applications in an applicationHost.config-like XML file on this machine: the path
// comes from the environment variable MWA_APPLICATIONHOST_CONFIG, else
// <LocalApplicationData>/Microsoft.Web.Administration/applicationHost.config. A missing file means one
// default site with its root application. Nothing is written before CommitChanges.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class ServerManager
    {
        private readonly string _configPath;
        private readonly XDocument _document;

        public ServerManager()
        {
            _configPath = Environment.GetEnvironmentVariable("MWA_APPLICATIONHOST_CONFIG");
            if (string.IsNullOrEmpty(_configPath))
                _configPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Microsoft.Web.Administration", "applicationHost.config");

            _document = File.Exists(_configPath)
                ? XDocument.Load(_configPath)
                : new XDocument(new XElement("configuration", new XElement("system.applicationHost",
                    new XElement("sites", new XElement("site", new XAttribute("name", "Default Web Site"), new XAttribute("id", 1),
                        Application.NewElement("/", Path.Combine(Path.GetTempPath(), "wwwroot")))))));

            Sites = new SiteCollection(_document.Root.Element("system.applicationHost").Element("sites")
                .Elements("site").Select(e => new Site(e)).ToList());
        }

        public SiteCollection Sites { get; }

        /// <summary>Writes the configuration to the file.</summary>
        public void CommitChanges()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_configPath)));
            _document.Save(_configPath);
        }
    }

    public sealed class SiteCollection : IEnumerable<Site>
    {
        private readonly List<Site> _sites;

        internal SiteCollection(List<Site> sites) { _sites = sites; }

        public Site this[int index] => _sites[index];

        public IEnumerator<Site> GetEnumerator() => _sites.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class Site
    {
        internal Site(XElement element) { Applications = new ApplicationCollection(element); }

        public ApplicationCollection Applications { get; }
    }
}
