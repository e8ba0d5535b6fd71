// Stands in for EAGetMail's MailClient: lists, reads and deletes the messages of a POP3 or IMAP mailbox through MailKit.
// The licence code passed to the constructor is kept as given; MailKit needs none.
using System.Linq;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Net.Pop3;
using MailKit.Security;

namespace EAGetMail
{
    public class MailClient
    {
        private readonly string _licenseCode;
        private Pop3Client _pop3;
        private ImapClient _imap;

        public MailClient(string licenseCode)
        {
            _licenseCode = licenseCode;
        }

        public bool Connected
        {
            get { return (_pop3 != null && _pop3.IsConnected) || (_imap != null && _imap.IsConnected); }
        }

        public void Connect(MailServer server)
        {
            var options = server.SSLConnection ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None;
            MailService service;
            if (server.Protocol == ServerProtocol.Imap4)
                service = _imap = new ImapClient();
            else
                service = _pop3 = new Pop3Client();
            service.Connect(server.Server, server.Port, options);
            if (server.AuthType == ServerAuthType.AuthCRAM5)
                service.Authenticate(new SaslMechanismCramMd5(server.User, server.Password));
            else
                service.Authenticate(server.User, server.Password);
            if (_imap != null)
                _imap.Inbox.Open(FolderAccess.ReadWrite);
        }

        public MailInfo[] GetMailInfos()
        {
            if (_imap != null)
                return _imap.Inbox.Search(MailKit.Search.SearchQuery.NotDeleted)
                    .Select((uid, i) => new MailInfo(i, uid.Id)).ToArray();
            return Enumerable.Range(0, _pop3.Count).Select(i => new MailInfo(i, 0)).ToArray();
        }

        public Mail GetMail(MailInfo info)
        {
            return new Mail(_imap != null ? _imap.Inbox.GetMessage(new UniqueId(info.UID)) : _pop3.GetMessage(info.Index));
        }

        /// <summary>Marks the message deleted; the server removes it at Quit.</summary>
        public void Delete(MailInfo info)
        {
            if (_imap != null)
                _imap.Inbox.AddFlags(new UniqueId(info.UID), MessageFlags.Deleted, true);
            else
                _pop3.DeleteMessage(info.Index);
        }

        /// <summary>Ends the session, committing the deletions.</summary>
        public void Quit()
        {
            if (_imap != null && _imap.IsConnected)
            {
                _imap.Inbox.Expunge();
                _imap.Disconnect(true);
            }
            if (_pop3 != null && _pop3.IsConnected)
                _pop3.Disconnect(true);
        }

        /// <summary>Drops the connection without committing anything not yet quit.</summary>
        public void Close()
        {
            if (_imap != null && _imap.IsConnected)
                _imap.Disconnect(false);
            if (_pop3 != null && _pop3.IsConnected)
                _pop3.Disconnect(false);
        }
    }
}
