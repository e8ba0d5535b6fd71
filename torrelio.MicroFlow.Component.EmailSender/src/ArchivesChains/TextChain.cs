/*
 * Third link of the attachment chain. It attaches .txt and .xml parameters as their plain string
 * value, not base64. Other names go to the document link.
 */
using torrelio.MicroFlow.Model.Process;
using System;
using System.IO;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace torrelio.MicroFlow.Component.EmailSender.ArchivesChains
{
    public class TextChain : ArchiveChain
    {
        public TextChain()
        {
            this.sucessor = new ArchveStringChain();
        }

        public override Attachment AttachmentProcess(BagParameter bagParameter)
        {
            if (Regex.IsMatch(bagParameter.Name.ToLower(), ".txt$|.xml$"))
            {
                Stream strStreamFile = StringTxtOrXmlToStream(bagParameter.Value);
                return new Attachment(strStreamFile, bagParameter.Name);
            }
            else
            {
                return sucessor.AttachmentProcess(bagParameter);
            }
        }

        private Stream StringTxtOrXmlToStream(string str)
        {
            MemoryStream stream = new MemoryStream();
            // StreamWriter encodes the text as UTF-8 by default.
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(str);
            // Flush moves the buffered characters into the stream; without it the attachment could
            // be empty or cut short.
            writer.Flush();
            stream.Position = 0;
            return stream;
        }


    }
}
