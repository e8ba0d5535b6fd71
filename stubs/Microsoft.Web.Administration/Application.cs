// Stand-in for Microsoft.Web.Administration.Application and ApplicationCollection (IIS 7+): an
// application is an <application path=..> element of its <site>, with its root <virtualDirectory>.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// Applications are read and written directly in the site's XML element, so changes show in
    /// ServerManager's document at once and reach the file only at CommitChanges. Add refuses a
    /// path already present, comparing without regard to case.
    /// </summary>
    public sealed class Application
    {
        internal Application(XElement element) { Element = element; }

        internal XElement Element { get; }

        public string Path => (string)Element.Attribute("path");

        internal static XElement NewElement(string path, string physicalPath)
        {
            return new XElement("application", new XAttribute("path", path),
                new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath)));
        }
    }

    public sealed class ApplicationCollection : IEnumerable<Application>
    {
        private readonly XElement _site;

        internal ApplicationCollection(XElement site) { _site = site; }

        /// <summary>Adds an application at <paramref name="path"/> whose root folder is <paramref name="physicalPath"/>.</summary>
        public Application Add(string path, string physicalPath)
        {
            if (this.Any(a => string.Equals(a.Path, path, StringComparison.OrdinalIgnoreCase)))
                throw new InvalidOperationException("Cannot add duplicate collection entry: application path '" + path + "' already exists.");
            var element = Application.NewElement(path, physicalPath);
            _site.Add(element);
            return new Application(element);
        }

        public void Remove(Application element)
        {
            element.Element.Remove();
        }

        public IEnumerator<Application> GetEnumerator() =>
            _site.Elements("application").Select(e => new Application(e)).ToList().GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
