/*
 * Hosts a hidden, off-screen WPF window that launches a companion calendar process and exchanges
 * WM_COPYDATA messages with it. The constructor starts the process and gives this window a title
 * ending in the current process id, while the calendar's window is found by a title ending in the
 * launched process id. Incoming messages reach WndProc once the Loaded handler installs the hook,
 * where they become events or trigger answers. Outgoing requests mostly run on background threads
 * that wait for any incoming WM_COPYDATA, then for the calendar window, and for most requests
 * relaunch the process once if that window never appears. _calendarProcessId is shared by the UI
 * thread and these threads and also decides which window title is targeted.
 */
using Evritra.Portal.Log;
using Evritra.Portal.Settings;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;

namespace Evritra.Portal.Commu
{
    public class CommuWindow : Window, IDisposable
    {
        public event ReceivedPopupMessageEvent ReceivedPopupMessage;
        public event ReceivedRecentMessageEvent ReceivedRecentMessage;
        public event EventHandler ReceivedShowFirstInstance;
        /// <summary>
        /// Handle supplied by the creator and sent back unchanged as the payload of
        /// WM_ANSWER_MAINWINDOW.
        /// </summary>
        IntPtr _mainWindowHwnd = IntPtr.Zero;

        public CommuWindow(Window parentWindow, IntPtr mainWindowHwnd)
        {
            // The process is started before _parentWindow is assigned, so LaunchCalendar takes
            // position and size from the parameter; a failed launch leaves the id at 0, which
            // makes SendCommuMessage return at once and Dispose skip the close request.
            _calendarProcessId = LaunchCalendar(parentWindow);
            _parentWindow = parentWindow;
            _mainWindowHwnd = mainWindowHwnd;
            this.Width = 100;
            this.Height = 100;
            // The window is placed at -500,-500 with a 100x100 size and kept off the taskbar, so
            // it exists for messaging while sitting outside the usual visible area.
            Left = -500;
            Top = -500;
            ShowInTaskbar = false;

            // 为兼容老版本, 本程序通讯窗口名称固定不变
            this.Title = "PortalCommunication_" + System.Diagnostics.Process.GetCurrentProcess().Id;
            // A message hook needs a window handle, which only exists once the window has been
            // shown, so WndProc is attached in the Loaded handler; messages arriving earlier are
            // not seen.
            this.Loaded += new RoutedEventHandler(CommuWindow_Loaded);
        }

        /// <summary>
        /// Title the calendar process is expected to give its own window; a launched id of 4321
        /// gives "CalendarCommunication_4321". Because it follows _calendarProcessId, lookups
        /// switch to the new process after a relaunch.
        /// </summary>
        string CalendarCommuWindowTitle
        {
            get { return "CalendarCommunication_" + _calendarProcessId; }
        }

        int _calendarProcessId = 0;
        Window _parentWindow = null;

