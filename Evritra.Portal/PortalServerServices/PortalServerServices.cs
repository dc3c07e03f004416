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

    /// <summary>
    /// Client of the portal server's MachineAPI.asmx; the address comes from the application settings.
    /// </summary>
    [WebServiceBinding(Name = "MachineAPISoap", Namespace = MachineAPI.ServiceNamespace)]
    public class MachineAPI : SoapHttpClientProtocol
    {
        public const string ServiceNamespace = "http://tempuri.org/";

        public MachineAPI()
        {
            this.Url = Evritra.Portal.Properties.Settings.Default.Evritra_Portal_Logical_PortalServerServices_MachineAPI;
        }

        [SoapDocumentMethod(ServiceNamespace + "NewKeyUpload", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public System.Xml.XmlNode NewKeyUpload(string newKey)
        {
            return (System.Xml.XmlNode)this.Invoke("NewKeyUpload", new object[] { newKey })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "GetUserInfo", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public System.Xml.XmlNode GetUserInfo(string machineInfo)
        {
            return (System.Xml.XmlNode)this.Invoke("GetUserInfo", new object[] { machineInfo })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "SoftLogUpload", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public System.Xml.XmlNode SoftLogUpload(string machineId, string logText)
        {
            return (System.Xml.XmlNode)this.Invoke("SoftLogUpload", new object[] { machineId, logText })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "LogInfoUpload", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public System.Xml.XmlNode LogInfoUpload(string machineId, string logText)
        {
            return (System.Xml.XmlNode)this.Invoke("LogInfoUpload", new object[] { machineId, logText })[0];
        }
    }

    public class GetRegistryBreakCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public GetRegistryBreakCompletedEventArgs(System.Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }

    public class LogInfoUploadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public LogInfoUploadCompletedEventArgs(System.Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }

    public class NewKeyUploadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public NewKeyUploadCompletedEventArgs(System.Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }

    public class SoftLogUploadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public SoftLogUploadCompletedEventArgs(System.Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
