/*
 * Gives derived configuration items an id Guid and a name, both written as XML attributes.
 */
#region Using

using System;
using System.Xml.Serialization;

#endregion

namespace ObvoNo.MapControl.Interface.Model.General.Base
{
    public class BaseVO
    {
        [XmlAttribute(AttributeName = "id")]
        public Guid Guid;

        [XmlAttribute(AttributeName = "name")]
        public string Name;
    }
}
