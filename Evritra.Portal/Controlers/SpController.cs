/*
 * Keeps the cached service (SP) list that the portal shows. It loads the list from SpList.xml
 * under the application data folder and refreshes it from servers on a timer. The singleton
 * constructor loads and sorts Items, then starts the timer. The timer handler merges the NSP list,
 * filtered by the portal server, into Items: it downloads and extracts resources for new services,
 * copies server fields into known ones, swaps in a list without the removed ones, saves it, raises
 * SpListChanged, deletes removed resource folders and raises GotPromptTexts. Each service's files
 * live in SpListFiles\<ServiceId>, which GetSpResource searches and IsPathInside guards.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Timers;
using Evritra.Portal.Settings;
using Evritra.Portal.Models;
using Evritra.Portal.Log;
using Evritra.Portal.NSP;
using Evritra.Portal.Download;
using Evritra.Portal.Commu;
using Ionic.Zip;

namespace Evritra.Portal.Controlers
{
	/// <summary>
	/// Carries the prompt texts collected for services during one refresh to GotPromptTexts
	/// handlers.
	/// </summary>
	public class GotPromptTextsEventArgs : EventArgs
	{
		public List<string> PromptTexts { get; set; }
		public GotPromptTextsEventArgs():base()
		{
		}
		public GotPromptTextsEventArgs(List<string> promptTexts)
		{
			this.PromptTexts = promptTexts;
		}
	}
	public class SpController
	{
		private static SpController _controller = null;
		private static object _objLock = new object();
		/// <summary>
		/// Raised on the timer's thread, and only when a refresh added or removed a service;
		/// handlers that touch UI must marshal back themselves.
		/// </summary>
		public event EventHandler SpListChanged;
		public event EventHandler<GotPromptTextsEventArgs> GotPromptTexts;
		private string _filename;
		private Timer _updateTimer;
		
		public List<SpInfo> Items { get; set; }
		
		/// <summary>
		/// Double-checked lock: the outer null test avoids locking once the instance exists, and
		/// the inner one stops two threads that both saw null from building two controllers, and so
		/// two timers.
		/// </summary>
		public static SpController GetInstance()
		{
			if (_controller == null)
			{
				lock (_objLock)
				{
					if (_controller == null)
					{
						_controller = new SpController();
					}
				}
			}
			return _controller;
		}
		/// <summary>
		/// GetCacheSpList throws FileNotFoundException when SpList.xml is missing, so GetInstance
		/// throws and no timer starts.
		/// </summary>
		private SpController()
		{
			_filename = Path.Combine(AppHelper.ApplicationData, "SpList.xml");

			Items = GetCacheSpList();
			// Sorted once here; Items keeps this order until RestoreToDefaultSetting sorts it
			// again.
			Items.Sort(CompareSpInfo);

			InitTimer();
		}
		/// <summary>
		/// 恢复至默认排序
		/// </summary>
		public void RestoreToDefaultSetting()
		{
			// Resets every item's user order to the server's OrderIndex and shows it again, so the
			// user's reordering and hiding are dropped.
			foreach (SpInfo sp in this.Items)
			{
				sp.UserOrderIndex = sp.OrderIndex;
				sp.UserVisible = true;
			}
			this.Items.Sort(CompareSpInfo);
			this.SaveSetting();
		}
		/// <summary>
		/// Matches ServiceId ignoring case and returns the first match, or null for an empty list
		/// or no match.
		/// </summary>
		public SpInfo FindItem(string serviceId)
		{
			if (this.Items == null || this.Items.Count == 0)
				return null;

			foreach (SpInfo sp in this.Items)
			{
				if (string.Compare(sp.ServiceId, serviceId, true) == 0)
					return sp;
			}
			return null;
		}
		/// <summary>
		/// Returns the first file in SpListFiles\&lt;serviceId&gt; whose name starts with the enum
		/// member's name (pattern "Name*" for a member Name), or null if none.
		/// DirectoryInfo.GetFiles throws DirectoryNotFoundException when that folder doesn't exist.
		/// </summary>
		public static string GetSpResource(SpResource spResource, string serviceId)
		{
			string appDataDir = Path.Combine(AppHelper.ApplicationData, "SpListFiles\\" + serviceId);
			DirectoryInfo dir = new DirectoryInfo(appDataDir);
			FileInfo[] files = dir.GetFiles(spResource + "*");

			if (files.Length > 0)
				return files[0].FullName;
			return null;
		}
		public static string GetSpResource(SpResource spResource, SpInfo spInfo)
		{
			return GetSpResource(spResource, spInfo.ServiceId);
		}
		/// <summary>
		/// Sorts null items last, fixed-order items before the others, then by ascending
		/// UserOrderIndex. Example: a fixed item with index 9 comes before an unfixed one with
		/// index 1, and two unfixed items with 3 and 5 give 3 - 5 = -2, so 3 comes first.
		/// </summary>
		private int CompareSpInfo(SpInfo spInfo1, SpInfo spInfo2)
		{
			if (spInfo1 == null && spInfo2 == null)
				return 0;
			else if (spInfo1 == null && spInfo2 != null)
				return 1;
			else if (spInfo1 != null && spInfo2 == null)
				return -1;
			else if (spInfo1.IsFixedOrder && !spInfo2.IsFixedOrder)
				return -1;
			else if (!spInfo1.IsFixedOrder && spInfo2.IsFixedOrder)
				return 1;

			return spInfo1.UserOrderIndex - spInfo2.UserOrderIndex;
		}
		private void InitTimer()
		{
			int intervalStart, intervalEnd;
			// Random.Next excludes the upper bound, so a range of 60000 to 120000 yields an
			// interval of 60000 to 119999 milliseconds.
			AppSetting.SpListUpdateIntervalRange(out intervalStart, out intervalEnd);
			Random random = new Random();
			int interval = random.Next(intervalStart, intervalEnd);
			
			// System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler runs
			// alongside UI code that reads Items.
			_updateTimer = new Timer();
			_updateTimer.Interval = interval;
			_updateTimer.Elapsed += new ElapsedEventHandler(UpdateTimer_Elapsed);
			_updateTimer.Start();
		}
		/// <summary>
		/// 在此线程中仅有在SP列表更新过后才进行Notify操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Stopped before the work starts, so no later tick enters while this one is still
			// running.
			_updateTimer.Stop();
			try
			{
				Logger.GetInstance().WriteLog(LogType.Info, "[SP控制器]开始。");
				List<SpInfo> newList = GetServerSpList();
				// An empty or failed server answer leaves Items untouched; the finally block still
				// logs the end.
				if (newList == null || newList.Count == 0)
					return;

				// Prompt texts are taken from the server list itself, before any merge.
				List<string> spPromptTexts = GetPromptTexts(newList);
				//deletedSpList指的是本地已存在当前需要删除的SP，与App独立的SP没有关系
				List<SpInfo> deletedSpList = GetDeletedSpList(newList);
				//addedSpList指的是本地不存在当前需要添加的SP，与App独立的SP没有关系
				List<SpInfo> addedSpList = GetAddedSpList(newList);

				// Any failed download or extraction aborts the refresh before Items changes;
				// resources already extracted for earlier services stay on disk.
				bool addedListDownloadRet = DownloadAddedSpResource(addedSpList);
				if (!addedListDownloadRet)
					return;

				// Copies the server's display, order and status fields into each local item with a
				// matching id. The local objects are changed in place, so UserOrderIndex survives,
				// but UserVisible is set back to true.
				for (int i = 0; i < this.Items.Count; i++)
				{
					SpInfo spInfoLocal = this.Items[i];
					SpInfo spInfoServer = FindSpInfo(newList, spInfoLocal.ServiceId);
					if (spInfoServer != null)
					{
						CopySpecialProperties(spInfoServer, ref spInfoLocal);
					}
				}
				
				// The changes go into a copy that replaces Items at once, so a reader on another
				// thread never enumerates a list while it is changed.
				List<SpInfo> items = new List<SpInfo>(this.Items);
				// The deleted entries are the same objects taken from Items, so Remove finds them
				// by reference.
				foreach (SpInfo sp in deletedSpList)
				{
					items.Remove(sp);
				}
				foreach (SpInfo sp in addedSpList)
				{
					items.Add(sp);
				}
				this.Items = items;

				// 当有新增的SP时重置用户方式
				if (addedSpList.Count > 0)
				{
					// Added items are appended at the end with server defaults, so all user orders
					// are reset to OrderIndex and the list is re-sorted.
					RestoreToDefaultSetting();
				}

				// Saves even when nothing was added or removed, because the copied server fields
				// may have changed.
				SaveSetting();

				//为了使SP的更新及时打开的客户端UI列表能即时更新
				//如果Sp列表变化通知UI更新，若Sp列表未变化则不能通知
				//后面的删除SP资源数据可花费较长时间，放在通知更新后再执行
				if (deletedSpList.Count > 0 || addedSpList.Count > 0)
				{
					if (SpListChanged != null)
						SpListChanged(this, new EventArgs());
				}

				//删除Sp资源文件
				foreach (SpInfo spInfo in deletedSpList)
				{
					try
					{
						string spListDir = Path.Combine(AppHelper.ApplicationData, "SpListFiles");
						string spResourceDir = Path.Combine(AppHelper.ApplicationData, "SpListFiles\\" + spInfo.ServiceId);
						// A ServiceId that resolves outside SpListFiles is refused, and so is an
						// empty one that resolves to SpListFiles itself, so the recursive delete
						// only reaches a single service's folder.
						if (!IsPathInside(spListDir, spResourceDir))
						{
							Logger.GetInstance().WriteLog(LogType.Error, "删除SP:{0}文件夹时发生错误:路径无效", spInfo.ServiceId);
							continue;
						}
						System.IO.Directory.Delete(spResourceDir, true);
					}
					catch (Exception exx)
					{
						Logger.GetInstance().WriteLog(LogType.Error, "删除SP:{0}文件夹时发生错误:{1}",spInfo.ServiceId, exx.ToString());
					}
				}

				//弹出新增SP相关的通知窗口
				if (spPromptTexts != null && spPromptTexts.Count > 0 && this.GotPromptTexts != null)
				{
					this.GotPromptTexts(this, new GotPromptTextsEventArgs(spPromptTexts));
				}
			}
			catch (Exception ex)
			{
				Logger.GetInstance().WriteLog(LogType.Error, "[SP控制器]更新错误:{0}",ex.ToString());
			}
			finally
			{
				Logger.GetInstance().WriteLog(LogType.Info, "[SP控制器]结束。");
			}
		}
		/// <summary>
		/// A service prompts only when Status is 0, LeftPromptTimes is positive and its text is
		/// non-empty; the service that AppHelper can hide is skipped unless it is shown.
		/// </summary>
		private List<string> GetPromptTexts(List<SpInfo> spInfoList)
		{
			List<string> result = new List<string>();
			foreach (SpInfo sp in spInfoList)
			{
				if (sp.ServiceId == AlibabaSetting.ServiceId && !AppHelper.IsShowAlibaba())
					continue;
				if (sp.Status == 0 && sp.LeftPromptTimes > 0 && !string.IsNullOrEmpty(sp.UnRegPromptText))
				{
					result.Add(sp.UnRegPromptText);
				}
			}
			return result;
		}
		public void SaveSetting()
		{
			// An empty list is never written, so the file keeps its previous content.
			if (this.Items == null || this.Items.Count == 0)
				return;

			try
			{
				// Written beside the file first, so a failed serialization leaves the old file.
				string tempFile = _filename + ".tmp";
				XmlObjectSerializer.Save(tempFile, this.Items);
				// File.Move doesn't overwrite an existing target, so the old file is deleted
				// first; a crash between the two steps leaves only the .tmp file.
				if (File.Exists(_filename))
					File.Delete(_filename);
				File.Move(tempFile, _filename);
			}
			catch(Exception ex)
			{
				Logger.GetInstance().WriteLog(LogType.Error, ex.ToString());
			}
		}
		/// <summary>
		/// 读取SP信息
		/// </summary>
		/// <returns></returns>
		private List<SpInfo> GetCacheSpList()
		{
			if (!File.Exists(_filename))
				throw new FileNotFoundException("SP列表设置不存在.", _filename);

			List<SpInfo> spList = XmlObjectSerializer.Load<List<SpInfo>>(_filename);

			if (!AppHelper.IsShowAlibaba())
			{
				// Walks backwards so RemoveAt doesn't shift the next item past the index.
				for (int i = spList.Count - 1; i >= 0; i--)
				{
					if (spList[i].ServiceId == AlibabaSetting.ServiceId)
					{
						spList.RemoveAt(i);
					}
				}
			}
			return spList;
		}
		/// <summary>
		/// Returns local items whose id is absent from the server list; the two service ids from
		/// AppSetting are never removed.
		/// </summary>
		private List<SpInfo> GetDeletedSpList(List<SpInfo> newList)
		{
			List<SpInfo> result = new List<SpInfo>();
			foreach (SpInfo item in this.Items)
			{
				if (item.ServiceId == AppSetting.YangtianAppServiceId || item.ServiceId == AppSetting.WanlikaServiceId)
					continue;

				SpInfo spInfo = FindSpInfo(newList, item.ServiceId);
				if (spInfo == null)
				{
					result.Add(item);
				}
			}
			return result;
		}
		/// <summary>
		/// Returns server items whose id isn't local yet, skipping the two AppSetting ids and the
		/// hidden service; these server objects themselves later join Items.
		/// </summary>
		private List<SpInfo> GetAddedSpList(List<SpInfo> newList)
		{
			List<SpInfo> result = new List<SpInfo>();
			if (newList == null)
				return result;

			foreach (SpInfo item in newList)
			{
				if (item.ServiceId == AppSetting.YangtianAppServiceId || item.ServiceId == AppSetting.WanlikaServiceId)
					continue;
				if (!AppHelper.IsShowAlibaba() && item.ServiceId == AlibabaSetting.ServiceId)
					continue;

				SpInfo spInfo = FindSpInfo(this.Items, item.ServiceId);
				if (spInfo == null)
				{
					result.Add(item);
				}
			}
			return result;
		}
		private bool DownloadAddedSpResource(List<SpInfo> addedList)
		{
			foreach (SpInfo spInfo in addedList)
			{
				if (string.IsNullOrEmpty(spInfo.ResourceUrl))
				{
					Logger.GetInstance().WriteLog(LogType.Error, "[SP控制器]新增的SP资源URL不存在，ServiceId:{0} ServiceDisplayNmae:{1}"
						, spInfo.ServiceId, spInfo.ServiceDisplayName);
					return false;
				}

				string relativePath = string.Format("SpListFiles\\{0}\\Resource.zip", spInfo.ServiceId);
				string filePath = Path.Combine(AppHelper.ApplicationData, relativePath);

				// Checks the folder, not the file: a ServiceId containing ".." would place
				// Resource.zip outside SpListFiles.
				if (!IsPathInside(Path.Combine(AppHelper.ApplicationData, "SpListFiles"), Path.GetDirectoryName(filePath)))
				{
					Logger.GetInstance().WriteLog(LogType.Error, "[SP控制器]新增的SP资源路径无效，ServiceId:{0} ServiceDisplayNmae:{1}"
						, spInfo.ServiceId, spInfo.ServiceDisplayName);
					return false;
				}

				HttpDownloader httpDownloader = new HttpDownloader();
				Exception exception = null;
				bool httpDownloadResult = httpDownloader.DownloadFile(spInfo.ResourceUrl, filePath, out exception);

				if (!httpDownloadResult)
				{
					Logger.GetInstance().WriteLog(LogType.Error, "[SP控制器]新增的SP资源下载失败，ServiceId:{0} ServiceDisplayNmae:{1} ResourceURL:{2}"
						, spInfo.ServiceId, spInfo.ServiceDisplayName, spInfo.ResourceUrl);
					return false;
				}

				try
				{
					string destDir = Path.GetDirectoryName(filePath);

					using (ZipFile zip = new ZipFile(filePath))
					{
						foreach (ZipEntry entry in zip)
						{
							// Each entry's target is resolved and must lie under the service
							// folder. An entry named like ..\a.dll resolves outside it and throws,
							// which the catch below turns into false.
							string entryPath = Path.Combine(destDir, entry.FileName);
							if (!IsPathInside(destDir, entryPath))
								throw new InvalidDataException(string.Format("压缩包条目路径无效: {0}", entry.FileName));
							// Existing files are overwritten, so re-adding a service replaces
							// files left by an earlier failed run.
							entry.Extract(destDir, ExtractExistingFileAction.OverwriteSilently);
						}
					}

					// The archive is deleted only after full extraction; on failure it stays in
					// the folder.
					File.Delete(filePath);
				}
				catch (Exception ex)
				{
					Logger.GetInstance().WriteLog(LogType.Error, "[SP控制器]解压缩文件{0}失败，错误:{1}", filePath, ex.ToString());
					return false;
				}
			}

			return true;
		}
		/// <summary>
		/// Only services known to both servers survive: NSP supplies id, name and status, and the
		/// portal server supplies the other fields through CopySpecialProperties. If either source
		/// is empty, the result is null.
		/// </summary>
		private List<SpInfo> GetServerSpList()
		{
			Logger.GetInstance().WriteLog(LogType.Info, "[SP控制器]获取NSP(BPAS)服务器SP列表...");
			List<SpInfo> spList = GetNspServerServiceInfoList();

			if (spList == null || spList.Count == 0)
			{
				Logger.GetInstance().WriteLog(LogType.Info, "[SP控制器]获取NSP(BPAS)服务器SP列表错误，请查看NSP日志。");
				return null;
			}

			Logger.GetInstance().WriteLog(LogType.Info, "[SP控制器]获取PortalServer服务器SP列表...");
			SpInfo[] portSpList = ServiceVisitor.GetPortalServerServiceInfoList();

			if (portSpList == null || portSpList.Length == 0)
			{
				Logger.GetInstance().WriteLog(LogType.Info, "[SP控制器]获取PortalServer服务器SP列表错误。");
				return null;
			}

			//删除PortalServer服务器上没有的SP
			for (int i = spList.Count - 1; i >= 0; i--)
			{
				SpInfo spInfo = spList[i];
				SpInfo portSp = FindSpInfo(portSpList, spInfo.ServiceId);
				if (portSp == null)
				{
					spList.RemoveAt(i);
				}
				else
				{
					CopySpecialProperties(portSp, ref spInfo);
					spList[i] = spInfo;
				}
			}

			return spList;
		}
		/// <summary>
		/// Both paths are made absolute and stripped of trailing separators. A separator is added
		/// to the base, so a sibling like SpListFiles2 doesn't match SpListFiles. A path equal to
		/// the base returns false, and case is ignored.
		/// </summary>
		private static bool IsPathInside(string baseDir, string path)
		{
			char[] separators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
			string fullBase = Path.GetFullPath(baseDir).TrimEnd(separators) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(path).TrimEnd(separators);
			return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
		}
		/// <summary>
		/// Overwrites server-owned fields, forces UserVisible to true and points IconPath at sp.ico
		/// in the service folder; ServiceId, ServiceName and UserOrderIndex are left alone.
		/// </summary>
		private void CopySpecialProperties(SpInfo src, ref SpInfo dest)
		{
			dest.Status = src.Status;
			dest.LeftPromptTimes = src.LeftPromptTimes;
			dest.PanelSize = src.PanelSize;
			dest.OrderIndex = src.OrderIndex;
			dest.IsFixedOrder = src.IsFixedOrder;
			dest.IsFixedShow = src.IsFixedShow;
			dest.ServiceHelpText = src.ServiceHelpText;
			dest.ServiceHelpURL = src.ServiceHelpURL;
			dest.ServiceHelpToolTip = src.ServiceHelpToolTip;
			dest.ServiceDisplayName = src.ServiceDisplayName;
			dest.UnRegPromptText = src.UnRegPromptText;
			dest.ResourceUrl = src.ResourceUrl;
			dest.UserVisible = true;
			dest.IconPath = string.Format("SpListFiles\\{0}\\sp.ico", dest.ServiceId);
		}
		/// <summary>
		/// Linear search that ignores case; a null source gives null.
		/// </summary>
		private SpInfo FindSpInfo(IEnumerable<SpInfo> spInfoArray, string serviceId)
		{
			if (spInfoArray == null)
				return null;

			foreach (SpInfo item in spInfoArray)
			{
				if (string.Compare(item.ServiceId, serviceId, true) == 0)
				{
					return item;
				}
			}
			return null;
		}
		/// <summary>
		/// Builds SpInfo items holding only id, name and status from NSP. A false return or any
		/// exception gives null, which GetServerSpList treats as no list.
		/// </summary>
		private List<SpInfo> GetNspServerServiceInfoList()
		{
			try
			{
				List<SERVICE_INFO> nspSpList;
				bool bRet = NspHelper.GetServiceInfoList(out nspSpList);
				if (!bRet)
					return null;

				List<SpInfo> spInfoList = new List<SpInfo>();
				foreach (SERVICE_INFO nSpInfo in nspSpList)
				{
					SpInfo spInfo = new SpInfo(nSpInfo);
					spInfoList.Add(spInfo);
				}
				return spInfoList;
			}
			catch (Exception ex)
			{
				Logger.GetInstance().WriteLog(LogType.Error, "[SP控制器]获取NSP(BPAS) SP列表失败，错误:{0}", ex.ToString());
				return null;
			}
		}
	}
}
