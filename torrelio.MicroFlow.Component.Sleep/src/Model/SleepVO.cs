/*
 * Configuration read from XML: a root element holding one integer Seconds element.
 */
namespace torrelio.MicroFlow.Component.Sleep.Model
{
	using System.Xml.Serialization;

	[XmlRoot]
	public class SleepVO
	{
		[XmlElement]
		public int Seconds { get; set; }
	}
}
