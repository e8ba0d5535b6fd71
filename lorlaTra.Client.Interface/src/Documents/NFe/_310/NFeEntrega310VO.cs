/*
 * The entrega element; all of its fields come from NFeTLocal310VO.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeEntrega310VO : NFeTLocal310VO
    {
    }
}
