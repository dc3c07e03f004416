/*
 * Holds one service entry: server-supplied fields, the user's order and visibility, and an icon
 * path. The mapping attributes bind it to SP nodes, reading ServiceId from Id and LeftPromptTimes
 * from IsPrompt.
 */
namespace Evritra.Portal.Models
{
	[XmlParseMappingSetting(MappingPath = "//SP")]
	public class SpInfo
	{
		[XmlParseMappingSetting(MappingName = "Id")]
		public string ServiceId{ get; set; }
		public string ServiceName { get; set; }
		public int Status { get; set; }
		/// <summary>
		/// 提示次数
		/// </summary>
		[XmlParseMappingSetting(MappingName = "IsPrompt")]
		public int LeftPromptTimes { get; set; }
		public string PanelSize { get; set; }
		public int OrderIndex { get; set; }
		public bool IsFixedOrder { get; set; }
		public bool IsFixedShow { get; set; }
		public string ServiceHelpText { get; set; }
		public string ServiceHelpURL { get; set; }
		public string ServiceHelpToolTip { get; set; }
		public string ServiceDisplayName { get; set; }
		public string ResourceUrl { get; set; }
		public string UnRegPromptText { get; set; }
		public string IconPath { get; set; }
		/// <summary>
		/// 用户对SP列表的排序序号，此值越小表示服务在用户SP列表中越靠前
		/// </summary>
		public int UserOrderIndex { get; set; }
		/// <summary>
		/// 用户在客户端界面是否看到此服务
		/// </summary>
		public bool UserVisible { get; set; }
		
		public SpInfo()
		{
		}
		/// <summary>
		/// Fills only id, name and status; SpController copies the other server fields in later.
		/// </summary>
		public SpInfo(Evritra.Portal.NSP.SERVICE_INFO serviceInfo)
		:this()
		{
			this.ServiceId = serviceInfo.ServiceID;
			this.ServiceName = serviceInfo.ServiceName;
			this.Status = serviceInfo.Status;
		}
	}
}
