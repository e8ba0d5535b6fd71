/*
 * Declares an empty class with no members or behavior.
 */
namespace torrelio.ReInf.Settings.Model
{
	public class MicroFlowTemplates
	{
	}
}
