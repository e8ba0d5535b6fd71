/*
 * Kind of class described in XML configuration: Agent, Connector or Configuration.
 */
namespace lorlaTra.Client.Interface.Model.XmlConfiguration
{
    public enum ClassTypeEnum
    {
        Agent,
        Connector,
        Configuration
    }
}
