/*
 * A stored mapper record over MapperVO. Next to the inherited checkout fields it keeps the mapper
 * and package guids, the input and target layout guids and an XPath flag. CopyValues copies one
 * record onto another. Unlike the layout and connector records, it sets no Id in a constructor of
 * its own.
 */
using System;

namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.GeneralObjects.Parent
{
    public class MapperTableVO : CheckoutItemVO<MapperVO>
    {
        [System.Xml.Serialization.XmlElement("MapperGuid")]
        public String MapperGuid;

        [System.Xml.Serialization.XmlElement("PackageGuid")]
        public String PackageGuid;

        [System.Xml.Serialization.XmlElement("InputLayoutGuid")]
        public string InputLayoutGuid;

        [System.Xml.Serialization.XmlElement("TargetLayoutGuid")]
        public string TargetLayoutGuid;

        [System.Xml.Serialization.XmlElement("IsXPathMapper")]
        public bool IsXPathMapper;

        /// <summary>
        /// Copies every field this class declares plus the listed inherited ones; Element is
        /// assigned directly rather than copied with DataCopy.
        /// </summary>
        public static void CopyValues(MapperTableVO source, MapperTableVO target)
        {
            target.Content = source.Content;
            target.Description = source.Description;
            target.Element = source.Element;
            target.Id = source.Id;
            target.InputLayoutGuid = source.InputLayoutGuid;
            target.IsCheckoutItem = source.IsCheckoutItem;
            target.IsGlobal = source.IsGlobal;
            target.IsXPathMapper = source.IsXPathMapper;
            target.LastUpdateDate = source.LastUpdateDate;
            target.MapperGuid = source.MapperGuid;
            target.Name = source.Name;
            target.PackageGuid = source.PackageGuid;
            target.ProjectId = source.ProjectId;
            target.TargetLayoutGuid = source.TargetLayoutGuid;
            target.UserIdCheckout = source.UserIdCheckout;
        }
    }
}
