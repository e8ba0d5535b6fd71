/*
 * Central list of logging appender name strings: a general default and error pair, then a normal
 * name and an exception name for each connector. Each constant's value is exactly its identifier's
 * text, so the value and the identifier must change together. Because they are const, the values
 * are compiled into calling assemblies, and code built against an older value keeps it until
 * rebuilt.
 */
namespace ObvoNo.MapControl.Interface.Model.Const.Core
{
    public class LoggingAppenderNamesConst
    {
        public const string LogDefault = "LogDefault";
        public const string LogError = "LogError";

        /// <summary>
        /// From here on, connector entries come in pairs: the plain name and the same name with an
        /// Exception suffix.
        /// </summary>
        public const string DirectoryConnector = "DirectoryConnector";
        public const string DirectoryConnectorException = "DirectoryConnectorException";

        public const string DistributorConnector = "DistributorConnector";
        public const string DistributorConnectorException = "DistributorConnectorException";

        public const string EMailConnector = "EMailConnector";
        public const string EMailConnectorException = "EMailConnectorException";

        public const string DataBaseConnector = "DataBaseConnector";
        public const string DataBaseConnectorException = "DataBaseConnectorException";

        public const string WebServiceConnector = "WebServiceConnector";
        public const string WebServiceConnectorException = "WebServiceConnectorException";

        public const string FtpConnector = "FtpConnector";
        public const string FtpConnectorException = "FtpConnectorException";

        public const string MqSeriesConnector = "MqSeriesConnector";
        public const string MqSeriesConnectorException = "MqSeriesConnectorException";

        public const string SapConnector = "SapConnector";
        public const string SapConnectorException = "SapConnectorException";

        public const string FileRemoverConnector = "FileRemoverConnector";
        public const string FileRemoverConnectorException = "FileRemoverConnectorException";

        public const string OAuth2Connector = "OAuth2Connector";
        public const string OAuth2ConnectorException = "OAuth2ConnectorException";

        /// <summary>
        /// Smart database input and output each have their own pair instead of sharing one.
        /// </summary>
        public const string SmartDbInputConnector = "SmartDbInputConnector";
        public const string SmartDbInputConnectorException = "SmartDbInputConnectorException";

        public const string SmartDbOutputConnector = "SmartDbOutputConnector";
        public const string SmartDbOutputConnectorException = "SmartDbOutputConnectorException";
    }
}
