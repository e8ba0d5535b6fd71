namespace torrelio.MicroFlow.Transformation.OracleRetail.Enum
{
    /// <summary>
    /// Namespace imported by the record classes (their enum, UFEnum, is in the Model namespace).
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
