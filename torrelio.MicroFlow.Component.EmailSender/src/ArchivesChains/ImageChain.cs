/*
 * Second link of the attachment chain. Names ending in an image extension have their base64 value
 * decoded, loaded as an image and re-encoded into a fresh stream. Other names pass to the text
 * link.
 */
using torrelio.MicroFlow.Model.Process;
using System;
using System.IO;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace torrelio.MicroFlow.Component.EmailSender.ArchivesChains
{
    public class ImageChain : ArchiveChain
    {
        public ImageChain()
        {
            this.sucessor = new TextChain();
        }

        public override Attachment AttachmentProcess(BagParameter bagParameter)
        {
            // Image extensions are checked before text and document ones, so "scan.png" never
            // reaches later links.
            if (Regex.IsMatch(bagParameter.Name.ToLower(), ".tif$|.bmp$|.jpg$|.png$|.gif$|.jpeg$"))
            {
                System.Drawing.Image image = StringToImage(bagParameter.Value);
                Stream strStreamFile = ImageToStream(image);
                return new Attachment(strStreamFile, bagParameter.Name);
            }
            else
            {
                return sucessor.AttachmentProcess(bagParameter);
            }
        }

        private System.Drawing.Image StringToImage(string value)
        {
            Byte[] bitmapData = Convert.FromBase64String(value);
            MemoryStream imgeStream = new MemoryStream(bitmapData);
            return System.Drawing.Image.FromStream(imgeStream);
        }

        private Stream ImageToStream(System.Drawing.Image image)
        {
            MemoryStream ms = new MemoryStream();
            // Saving in RawFormat keeps the decoded file's own format, and rewinding lets the
            // attachment read from the first byte.
            image.Save(ms, image.RawFormat);
            ms.Position = 0;
            return ms;
        }

    }
}
