/*
 * Lifecycle contract with only two operations, Start and Stop.
 */
namespace lorlaTra.Client.Interface.Interfaces
{
    public interface IManager
    {
        void Start();
        void Stop();
    }
}
