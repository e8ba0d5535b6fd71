using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace lorlaTra.Client.Core.Util
{
	/// <summary>
	/// Static XML serialization for the client, over Map4Connect's SerializerHelper (cached serializers;
	/// a bad document throws XmlException).
	/// </summary>
	public static class SerializerHelper
	{
		public static T XmlDeserialize<T>(string xml)
		{
			return ObvoNo.Map4Connect.Helper.General.SerializerHelper.Instance.XmlDeserialize<T>(xml);
		}

		public static string XmlSerialize<T>(T obj, bool omitXmlDeclaration, bool indent)
		{
			if (!omitXmlDeclaration && !indent)
				return ObvoNo.Map4Connect.Helper.General.SerializerHelper.Instance.XmlSerialize<T>(obj);

			var xml = new StringBuilder();
			using (var writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = omitXmlDeclaration, Indent = indent }))
				new XmlSerializer(typeof(T)).Serialize(writer, obj);
			return xml.ToString();
		}
	}
}
