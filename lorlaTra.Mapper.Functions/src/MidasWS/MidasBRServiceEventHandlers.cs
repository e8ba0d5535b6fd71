namespace lorlaTra.Mapper.Functions.MidasWS {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ArquivoDivergenciasCompletedEventHandler(object sender, ArquivoDivergenciasCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ArquivoErrosCompletedEventHandler(object sender, ArquivoErrosCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ArquivoRetornoCompletedEventHandler(object sender, ArquivoRetornoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void AtualizaParsersCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ConfigSPasswordCompletedEventHandler(object sender, ConfigSPasswordCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ConsultaProcessandoCompletedEventHandler(object sender, ConsultaProcessandoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ConsultaRetornoCompletedEventHandler(object sender, ConsultaRetornoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ConsultaRetornoHTMLCompletedEventHandler(object sender, ConsultaRetornoHTMLCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ConsultaRetornoSaneadoCompletedEventHandler(object sender, ConsultaRetornoSaneadoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ConsultaRetornoXMLCompletedEventHandler(object sender, ConsultaRetornoXMLCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ConsultaSincronaCompletedEventHandler(object sender, ConsultaSincronaCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ConsultaSincronaHTMLCompletedEventHandler(object sender, ConsultaSincronaHTMLCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ConsultaSincronaSCompletedEventHandler(object sender, ConsultaSincronaSCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ConsultasAtivasCompletedEventHandler(object sender, ConsultasAtivasCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void DivergenciasLiberadoCompletedEventHandler(object sender, DivergenciasLiberadoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetCTeCompletedEventHandler(object sender, GetCTeCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetNfeCompletedEventHandler(object sender, GetNfeCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetNfeResumidoCompletedEventHandler(object sender, GetNfeResumidoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetNfeStringCompletedEventHandler(object sender, GetNfeStringCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetNfeTipoCompletedEventHandler(object sender, GetNfeTipoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetNfseCompletedEventHandler(object sender, GetNfseCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetNfseEmailCompletedEventHandler(object sender, GetNfseEmailCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetNfseEmailTratadoCompletedEventHandler(object sender, GetNfseEmailTratadoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetNfseTratadoCompletedEventHandler(object sender, GetNfseTratadoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetPublicRSAKeyCompletedEventHandler(object sender, GetPublicRSAKeyCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetPublicRSAKeyPEMCompletedEventHandler(object sender, GetPublicRSAKeyPEMCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetPublicRSAKeyXMLCompletedEventHandler(object sender, GetPublicRSAKeyXMLCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GetTIFFCompletedEventHandler(object sender, GetTIFFCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void GravaXMLCompletedEventHandler(object sender, GravaXMLCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void HelloWorldCompletedEventHandler(object sender, HelloWorldCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void LoteConsultaArquivoCompletedEventHandler(object sender, LoteConsultaArquivoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void LoteConsultaCompletedEventHandler(object sender, LoteConsultaCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void LoteConsultaPersonalizadaCompletedEventHandler(object sender, LoteConsultaPersonalizadaCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void LoteProcessandoCompletedEventHandler(object sender, LoteProcessandoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void LoteReprocessaCompletedEventHandler(object sender, LoteReprocessaCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void LoteRetornoCompletedEventHandler(object sender, LoteRetornoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void LoteStatusCompletedEventHandler(object sender, LoteStatusCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void LoteStatusRetornoCompletedEventHandler(object sender, LoteStatusRetornoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ProcessamentoConcluidoCompletedEventHandler(object sender, ProcessamentoConcluidoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void SaneamentoCaracteresCompletedEventHandler(object sender, SaneamentoCaracteresCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void SaneamentoCompactaEspecialCompletedEventHandler(object sender, SaneamentoCompactaEspecialCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void SaneamentoCompactacaoCompletedEventHandler(object sender, SaneamentoCompactacaoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void SaneamentoPalavrasAbreviaCompletedEventHandler(object sender, SaneamentoPalavrasAbreviaCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void SaneamentoPalavrasLogradouroCompletedEventHandler(object sender, SaneamentoPalavrasLogradouroCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void SaneamentoReLoadBibliotecasCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void SendFileCompletedEventHandler(object sender, SendFileCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void SendLoteCompletedEventHandler(object sender, SendLoteCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void SendLoteDiagnosticoCompletedEventHandler(object sender, SendLoteDiagnosticoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ServicosDisponiveisCompletedEventHandler(object sender, ServicosDisponiveisCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ServicosDisponiveisCompletoCompletedEventHandler(object sender, ServicosDisponiveisCompletoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void SolicitaProcessamentoCompletedEventHandler(object sender, SolicitaProcessamentoCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ValidaCteCompletedEventHandler(object sender, ValidaCteCompletedEventArgs e);

    [GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    public delegate void ValidaRetornoCompletedEventHandler(object sender, ValidaRetornoCompletedEventArgs e);
}
