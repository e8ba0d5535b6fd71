namespace torrelio.MicroFlow.Model.Config
{
    /// <summary>
    /// Tipos de workflow (eventos REINF).
    /// </summary>
    public enum WorkFlowKind
    {
        Evento1000 = 1,
        Evento1070 = 2,
        Evento2010 = 3,
        Evento2020 = 4,
        Evento2030 = 5,
        Evento2040 = 6,
        Evento2050 = 7,
        Evento2060 = 8,
        Evento2098 = 10,
        Evento2099 = 11,
        Evento3010 = 12,
        Evento9000 = 13,
        LoteEvento2055NovosTomadores = 14,
        Evento1050 = 15,
        Evento4010 = 16,
        Evento4020 = 17,
        Evento4040 = 18,
        Evento4080 = 19,
        Evento4099 = 20
    }
}
