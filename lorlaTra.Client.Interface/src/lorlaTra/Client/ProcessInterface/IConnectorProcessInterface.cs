using lorlaTra.Client.Interface.Model.XmlConfiguration;

namespace lorlaTra.Client.ProcessInterface
{
    /// <summary>
    /// A transport action component: the CONNECTORCONTEXT object named by TransportAction.ClassName. An
    /// EDocsApplicationException from Process puts the action into recovery.
    /// </summary>
    public interface IConnectorProcessInterface
    {
        void Process(TransportAction transportAction);
    }
}
