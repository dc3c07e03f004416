using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace Evritra.Portal.PortalServerServicesPop
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void GetMessageCompletedEventHandler(object sender, GetMessageCompletedEventArgs e);
}
