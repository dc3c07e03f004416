using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace Evritra.Portal.PortalServerServices
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void GetRegistryBreakCompletedEventHandler(object sender, GetRegistryBreakCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void LogInfoUploadCompletedEventHandler(object sender, LogInfoUploadCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void NewKeyUploadCompletedEventHandler(object sender, NewKeyUploadCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void SoftLogUploadCompletedEventHandler(object sender, SoftLogUploadCompletedEventArgs e);
}
