/*
 * A stored layout record: a CheckoutItemVO over LayoutVO that adds the layout guid, layout type,
 * package guid and schema validator path. CopyValues copies one record onto another.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class LayoutTableVO : CheckoutItemVO<LayoutVO>
    {
        [System.Xml.Serialization.XmlElement("LayoutGuid")]
        public string LayoutGuid;

        [System.Xml.Serialization.XmlElement("LayoutType")]
        public LayoutTypeEnum LayoutType;

        [System.Xml.Serialization.XmlElement("PackageGuid")]
        public string PackageGuid;

        [System.Xml.Serialization.XmlElement("XmlShemaValidatorPath")]
        public string XmlShemaValidatorPath;

        public LayoutTableVO()
        {
            // A new record starts with Id -1 instead of the default 0.
            Id = -1;
        }

        /// <summary>
        /// Copies the listed inherited and own fields onto an existing record; Element is assigned
        /// directly, not copied with DataCopy.
        /// </summary>
        public static void CopyValues(LayoutTableVO source, LayoutTableVO target)
        {
            target.Content = source.Content;
            target.Description = source.Description;
            target.Element = source.Element;
            target.Id = source.Id;
            target.IsCheckoutItem = source.IsCheckoutItem;
            target.IsGlobal = source.IsGlobal;
            target.LastUpdateDate = source.LastUpdateDate;
            target.LayoutGuid = source.LayoutGuid;
            target.LayoutType = source.LayoutType;
            target.Name = source.Name;
            target.PackageGuid = source.PackageGuid;
            target.ProjectId = source.ProjectId;
            target.UserIdCheckout = source.UserIdCheckout;
            target.XmlShemaValidatorPath = source.XmlShemaValidatorPath;
        }
    }
}
