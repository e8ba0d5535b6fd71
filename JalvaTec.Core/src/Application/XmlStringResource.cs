/*
 * Serves XML text held in memory as a Spring resource. ApplicationContext registers this type for
 * the "string" scheme, so provider definitions built as text can sit among the configuration
 * locations. The text is read only through InputStream.
 */
#region

using System;
using System.Text;
using Spring.Core.IO;
using System.IO;

#endregion

namespace JalvaTec.Core.Application
{
    public class XmlStringResource : IResource
    {
        #region

        private string _data;
        
      

        #endregion


        /// <summary>
        /// With this constructor _data stays null, so reading InputStream would throw; only the
        /// string constructor gives it content.
        /// </summary>
        public XmlStringResource(){}
        public XmlStringResource(string content)
        {
            _data = content.Replace(@"string://", string.Empty);
        }

        public IResource CreateRelative(string relativePath)
        {
            throw new NotImplementedException();
        }

        public string Description
        {
            get { return "String resource"; }
        }

        public bool Exists
        {
            get { throw new NotImplementedException(); }
        }

        public FileInfo File
        {
            get { throw new NotImplementedException(); }
        }

        public Boolean IsOpen
        {
            get { throw new NotImplementedException(); }
        }

        public Uri Uri
        {
            get { throw new NotImplementedException(); }
        }

        public Stream InputStream
        {
            // The text is encoded with Encoding.UTF8, matching the utf-8 declared in the XML header.
            // Non-ASCII text is therefore read as written.
            get { return new MemoryStream(Encoding.UTF8.GetBytes(_data.ToCharArray())); }
        }
    }
}
