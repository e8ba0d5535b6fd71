using torrelio.MicroFlow.Model.Process;

namespace torrelio.MicroFlow.Model.Interface
{
    /// <summary>
    /// Contrato de um componente do MicroFlow: o passo do workflow o localiza pelo nome
    /// (GetComponentName) e o executa com o bag do processo.
    /// </summary>
    public interface IComponent
    {
        string GetComponentName();

        string GetComponentSample();

        void Execute(ComponentBag bag);
    }
}
