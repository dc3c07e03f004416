/*
 * Builds a sorted, de-duplicated list of Start menu shortcuts on a background thread and exposes
 * it through a lazily created singleton. The private constructor starts the thread. The thread
 * chooses a folder scan by OS version and turns each .lnk path into a ProgramItem with a display
 * name and small icon. It then sorts the items by display name and drops neighbours that point at
 * the same target. Callers should poll IsCollectFinished before reading ProgramList, because the
 * list stays null until the thread assigns it and stays null if collection throws.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using Evritra.Portal.Log;

#endregion

namespace Evritra.Portal
{
    public class ProgramCollector
    {
        #region Fields

        private const string LinkFileExt = "*.lnk";
        private static object _objLock = new object();
        private static ProgramCollector _collector = null;

        #endregion

        #region Properties

        /// <summary>
        ///     程序列表是否采集完成
        /// </summary>
        public bool IsCollectFinished { get; set; }

        /// <summary>
        ///     获取程序集合
        /// </summary>
        public List<ProgramItem> ProgramList { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        ///     构造函数,收集"开始"菜单下的所有快捷方式
        /// </summary>
        private ProgramCollector()
        {
            // Cleared before the worker starts, so a caller polling right after construction sees
            // collection as still pending.
            IsCollectFinished = false;
            var threadProgramCollector = new Thread(() =>
                {
                    try
                    {
                        Logger.GetInstance().WriteLog(LogType.Debug, "[程序收集]开始");
                        // The list is assigned before the flag is raised, so on success the list
                        // is set by the time IsCollectFinished reads true.
                        ProgramList = GetProgramList(); //已经排序完成的程序列表
                        IsCollectFinished = true;
                        Logger.GetInstance().WriteLog(LogType.Debug, "[程序收集]结束");
                    }
                    catch (Exception ex)
                    {
                        Logger.GetInstance().WriteLog(LogType.Debug, "[程序收集]错误:{0}", ex.ToString());
                        // The flag is raised on failure as well, so pollers stop waiting;
                        // ProgramList keeps its earlier value, which is null for a fresh instance.
                        IsCollectFinished = true;
                        return;
                    }
                }) {Name = "thread-ProgramCollector"};
            threadProgramCollector.Start();
        }

        #endregion

        #region Interface

        /// <summary>
        ///     程序收集整理的入口
        /// </summary>
        /// <returns>程序的单例</returns>
        public static ProgramCollector GetInstance()
        {
            // The outer test skips the lock once the instance exists. The inner test runs while
            // _objLock is held, so a thread that waited on the lock does not build a second
            // collector.
            if (_collector == null)
            {
                lock (_objLock)
                {
                    if (_collector == null)
                    {
                        _collector = new ProgramCollector();
                    }
                }
            }
            return _collector;
        }

        #endregion

        #region Non-Interface

        /// <summary>
        ///     获取并整理程序列表
        /// </summary>
        /// <returns>程序列表</returns>
        private List<ProgramItem> GetProgramList()
        {
            List<string> allLinkFiles = null;
            OSVersionInfo osVersion = new OperatingSystemVersion();

            // Vista and later scan the Start Menu root plus its Programs subtree; earlier systems
            // scan the whole Start Menu tree recursively.
            if (osVersion >= OSVersionInfo.Vista)
            {
                allLinkFiles = GetAllLinkFileVistaAbove(); //Vista以上的操作系统按Vista的方式获取
            }
            else
            {
                allLinkFiles = GetAllLinkFile(); //Xp下获取快捷方式
            }

            //得到增加了程序(图标和显示名)信息的"开始菜单"
            var programList = BatchConvertLinkFiles(allLinkFiles);
            // The loop below only compares neighbours, so two shortcuts with the same target are
            // merged only when this sort places them side by side.
            programList.Sort(CompareProgramItem);

            //去掉完全相同和Target指向相同的项(降序遍历)
            for (var i = programList.Count - 1; i > 0; i--)
            {
                // Walking from the end down to index 1 lets RemoveAt(i) drop the later item
                // without shifting the indices still to be visited, and the earlier item of each
                // matching pair survives. For example, with [A, B, B2] where B and B2 match, i=2
                // removes B2, then i=1 compares B with A.
                var curItem = programList[i];
                var preItem = programList[i - 1];

                // The case-insensitive comparison of raw paths runs first; equal paths skip the
                // shortcut resolution.
                if (String.Compare(curItem.TargetPath, preItem.TargetPath, true) == 0)
                {
                    programList.RemoveAt(i);
                    continue;
                }

                try
                {
                    // If resolving either item throws, the empty catch leaves both items in the
                    // list and the loop moves on.
                    var curResolvedTarget = ShellLinkEx.ResolveShortcut(curItem.TargetPath);
                    var preResolvedTarget = ShellLinkEx.ResolveShortcut(preItem.TargetPath);

                    if (String.Compare(curResolvedTarget, preResolvedTarget, true) == 0)
                    {
                        programList.RemoveAt(i);
                    }
                }
                catch
                {
                }
            }
            return programList;
        }

        /// <summary>
        ///     ProgramItem比较函数
        /// </summary>
        /// <param name="x">ProgramItem</param>
        /// <param name="y">ProgramItem</param>
        /// <returns>比较结果</returns>
        private static int CompareProgramItem(ProgramItem x, ProgramItem y)
        {
            // Null items sort before any non-null item, and two nulls compare equal. Non-null
            // items are ordered by DisplayName, ignoring case.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            return String.Compare(x.DisplayName, y.DisplayName, true);
        }

        /// <summary>
        ///     XP下获取快捷方式
        /// </summary>
        /// <returns>(Program, File) Path</returns>
        private List<string> GetAllLinkFile()
        {
            // 260 is the Windows MAX_PATH length, used as the buffer capacity that
            // SHGetSpecialFolderPath writes the folder path into.
            var sbLocalSpecialPath = new StringBuilder(260);
            Win32Api.SHGetSpecialFolderPath(IntPtr.Zero, sbLocalSpecialPath, (int) CSIDLs.STARTMENU, false);
            // Every .lnk under the current user's Start Menu is listed recursively. The common
            // Start Menu follows, and user entries come first in the merged list. Overlaps between
            // the two are left for GetProgramList to remove.
            var sLocalLinkFiles = Directory.GetFiles(sbLocalSpecialPath.ToString(), LinkFileExt,
                                                     SearchOption.AllDirectories); //当前用户开始菜单

            var sbGlobalSpecialPath = new StringBuilder(260);
            Win32Api.SHGetSpecialFolderPath(IntPtr.Zero, sbGlobalSpecialPath, (int) CSIDLs.COMMON_STARTMENU, false);
            var sGlobalLinkFiles = Directory.GetFiles(sbGlobalSpecialPath.ToString(), LinkFileExt,
                                                      SearchOption.AllDirectories); //系统开始菜单
            //合并
            var list = new List<string>();
            list.AddRange(sLocalLinkFiles);
            list.AddRange(sGlobalLinkFiles);
            Logger.GetInstance().WriteLog(LogType.Debug, "[软件收集]中搜索到的开始/程序中的程序共{0}项。", list.Count);
            return list;
        }

        /// <summary>
        ///     Vista以上的操作系统按Vista的方式获取
        /// </summary>
        /// <returns>(LnkFile, (ProgramName, Icon))</returns>
        private List<string> GetAllLinkFileVistaAbove()
        {
            //获得用户快捷方式路径
            var sbLocalSpecialPath = new StringBuilder(260);
            Win32Api.SHGetSpecialFolderPath(IntPtr.Zero, sbLocalSpecialPath, (int) CSIDLs.STARTMENU, false);
            // The Start Menu root is read only at its top level, while the Programs subfolder is
            // searched recursively. Other subfolders of the root are not searched, for either the
            // user menu or the common menu.
            var sLocalStartLinkFiles = Directory.GetFiles(sbLocalSpecialPath.ToString(), LinkFileExt,
                                                          SearchOption.TopDirectoryOnly); //当前用户开始菜单
            var sLocalProgramLinkFiles = Directory.GetFiles(sbLocalSpecialPath.ToString() + "\\Programs", LinkFileExt,
                                                            SearchOption.AllDirectories);//当前用户开始菜单\Programs
            //获得系统快捷方式路径
            var sbGlobalSpecialPath = new StringBuilder(260);
            Win32Api.SHGetSpecialFolderPath(IntPtr.Zero, sbGlobalSpecialPath, (int) CSIDLs.COMMON_STARTMENU, false);
            var sGlobalStartLinkFiles = Directory.GetFiles(sbGlobalSpecialPath.ToString(), LinkFileExt,
                                                           SearchOption.TopDirectoryOnly); //系统开始菜单
            var sGlobalProgramLinkFiles = Directory.GetFiles(sbGlobalSpecialPath.ToString() + "\\Programs", LinkFileExt,
                                                             SearchOption.AllDirectories);//系统开始菜单\Programs
            //合并
            var list = new List<string>();
            list.AddRange(sLocalStartLinkFiles);
            list.AddRange(sLocalProgramLinkFiles);
            list.AddRange(sGlobalStartLinkFiles);
            list.AddRange(sGlobalProgramLinkFiles);
            
            Logger.GetInstance().WriteLog(LogType.Debug, "[软件收集]中搜索到的开始/程序中的程序共{0}项。", list.Count);
            return list;
        }

        /// <summary>
        ///     批量转换link文件，取得文件信息
        /// </summary>
        /// <param name="linkFileList">link文件列表</param>
        /// <returns>文件转换结果</returns>
        private List<ProgramItem> BatchConvertLinkFiles(List<string> linkFileList)
        {
            var programItems = new List<ProgramItem>();
            var shortCutParser = new ShortCutParser(); //解析link文件类

            foreach (var linkFile in linkFileList)
            {
                try
                {
                    // A shortcut whose name or icon extraction fails is logged and skipped, so the
                    // result can be shorter than linkFileList. An ArgumentException is logged as
                    // an icon-information error; any other exception is logged with its full text.
                    var programName = shortCutParser.GetLocalizedFileName(linkFile); //程序名称就是指link文件名
                    var programIcon = IconExtractor.Extract(linkFile, IconSize.Small);
                    var programItem = new ProgramItem(programName, linkFile, programIcon);
                    programItems.Add(programItem);
                }
                catch (ArgumentException)
                {
                    Logger.GetInstance().WriteLog(LogType.Error, "[程序收集]文件{0}图标信息错误。", linkFile);
                }
                catch (Exception ex)
                {
                    Logger.GetInstance().WriteLog(LogType.Error, "[程序收集]获取文件{0}快捷方式或图标错误: {1}", linkFile, ex.ToString());
                }
            }
            // Per-file exceptions are caught inside the loop, so a bad shortcut does not stop the
            // parser from being disposed here.
            shortCutParser.Dispose();
            return programItems;
        }

        #endregion
    }
}
