namespace torrelio.MicroFlow.Model.Exception
{
    /// <summary>
    /// Namespace das excecoes do MicroFlow (importado pelos componentes).
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
