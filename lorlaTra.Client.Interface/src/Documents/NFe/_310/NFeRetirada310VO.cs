/*
 * The retirada element; all of its fields come from NFeTLocal310VO, which it shares with entrega.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeRetirada310VO : NFeTLocal310VO
    {
    }
}
