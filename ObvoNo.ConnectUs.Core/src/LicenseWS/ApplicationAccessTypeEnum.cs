using System;

namespace ObvoNo.ConnectUs.Core.LicenseWS
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    public enum ApplicationAccessTypeEnum
    {
        All,
        
        OnlyRead,
        
        OnlyChange,
    }
}
