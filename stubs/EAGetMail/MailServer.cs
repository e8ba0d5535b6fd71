// Stands in for EAGetMail's MailServer and the enums that 051/054 cast from their settings.
namespace EAGetMail
{
    /// <summary>Mail protocol, cast from the step setting Protocol.</summary>
    public enum ServerProtocol
    {
        Pop3 = 0,
        Imap4 = 1
    }

    /// <summary>Login kind, cast from the step setting Authentication.</summary>
    public enum ServerAuthType
    {
        AuthLogin = 0,
        AuthCRAM5 = 1
    }

    /// <summary>Where and as whom MailClient.Connect logs in.</summary>
    public class MailServer
    {
        public MailServer(string server, string user, string password, bool ssl, ServerAuthType authType, ServerProtocol protocol)
        {
            Server = server;
            User = user;
            Password = password;
            SSLConnection = ssl;
            AuthType = authType;
            Protocol = protocol;
            Port = protocol == ServerProtocol.Imap4 ? (ssl ? 993 : 143) : (ssl ? 995 : 110);
        }

        public string Server { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public bool SSLConnection { get; set; }
        public ServerAuthType AuthType { get; set; }
        public ServerProtocol Protocol { get; set; }
        public int Port { get; set; }
    }
}
