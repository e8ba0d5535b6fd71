/*
 * Connector kinds, each with a Portuguese Description attribute holding its display text; values 0
 * to 12 are consecutive, while None is 99.
 */
using System.ComponentModel;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public enum ConnectorTypeEnum
    {
        [Description("Diretório")]
        Directory = 0,

        [Description("E-Mail")]
        Email = 1,

        [Description("Banco de Dados")]
        DataBase = 2,

        [Description("WebService - SOAP")]
        WebService = 3,

        [Description("SAP")]
        SAP = 4,

        [Description("IBM MQ Series")]
        MQSeries = 5,

        [Description("Distribuição de Arquivos")]
        Distributor = 6,

        [Description("API")]
        API = 7,

        [Description("Remoção de Arquivos")]
        FileRemover = 8,

        /// <summary>
        /// This Description text is quoted in MapperConstants.InvalidSmartDbInputMapper, just as
        /// SmartDbOutput's is in InvalidSmartDbOutputMapper.
        /// </summary>
        [Description("Banco de Dados - Entrada")]
        SmartDbInput = 9,

        [Description("Banco de Dados - Saída")]
        SmartDbOutput = 10,

        [Description("FTP")]
        FTP = 11,

        [Description("Banco de Dados - Sincronização")]
        SmartDbSync = 12,

        /// <summary>
        /// At 99, None lies outside the 0 to 12 run of the other kinds.
        /// </summary>
        [Description("Nenhum")]
        None = 99
    }
}