        /// <summary>
        /// Returns the new process id, or 0 when the executable is missing or any step throws; on
        /// success it also writes _calendarProcessId itself.
        /// </summary>
        int LaunchCalendar(Window parentWindow)
        {
            try
            {
                string calendarCommandLine = IniSetting.ReadSettingString("Calendar", "Launch", "Assistant.exe");
                // Path.Combine returns the setting unchanged when it is an absolute path,
                // otherwise it resolves it against the application start folder.
                string exeFile = Path.Combine(AppHelper.StartLocation, calendarCommandLine);
                if (!File.Exists(exeFile))
                {
                    Logger.GetInstance().WriteLog(LogType.Error, string.Format("[日程软件]程序文件:{0}不存在，或者在App.ini中的设置错误。", exeFile));
                    return 0;
                }

                string verifyCode = IniSetting.ReadSettingString("Calendar", "VerifyCode", "{00000000-0000-0000-0000-000000000000}");
                SkinInfo skinInfo = AppHelper.GetSkinInfo(AppSetting.CurrentSkinStyle);
                var colorValue = AppHelper.GetSkinInfoString(skinInfo);
                // The casts truncate window geometry to whole numbers, so a Left of 120.7 is
                // passed as 120; the four values are joined with plus signs.
                var args = string.Format(
                    "-Invoker:Portal -ParentProcessId:{0} -VerifyCode:{1} -ParentLocation:{2}+{3}+{4}+{5} -BGColor:{6} -MachineId:{7}",
                    System.Diagnostics.Process.GetCurrentProcess().Id,
                    verifyCode,
                    (int)parentWindow.Left,
                    (int)parentWindow.Top,
                    (int)parentWindow.Width,
                    (int)parentWindow.Height,
                    colorValue,
                    AppHelper.MachineId);
                // The logged copy shows *** wherever the verify code occurs; with an empty code
                // the arguments are logged as they are.
                var logArgs = string.IsNullOrEmpty(verifyCode) ? args : args.Replace(verifyCode, "***");
                Logger.GetInstance().WriteLog(LogType.Debug, "[日程软件]启动文件:{0} 参数{1}", exeFile, logArgs);

                var psi = new ProcessStartInfo();
                psi.FileName = exeFile;
                psi.Arguments = args;
                psi.WorkingDirectory = Path.GetDirectoryName(exeFile);
                psi.CreateNoWindow = false;
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                using (Process calendarProcess = Process.Start(psi))
                {
                    _calendarProcessId = calendarProcess.Id;
                    // Blocks until the new process is idle and waiting for input; if this throws,
                    // the catch below returns 0. Disposing the Process object releases only the
                    // local handle and leaves the calendar running.
                    calendarProcess.WaitForInputIdle();
                    Logger.GetInstance().WriteLog(LogType.Info, "[日程软件]程序启动成功，PID:{0}", calendarProcess.Id);
                    return calendarProcess.Id;
                }
            }
            catch (Exception ex)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "[日程软件]程序启动失败:{0}",ex.ToString());
                return 0;
            }
        }

        #region Communication

        void CommuWindow_Loaded(object sender, RoutedEventArgs e)
        {
            WindowInteropHelper interopHelper = new WindowInteropHelper(this);
            HwndSource hWndSource = System.Windows.Interop.HwndSource.FromHwnd(interopHelper.Handle);
            hWndSource.AddHook(WndProc);

            Logger.GetInstance().WriteLog(LogType.Info, "[通讯窗口]设置成功, Title:{0}", Title);
        }

        /// <summary>
        /// Handled messages return IntPtr.Zero with handled set; anything else reaches the final
        /// return with handled still false, so WPF keeps processing it. Exceptions, including those
        /// thrown by event subscribers, are logged here instead of propagating into the message
        /// loop.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                if (msg == Win32Api.WM_SHOWFIRSTINSTANCE)
                {
                    if (this.ReceivedShowFirstInstance != null)
                    {
                        this.ReceivedShowFirstInstance.Invoke(this, EventArgs.Empty);
                    }
                    handled = true;
                    return IntPtr.Zero;
                }
                if (msg == Win32Api.WM_COPYDATA)
                {
                    // 标志Calendar端OK
                    _hasReceivedFirstMessage = true;

                    // lParam points to the sender's COPYDATASTRUCT, which is valid only during
                    // this call, so it is copied into a managed struct right away.
                    CopyDataStruct cdata = (CopyDataStruct)Marshal.PtrToStructure(lParam, typeof(CopyDataStruct));
                    // The two request codes carry no payload, so they are checked before the
                    // null-data guard below.
                    if (cdata.dwData == (int)CommuMessages.WM_REQUEST_MAINWINDOW)
                    {
                        Logger.GetInstance().WriteLog(LogType.Info, "收到[日程软件]发送的WM_REQUEST_MAINWINDOW");
                        AnswerMainWindow();
                        handled = true;
                        return IntPtr.Zero;
                    }
                    if (cdata.dwData == (int)CommuMessages.WM_REQUEST_REGISTRATION)
                    {
                        Logger.GetInstance().WriteLog(LogType.Info, "收到[日程软件]发送的WM_REQUEST_REGISTRATION");
                        AnswerRegistration();
                        handled = true;
                        return IntPtr.Zero;
                    }

                    // The remaining codes need a payload; an empty pointer is logged and returned
                    // with handled left false.
                    if (cdata.data == IntPtr.Zero)
                    {
                        Logger.GetInstance().WriteLog(LogType.Error, "[通讯窗口]收到的数据错误，COPYDATASTRUCT为空。");
                        return IntPtr.Zero;
                    }
                    if (cdata.dwData == (int)CommuMessages.WM_SENDDATA_POPUP_MESSAGE)
                    {
                        // The payload is read using PopupMessageInfo's managed layout, so the
                        // sender must write data in that same layout.
                        PopupMessageInfo popupMessageInfo = (PopupMessageInfo)Marshal.PtrToStructure(cdata.data, typeof(PopupMessageInfo));
                        Logger.GetInstance().WriteLog(LogType.Info, "收到[日程软件]发送的冒泡消息, CloseType:{0} MessageType:{1} MessageText:{2}",
                            popupMessageInfo.CloseType,
                            popupMessageInfo.MessageType,
                            popupMessageInfo.MessageText);
                        if (this.ReceivedPopupMessage != null)
                        {
                            this.ReceivedPopupMessage.Invoke(this, new ReceivedPopupMessageEventArgs(popupMessageInfo));
                        }
                        handled = true;
                        return IntPtr.Zero;
                    }
                    if (cdata.dwData == (int)CommuMessages.WM_SENDDATA_RECENT_MESSAGE)
                    {
                        RecentMessage recentMessage = (RecentMessage)Marshal.PtrToStructure(cdata.data, typeof(RecentMessage));
                        Logger.GetInstance().WriteLog(LogType.Info, "收到[日程软件]发送的最近消息, PopupMessages:{0}", recentMessage.PopupMessages);
                        if (this.ReceivedRecentMessage != null)
                        {
                            this.ReceivedRecentMessage.Invoke(this, new ReceivedRecentMessageEventArgs(recentMessage));
                        }
                        handled = true;
                        return IntPtr.Zero;
                    }
                }
                return new IntPtr(1);
            }
            catch (Exception ex)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "[通讯窗口]HOOK函数错误: " + ex.ToString());
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Polls FindWindow every 200 ms until the calendar window appears or the timeout passes;
        /// with 3000 that is about fifteen retries after the first try. It blocks the calling
        /// thread, so here it only runs on background threads.
        /// </summary>
        bool FindWindowTest(int timeoutInMilliSecond)
        {
            var startTime = DateTime.Now;
            IntPtr calendar = Win32Api.FindWindow(null, CalendarCommuWindowTitle);

            while (calendar == IntPtr.Zero)
            {
                var newTime = DateTime.Now;
                var elaps = (newTime - startTime).TotalMilliseconds;
                if (elaps >= timeoutInMilliSecond)
                {
                    return false;
                }

                Thread.Sleep(200);
                calendar = Win32Api.FindWindow(null, CalendarCommuWindowTitle);
            }

            return true;
        }

        /// <summary>
        /// Written on the UI thread by WndProc and read by sender threads; it is never reset, so
        /// once the calendar has sent anything, later sends skip the wait.
        /// </summary>
        private bool _hasReceivedFirstMessage = false;

        /// <summary>
        /// Polls the flag every 200 ms and returns false once the timeout passes without any
        /// incoming WM_COPYDATA.
        /// </summary>
        private bool CheckReceivedFirstMessage(int timeoutInMilliSecond)
        {
            var startTime = DateTime.Now;
            while (!_hasReceivedFirstMessage)
            {
                var newTime = DateTime.Now;
                var elaps = (newTime - startTime).TotalMilliseconds;
                if (elaps >= timeoutInMilliSecond)
                {
                    return false;
                }

                Thread.Sleep(200);
            }

            return true;
        }

        /// <summary>
        /// The whole send runs on a new thread so that the waits, the kill and the relaunch never
        /// block the UI thread.
        /// </summary>
        void SendCommuMessageAsync(CommuMessages commuMessage, object obj)
        {
            var thread = new Thread(() =>
               {
                   // Waits up to 15 seconds for the calendar's first message; without it the
                   // request is dropped.
                   if (!CheckReceivedFirstMessage(15000))
                   {
                       //找不到Calendar窗口，且没有收到Calendar发送过来的First Message, 放弃Calendar
                       return;
                   }

                   // First attempt: wait up to 3 seconds for the calendar window and send if it
                   // appears.
                   var findWindowSuccess = FindWindowTest(3000);
                   if (findWindowSuccess)
                   {
                       SendCommuMessage(commuMessage, obj);
                       return;
                   }

                   // A close request never triggers the kill and relaunch.
                   if (commuMessage != CommuMessages.WM_REQUEST_CLOSE)
                   {
                       try
                       {
                           // Errors, such as the process having already exited, are swallowed; the
                           // short sleep gives the old process time to end before it is
                           // relaunched.
                           using (Process p = Process.GetProcessById(_calendarProcessId))
                           {
                               p.Kill();
                           }
                           Thread.Sleep(200);
                       }
                       catch { }

                       // The relaunch is queued on the UI thread because it reads _parentWindow's
                       // properties, which WPF allows only there. BeginInvoke returns at once, so
                       // the second FindWindowTest may start before _calendarProcessId changes.
                       this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                           new NoArgDelegate(() =>
                           {
                               _calendarProcessId = LaunchCalendar(_parentWindow);
                           }));
                   }

                   // Second attempt with the same 3-second limit; if it also fails, the request is
                   // dropped without logging.
                   findWindowSuccess = FindWindowTest(3000);
                   if (findWindowSuccess)
                   {
                       SendCommuMessage(commuMessage, obj);
                   }
               })
            {
                Name = "Thread-SendCommuMessage",
            };
            thread.Start();
        }
        /// <summary>
        /// Sends synchronously on the calling thread, and returns early when no process id is known
        /// or the calendar window cannot be found.
        /// </summary>
        void SendCommuMessage(CommuMessages commuMessage, object obj)
        {
            if (_calendarProcessId == 0)
            {
                return;
            }
            IntPtr calendar = Win32Api.FindWindow(null, CalendarCommuWindowTitle);
            if (calendar == IntPtr.Zero)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "找不到[日程软件]通讯窗口:{0}，[日程软件]可能异常退出，将重新启动[日程软件]。",
                    CalendarCommuWindowTitle);
                return;
            }

            IntPtr ptrCopyDataStruct = IntPtr.Zero;
            IntPtr ptrSendData = IntPtr.Zero;
            try
            {
                // WM_COPYDATA passes pointers, so the payload is copied into unmanaged memory.
                // SendMessage blocks until the calendar has handled the message, which is why both
                // blocks can be freed in finally right afterwards.
                if (obj != null)
                {
                    ptrSendData = Marshal.AllocHGlobal(Marshal.SizeOf(obj));
                    Marshal.StructureToPtr(obj, ptrSendData, false);
                }

                CopyDataStruct cdata = new CopyDataStruct();
                cdata.dwData = (int)commuMessage;

                // With a null payload, cbData and data keep their zero defaults, so only the code
                // in dwData is sent.
                if (obj != null)
                {
                    cdata.cbData = Marshal.SizeOf(obj);
                    cdata.data = ptrSendData;
                }

                ptrCopyDataStruct = Marshal.AllocHGlobal(Marshal.SizeOf(cdata));
                Marshal.StructureToPtr(cdata, ptrCopyDataStruct, false);

                Win32Api.SendMessage(calendar, Win32Api.WM_COPYDATA, IntPtr.Zero, ptrCopyDataStruct);
            }
            catch (Exception ex)
            {
                // Failures are shown in a message box on whichever thread made the call, which for
                // most sends is a background thread.
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                if (ptrSendData != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptrSendData);
                }
                if (ptrCopyDataStruct != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptrCopyDataStruct);
                }
            }
        }

        /// <summary>
        /// Queues the request and logs immediately, so the log entry does not mean the message has
        /// been delivered.
        /// </summary>
        public void SendShowWindow()
        {
            SendCommuMessageAsync(CommuMessages.WM_REQUEST_SHOWWINDOW, null);
            Logger.GetInstance().WriteLog(LogType.Info, "[通讯窗口]发送SHOWWINDOW消息");
        }

        public void SendSetSkinInfo(SkinInfo skinInfo)
        {
            SendCommuMessageAsync(CommuMessages.WM_REQUEST_SETSKIN, skinInfo);
            Logger.GetInstance().WriteLog(LogType.Info, "[通讯窗口]发送SETSKIN消息, R:{0} G:{1} B:{2}",
                skinInfo.Red,
                skinInfo.Green,
                skinInfo.Blue);
        }

        /// <summary>
        /// Sends directly, without the wait-and-relaunch path: it returns after the calendar has
        /// processed the message, or at once if its window is missing.
        /// </summary>
        public void SendCloseWindow()
        {
            SendCommuMessage(CommuMessages.WM_REQUEST_CLOSE, null);
            Logger.GetInstance().WriteLog(LogType.Info, "[通讯窗口]发送CLOSE消息");
        }

        /// <summary>
        /// The registration check runs on its own thread, and the answer, 1 or 0, then goes through
        /// SendCommuMessageAsync, which starts a further thread.
        /// </summary>
        void AnswerRegistration()
        {
            var thread = new Thread(() =>
            {
                bool isUserRegistered = AppHelper.IsUserRegisted();
                var isRegistered = isUserRegistered ? 1 : 0;
                SendCommuMessageAsync(CommuMessages.WM_ANSWER_REGISTRATION, isRegistered);
                Logger.GetInstance().WriteLog(LogType.Info, "[通讯窗口]发送WM_ANSWER_REGISTRATION消息:{0}", isRegistered);
            })
            {
                Name = "Thread-AnswerRegistration",
            };
            thread.Start();
        }

        void AnswerMainWindow()
        {
            SendCommuMessageAsync(CommuMessages.WM_ANSWER_MAINWINDOW, _mainWindowHwnd);
            Logger.GetInstance().WriteLog(LogType.Info, "[通讯窗口]发送WM_ANSWER_MAINWINDOW消息:{0}", _mainWindowHwnd);
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Removes the hook only when a handle exists, meaning the window was created, then sends
        /// the close request synchronously if a calendar process was launched.
        /// </summary>
        public void Dispose()
        {
            WindowInteropHelper interopHelper = new WindowInteropHelper(this);
            if (interopHelper.Handle != IntPtr.Zero)
            {
                HwndSource hWndSource = System.Windows.Interop.HwndSource.FromHwnd(interopHelper.Handle);
                hWndSource.RemoveHook(WndProc);
            }

            if (_calendarProcessId > 0)
            {
                SendCloseWindow();
            }
        }
        #endregion

        private delegate void NoArgDelegate();
    }
}
