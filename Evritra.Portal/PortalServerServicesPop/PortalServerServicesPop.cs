using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace Evritra.Portal.PortalServerServicesPop
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void GetMessageCompletedEventHandler(object sender, GetMessageCompletedEventArgs e);

    /// <summary>
    /// Client of the portal server's MessagePopAPI.asmx; the address comes from the application settings.
    /// </summary>
    [WebServiceBinding(Name = "MessagePopAPISoap", Namespace = MessagePopAPI.ServiceNamespace)]
    public class MessagePopAPI : SoapHttpClientProtocol
    {
        public const string ServiceNamespace = "http://tempuri.org/";

        public MessagePopAPI()
        {
            this.Url = Evritra.Portal.Properties.Settings.Default.Evritra_Portal_Logical_PortalServerServicesPop_MessagePopAPI;
        }

        [SoapDocumentMethod(ServiceNamespace + "GetMessage", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public System.Xml.XmlNode GetMessage(string machineId)
        {
            return (System.Xml.XmlNode)this.Invoke("GetMessage", new object[] { machineId })[0];
        }
    }

    public class GetMessageCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public GetMessageCompletedEventArgs(System.Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
