// The MIDAS proxy and its reply are 031's (lorlaTra.Mapper.Functions.MidasWS); 052's code names the reply DataReturn.
global using DataReturn = lorlaTra.Mapper.Functions.MidasWS.DataReturn;

namespace torrelio.Map4Connect.Functions.MidasWS
{
    using torrelio.Map4Connect.Functions.Midas;

    /// <summary>
    /// 031's SOAP proxy of the MIDAS web service, behind IMidasWS.
    /// </summary>
    public class MidasBRService : lorlaTra.Mapper.Functions.MidasWS.MidasBRService, IMidasWS
    {
        /// <summary>ConsultaSincrona at url: operation is the key, query the query type, data its parameters.</summary>
        public DataReturn SynchronousConsult(string url, string operation, string query, string data)
        {
            Url = url;
            return ConsultaSincrona(operation, query, data);
        }
    }
}
