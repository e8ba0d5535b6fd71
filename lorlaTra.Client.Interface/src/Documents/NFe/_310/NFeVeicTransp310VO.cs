/*
 * The veicTransp element; its fields come from NFeTVeiculo310VO.
 */
namespace lorlaTra.Client.Interface.Model.Documents.NFe._310
{
	public class NFeVeicTransp310VO : NFeTVeiculo310VO
	{
	}
}
