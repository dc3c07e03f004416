using System.Web.Services;
using System.Web.Services.Protocols;

namespace Evritra.MelneVo.ServiceProxy
{
    /// <summary>
    /// 应用商店服务: client of the app shop's web service, at the address of the appSettings key AppShopServiceURL.
    /// </summary>
    [WebServiceBinding(Name = "AppShopServiceSoap", Namespace = ServiceProxy.ServiceNamespace)]
    public class ServiceProxy : SoapHttpClientProtocol
    {
        public const string ServiceNamespace = "http://tempuri.org/";

        public ServiceProxy()
        {
            this.Url = Evritra.MelneVo.Common.ConfigAppSettingsHelper.GetValue("AppShopServiceURL");
        }

        /// <summary>
        /// The XML of one downloadable software (SoftwareID, SoftwareURL, Version, ...), or "" when there is none.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "GetUserDownloaded", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public string GetUserDownloaded(string softwareId)
        {
            return (string)this.Invoke("GetUserDownloaded", new object[] { softwareId })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "SendInstallSoftInfo", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public void SendInstallSoftInfo(string paramXml)
        {
            this.Invoke("SendInstallSoftInfo", new object[] { paramXml });
        }

        [SoapDocumentMethod(ServiceNamespace + "UpdateDownloadID", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        public void UpdateDownloadID(string softwareId, string userId)
        {
            this.Invoke("UpdateDownloadID", new object[] { softwareId, userId });
        }
    }
}
