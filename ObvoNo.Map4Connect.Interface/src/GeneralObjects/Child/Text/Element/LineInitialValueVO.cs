/*
 * Pairs a line name with an initial value string.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Element
{
	public sealed class LineInitialValueVO
	{
		public string LineName;
		public string InitialValue;
	}
}
