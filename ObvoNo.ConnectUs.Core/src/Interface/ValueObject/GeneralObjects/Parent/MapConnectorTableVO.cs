/*
 * A stored map connector record over MapConnectorVO. Under an ENTERPRISE license, the content is
 * rewritten before it is turned back into a MapConnectorVO. Every configuration key found in leaf
 * element text or in any attribute value is replaced with the app setting read for it, or left as
 * is when that setting is null. Under any other license the XML goes to the base deserializer
 * unchanged.
 */
using System;
using System.Xml.Linq;
using ObvoNo.ConnectUs.Core.Helper.General;
using ObvoNo.MapControl.Interface.Model.ParentConfiguration.Child;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class MapConnectorTableVO : CheckoutItemVO<MapConnectorVO>
    {
        [System.Xml.Serialization.XmlElement("MapConnectorGuid")]
        public string MapConnectorGuid;

        [System.Xml.Serialization.XmlElement("ConnectorType")]
        public ConnectorTypeEnum ConnectorType;

        [System.Xml.Serialization.XmlElement("MapControlGuid")]
        public string MapControlGuid;

        public MapConnectorTableVO()
        {
            Id = -1;
        }

        /// <summary>
        /// Shallow copy: reference fields are shared with the original.
        /// </summary>
        public MapConnectorTableVO Clone() => MemberwiseClone() as MapConnectorTableVO;
        
        private string ChangeConfigKey(string xml)
        {
            // XDocument.Parse throws on malformed XML, so bad content fails here before base
            // deserialization is reached.
            var xDocument = XDocument.Parse(xml);

            foreach (var xElement in xDocument.Descendants())
            {
                // Only leaf elements get a new Value, because setting Value on an element with
                // children would replace those children with plain text.
                if (xElement.HasElements is false)
                {
                    var configurationKeys = xElement.Value.GetAppConfigurationKeys();

                    foreach (var configurationKey in configurationKeys)
                    {
                        // The search text is what GetAppConfigurationKey returns for the found
                        // key, and Replace swaps every occurrence of it in the value.
                        var oldValue = $@"{configurationKey.GetAppConfigurationKey()}";
                        // A null setting makes the new value equal the old one, so the text stays
                        // unchanged.
                        var newValue = configurationKey.ReadAppSetting() ?? oldValue;

                        xElement.Value =  xElement.Value.Replace(oldValue, newValue);
                    }
                }

                // Attributes are rewritten on every element, whether it has children or not.
                foreach (var xAttribute in xElement.Attributes())
                {
                    var configurationKeys = xAttribute.Value.GetAppConfigurationKeys();

                    foreach (var configurationKey in configurationKeys)
                    {
                        var oldValue = $@"{configurationKey.GetAppConfigurationKey()}";
                        var newValue = configurationKey.ReadAppSetting() ?? oldValue;
                        
                        xAttribute.Value = xAttribute.Value.Replace(oldValue, newValue);
                    }
                }
            }

            // XDocument.ToString leaves out any XML declaration and reformats white space, so the
            // text passed on can differ in layout from the input.
            return xDocument.ToString();
        }

        protected override MapConnectorVO XmlDeserialize(string xml)
        {
            // Key substitution happens only under the ENTERPRISE license.
            if (UtilHelper.GetLicenseType() == LicenseConfiguration.ENTERPRISE)
                xml = ChangeConfigKey(xml);

            return base.XmlDeserialize(xml);
        }

        /// <summary>
        /// Copies the listed fields onto an existing record; IsGlobal is not among them.
        /// </summary>
        public static void CopyValues(MapConnectorTableVO source, MapConnectorTableVO target)
        {
            target.ConnectorType = source.ConnectorType;
            target.Content = source.Content;
            target.Description = source.Description;
            target.Element = source.Element;
            target.Id = source.Id;
            target.IsCheckoutItem = source.IsCheckoutItem;
            target.LastUpdateDate = source.LastUpdateDate;
            target.MapConnectorGuid = source.MapConnectorGuid;
            target.MapControlGuid = source.MapControlGuid;
            target.Name = source.Name;
            target.ProjectId = source.ProjectId;
            target.UserIdCheckout = source.UserIdCheckout;
        }
    }
}
