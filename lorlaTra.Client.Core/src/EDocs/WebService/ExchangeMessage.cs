using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace lorlaTra.Client.Core.EDocs.WebService
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.57.0")]
    public delegate void SendCompletedEventHandler(object sender, SendCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.57.0")]
    public delegate void SendWithCompressedResponseCompletedEventHandler(object sender, SendWithCompressedResponseCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.57.0")]
    public delegate void CompressedSendCompletedEventHandler(object sender, CompressedSendCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.57.0")]
    public delegate void CompressedSendWithCompressedResponseCompletedEventHandler(object sender, CompressedSendWithCompressedResponseCompletedEventArgs e);
}
