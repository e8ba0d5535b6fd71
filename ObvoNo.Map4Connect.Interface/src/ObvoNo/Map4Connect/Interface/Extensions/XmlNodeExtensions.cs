/*
 * Builds a slash-separated path to an XML node by walking up its parents. Each element gets its
 * 1-based position among earlier siblings of the same name, attributes are appended by name, and
 * the leading slash is removed. For example, the second b in <a><b/><c/><b/></a> gives
 * "a[1]/b[2]".
 */
using System;
using System.Xml;

namespace ObvoNo.Map4Connect.Interface.Extensions
{
    public static class XmlNodeExtensions
    {
        public static string GetApplicationPath(this XmlNode node)
        {
            string fullPath = GetPath(node);
            if (!string.IsNullOrEmpty(fullPath) && fullPath[0] == '/')
            {
                fullPath = fullPath.Substring(1);
            }
            return fullPath;
        }

        private static string GetPath(this XmlNode node)
        {
            if (node.NodeType == XmlNodeType.Attribute)
                return GetPath(((XmlAttribute) node).OwnerElement) + '/' + node.Name;

            if (node.ParentNode == null)
                // the only node with no parent is the root node, which has no path
                return string.Empty;

            int indexInParent = 1;
            XmlNode siblingNode = node.PreviousSibling;

            // Encontra o número da posição correta do nó atual
            while (siblingNode != null)
            {
                if (siblingNode.Name == node.Name)
                    indexInParent++;

                siblingNode = siblingNode.PreviousSibling;
            }

            // The parent's path comes through GetApplicationPath, so only the root element's
            // segment starts with a slash, and the outer call strips it.
            return GetApplicationPath(node.ParentNode) + '/' + node.Name + '[' + indexInParent + ']';
        }

        public static string GetApplicationPath(this XmlElement node)
        {
            if (node == null)
                return null;

            // The cast selects the XmlNode overload; without it, this method would call itself.
            return GetApplicationPath((XmlNode) node);
        }
    }
}
