namespace ObvoNo.ConnectUs.Core.Helper.General.ServiceInstaller.Enums
{
    /// <summary>
    /// Controle para inicialização do serviço.
    /// </summary>
    public enum ServiceBootFlag
    {
        /// <summary>
        /// Inicia o serviço junto ao carregador de inicialização do sistema.
        /// </summary>
        Start = 0,

        /// <summary>
        /// Inicializa o serviço na inicialização do Windows.
        /// </summary>
        SystemStart = 1,

        /// <summary>
        /// Ativa e inicia o serviço automaticamente com a inicialização do Windows.
        /// </summary>
        AutoStart = 2,

        /// <summary>
        /// Apenas ativa o serviço , e um processo externo iniciam o serviço.
        /// </summary>
        DemandStart = 3,

        /// <summary>
        /// Service cannot be started while it holds this value.
        /// </summary>
        Disabled = 4,
    }
}
