/*
 * One reboque list item; its fields come from NFeTVeiculo310VO.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
    public class NFeReboque310VO : NFeTVeiculo310VO
	{
	}
}
