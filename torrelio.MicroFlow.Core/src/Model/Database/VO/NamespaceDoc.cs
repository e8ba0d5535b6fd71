namespace torrelio.MicroFlow.Model.Database.VO
{
    /// <summary>
    /// Namespace dos VOs de banco do MicroFlow (importado pelos componentes).
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
