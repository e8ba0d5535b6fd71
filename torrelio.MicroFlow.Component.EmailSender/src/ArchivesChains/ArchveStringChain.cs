/*
 * Ends the attachment chain. Parameters named .doc, .pdf or .docx have their base64 value decoded
 * into an attachment. Any other name returns null, which callers skip.
 */
using torrelio.MicroFlow.Model.Process;
using System;
using System.IO;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace torrelio.MicroFlow.Component.EmailSender.ArchivesChains
{
    public class ArchveStringChain : ArchiveChain
    {
        public override Attachment AttachmentProcess(BagParameter bagParameter)
        {
            // Matching is on the lowercased name, so "Report.PDF" counts as a PDF.
            if (Regex.IsMatch(bagParameter.Name.ToLower(), ".doc$|.pdf$|.docx$"))
            {
                Stream strStreamFile = StringTxtOrXmlToStream(bagParameter.Value);
                return new Attachment(strStreamFile, bagParameter.Name);
            }
            else
            {
                return null;
            }
        }

        private Stream StringTxtOrXmlToStream(string str)
        {
            // Value must be base64; invalid text throws FormatException here.
            byte[] bytes = Convert.FromBase64String(str);
            MemoryStream stream = new MemoryStream(bytes);
            stream.Position = 0;
            return stream;
        }

    }
}
