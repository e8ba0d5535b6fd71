using System;

namespace ObvoNo.ConnectUs.Core.LicenseWS
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    public enum ApplicationPermissionTypeEnum
    {
        Error1,
        
        Error2,
        
        Error3,
        
        Error4,
        
        Error5,
        
        Error6,
        
        Error7,
        
        Error8,
        
        Error9,
        
        Error10,
        
        Error11,
        
        None,
        
        All,
        
        OnlyRead,
        
        OnlyChange,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3062.0")]
    [System.SerializableAttribute()]
    public enum ConnectorTypeEnum
    {
        Directory,
        
        Email,
        
        DataBase,
        
        WebService,
        
        SAP,
        
        MQSeries,
        
        Distributor,
        
        API,
        
        FileRemover,
        
        SmartDbInput,
        
        SmartDbOutput,
        
        FTP,
        
        SmartDbSync,
        
        None,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
    public delegate void GenerateLicenseCompletedEventHandler(object sender, GenerateLicenseCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
    public delegate void GenerateNewLicenseCompletedEventHandler(object sender, GenerateNewLicenseCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
    public delegate void GetApplicationPermissionTokenCompletedEventHandler(object sender, GetApplicationPermissionTokenCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
    public delegate void GetBlockMappersCompletedEventHandler(object sender, GetBlockMappersCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
    public delegate void GetModulesTypeByIdentifierTokenCompletedEventHandler(object sender, GetModulesTypeByIdentifierTokenCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
    public delegate void GetPermissionInfoCompletedEventHandler(object sender, GetPermissionInfoCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3062.0")]
    public delegate void GetTokenByLicenseCompletedEventHandler(object sender, GetTokenByLicenseCompletedEventArgs e);
}
