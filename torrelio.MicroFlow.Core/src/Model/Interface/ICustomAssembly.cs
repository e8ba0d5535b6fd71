namespace torrelio.MicroFlow.Model.Interface
{
    /// <summary>
    /// Classe de um assembly customizado executado pelo componente ASSEMBLYEXECUTOR.
    /// </summary>
    public interface ICustomAssembly
    {
        string Execute(params string[] data);
    }
}
