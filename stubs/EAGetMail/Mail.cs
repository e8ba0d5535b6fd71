// Stands in for EAGetMail's MailInfo, Mail, MailAddress and Attachment: plain views over a MimeKit message.
using System.IO;
using System.Linq;
using MimeKit;

namespace EAGetMail
{
    /// <summary>One message in the mailbox listing: its POP3 index or IMAP unique id.</summary>
    public class MailInfo
    {
        /// <summary>
        /// Mail copies the sender, subject, plain-text body and attachments out of a MimeKit
        /// message, plus the message written back out as EML. A missing sender gives an empty name
        /// and address. An attached message keeps its whole serialised form as content.
        /// </summary>
        public MailInfo(int index, uint uid)
        {
            Index = index;
            UID = uid;
        }

        public int Index { get; private set; }
        public uint UID { get; private set; }
    }

    public class MailAddress
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }

    public class Attachment
    {
        public string Name { get; set; }
        public byte[] Content { get; set; }
    }

    public class Mail
    {
        internal Mail(MimeMessage message)
        {
            var from = message.From.Mailboxes.FirstOrDefault();
            From = new MailAddress { Name = from?.Name ?? "", Address = from?.Address ?? "" };
            Subject = message.Subject ?? "";
            TextBody = message.TextBody ?? "";
            Attachments = message.Attachments.Select(ToAttachment).ToArray();
            using (var raw = new MemoryStream())
            {
                message.WriteTo(raw);
                Content = raw.ToArray();
            }
        }

        public MailAddress From { get; private set; }
        public string Subject { get; private set; }
        public string TextBody { get; private set; }
        public Attachment[] Attachments { get; private set; }

        /// <summary>The whole message as it came from the server (EML).</summary>
        public byte[] Content { get; private set; }

        private static Attachment ToAttachment(MimeEntity entity)
        {
            using (var content = new MemoryStream())
            {
                var part = entity as MimePart;
                if (part != null)
                    part.Content.DecodeTo(content);
                else
                    ((MessagePart)entity).Message.WriteTo(content);
                var name = part != null ? part.FileName : entity.ContentDisposition?.FileName;
                return new Attachment { Name = name ?? "", Content = content.ToArray() };
            }
        }
    }
}
