/*
 * Layout settings for text documents: field delimiter, initializer and finisher lines, and
 * batch-breaking options, layered on LayoutVO for XML serialization.
 */
using System.Xml.Serialization;
using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;

namespace ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Text.Layout

{
	public class TextLayoutVO : LayoutVO
	{
		[XmlElement("Delimiter")]
		public char Delimiter;

		[XmlElement("InitializerLine")]
		public string InitializerLine;

		[XmlElement("FinisherLine")]
		public string FinisherLine;

		[XmlElement("HasBreakingBatch")]
		public bool HasBreakingBatch;

		[XmlElement("BreakingBatchValue")]
		public string BreakingBatchValue;

		[XmlElement("WithBreakLines")]
		public bool WithBreakLines;

		/// <summary>
		/// Line breaks default to on and batch breaking to off; Delimiter stays '\0' until it is
		/// set.
		/// </summary>
		public TextLayoutVO()
		{
			HasBreakingBatch = false;
			WithBreakLines = true;
		}
	}
}
