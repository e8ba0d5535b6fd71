using torrelio.Map4Connect.Functions.MidasWS;

namespace torrelio.Map4Connect.Functions.Midas
{
    /// <summary>The MIDAS web service's synchronous query at a given address.</summary>
    public interface IMidasWS
    {
        DataReturn SynchronousConsult(string url, string operation, string query, string data);
    }
}
