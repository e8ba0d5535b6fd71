using JalvaTec.Core.Module;

namespace lorlaTra.Client.Core
{
	/// <summary>Object definitions of the client core, loaded into the AGENTCONTEXT and CONNECTORCONTEXT.</summary>
	public class ResourceModuleCore : IModule
	{
		public string[] GetAllSpringXml()
		{
			return new string[] { "assembly://lorlaTra.Client.Core/lorlaTra.Client.Core/SpringCore.xml" };
		}
	}
}
