namespace torrelio.MicroFlow.Model.Config
{
    /// <summary>
    /// Tipos de workflow (eventos REINF) citados pelo nome; os demais sao usados pelo numero
    /// (WorkFlow.WorkFlowKind).
    /// </summary>
    public enum WorkFlowKind
    {
        LoteEvento2055NovosTomadores = 14
    }
}
