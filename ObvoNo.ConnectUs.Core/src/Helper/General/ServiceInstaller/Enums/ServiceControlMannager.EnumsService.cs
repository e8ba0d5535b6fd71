namespace ObvoNo.ConnectUs.Core.Helper.General.ServiceInstaller.Enums
{
    /// <summary>
    /// Tipo de controle do serviço.
    /// </summary>
    public enum ServiceControl
    {
        /// <summary>
        /// Serviço para controle do status
        /// </summary>
        Stop = 1,

        /// <summary>
        /// Pausar o serviço.
        /// </summary>
        Pause = 2,

        /// <summary>
        /// Continuar o serviço.
        /// </summary>
        Continue = 3,

        /// <summary>
        /// Controle.
        /// </summary>
        Interrogate = 4,

        /// <summary>
        /// Controle do desligamento.
        /// </summary>
        Shutdown = 5,

        /// <summary>
        /// Controle de alterações.
        /// </summary>
        ParamChange = 6,

        /// <summary>
        /// Controle para adição da vinculação da placa de rede com o sistema.
        /// </summary>
        NetBindAdd = 7,

        /// <summary>
        /// Controle para remoção da vinculação da placa de rede com o sistema.
        /// </summary>
        NetBindRemove = 8,

        /// <summary>
        /// Controle para ativação da placa de rede. 
        /// </summary>
        NetBindEnable = 9,

        /// <summary>
        /// Controle de para desativação da placa de rede.
        /// </summary>
        NetBindDisable = 10
    }

    /// <summary>
    /// Obtém o erro de serviço.
    /// </summary>
    public enum ServiceError
    {
        /// <summary>
        /// Serviço de controle de erro.
        /// </summary>
        Ignore = 0x00000000,

        /// <summary>
        /// Serviço para mostrar o status do erro se necessário.
        /// </summary>
        Normal = 0x00000001,

        /// <summary>
        /// Serviço para reinicializar o último status conhecido.
        /// </summary>
        Severe = 0x00000002,

        /// <summary>
        /// Serviço de inicialização com "último conhecido" do status
        /// </summary>
        Critical = 0x00000003,
    }
}
