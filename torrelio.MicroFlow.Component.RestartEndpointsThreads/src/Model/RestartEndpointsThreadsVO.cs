/*
 * Empty model type matching this component's XML configuration, which carries no settings.
 */
namespace torrelio.MicroFlow.Component.RestartEndpointsThreads.Model
{
    public class RestartEndpointsThreadsVO
    {
    }
}
