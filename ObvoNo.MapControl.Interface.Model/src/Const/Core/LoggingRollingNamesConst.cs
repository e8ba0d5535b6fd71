/*
 * Names of rolling file targets: one per connector, plus a default and an exception target. Each
 * value is an appender name from LoggingAppenderNamesConst with RollingFile appended; Default and
 * Exception use LogDefault and LogError as that base. The connector exception appenders have no
 * rolling name here.
 */
namespace ObvoNo.MapControl.Interface.Model.Const.Core
{
    public class LoggingRollingNamesConst
    {
        public const string Default = "LogDefaultRollingFile";
        public const string Exception = "LogErrorRollingFile";
        public const string DirectoryConnector = "DirectoryConnectorRollingFile";
        public const string EMailConnector = "EMailConnectorRollingFile";
        public const string DataBaseConnector = "DataBaseConnectorRollingFile";
        public const string WebServiceConnector = "WebServiceConnectorRollingFile";
        public const string FtpConnector = "FtpConnectorRollingFile";
        public const string MqSeriesConnector = "MqSeriesConnectorRollingFile";
        public const string SapConnector = "SapConnectorRollingFile";
        public const string FileRemoverConnector = "FileRemoverConnectorRollingFile";
        public const string OAuth2Connector = "OAuth2ConnectorRollingFile";
        public const string SmartDbInputConnector = "SmartDbInputConnectorRollingFile";
        public const string SmartDbOutputConnector = "SmartDbOutputConnectorRollingFile";
        public const string DistributorConnector = "DistributorConnectorRollingFile";
    }
}
