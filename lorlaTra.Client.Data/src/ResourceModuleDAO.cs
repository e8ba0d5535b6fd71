/*
 * Implements IModule by returning one assembly resource path to the SpringDAO.xml configuration
 * embedded in this library.
 */
using JalvaTec.Core.Module;

namespace lorlaTra.Client.Data
{
	public class ResourceModuleDAO : IModule
	{
		#region IModule Members

		public string[] GetAllSpringXml()
		{
			return new string[] {"assembly://lorlaTra.Client.Data/lorlaTra.Client.Data.DAO/SpringDAO.xml"};
		}
		#endregion
	}
}
