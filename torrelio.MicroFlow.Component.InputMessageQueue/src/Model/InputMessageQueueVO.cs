/*
 * Holds the owner and workflow kind parsed from component XML.
 */
using System.Xml.Serialization;

namespace torrelio.MicroFlow.Component.InputMessageQueue.Model
{
	public class InputMessageQueueVO
	{
		[XmlElement]
		public int OwnerId;
		[XmlElement]
		public int WorkFlowKind;
	}
}
