namespace torrelio.MicroFlow.Logging.Interface
{
    /// <summary>
    /// Namespace das interfaces de log (importado pelos componentes).
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
