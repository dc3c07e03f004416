/*
 * Keeps a singleton that turns scheduled popup messages into `PopupingMessage` events, driven by
 * three timers. A check timer pulls new messages from `ServiceVisitor`, puts them ahead of the
 * cached ones, saves the merged list to an XML file and reloads it. A 59-second timer moves
 * messages whose time has come from that cache into a pending queue, saving again when the cache
 * changes. A popup timer then raises the event for one queued message per tick. `_lockList` guards
 * the cache and the queue locks itself.
 */
using Evritra.Portal.Models;
using Evritra.Portal.Settings;

namespace Evritra.Portal.Controlers
{
    public class PopupMessageManager
    {
        #region 构造函数
        private string _settingFile;
        /// <summary>
        /// `InitTimers` must run first, because `LoadCache` reads `_settingFile` and may start
        /// `_timerGetPopupMessage`, both of which `InitTimers` creates.
        /// </summary>
        private PopupMessageManager()
        {
            InitTimers();
            LoadCache();
        }
        #endregion

        #region 获取对象实例

        private static PopupMessageManager _manager = null;
        private static object _objLock = new object();

        public static PopupMessageManager GetInstance()
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both saw null from each building an instance.
            if (_manager == null)
            {
                lock (_objLock)
                {
                    if (_manager == null) { _manager = new PopupMessageManager(); }
                }
            }
            return _manager;
        }
        #endregion

        #region 公共变量
        /// <summary>
        /// Held by both the check timer and the scan timer, so the cached `_messageList` is never
        /// merged and scanned at the same time.
        /// </summary>
        private object _lockList = new object();

        #endregion

        #region 定时器

        /// <summary>
        /// 定时查询服务器推送信息。
        /// </summary>
        private System.Timers.Timer _timerSoapClientUpdate;

        /// <summary>
        /// 定时获取模拟服务端推送消息。
        /// </summary>
        private System.Timers.Timer _timerGetPopupMessage;

        /// <summary>
        /// 弹出冒泡消息定时器。
        /// </summary>
        private System.Timers.Timer _timerPopupMessage;


        /// <summary>
        /// Cache of scheduled messages, loaded from and saved to `_settingFile`; entries leave it
        /// once they are queued for display or found blank.
        /// </summary>
        private System.Collections.Generic.List<PopupMessage> _messageList;
        /// <summary>
        /// Messages waiting to be shown, in first-in first-out order; the list object itself is the
        /// lock.
        /// </summary>
        private System.Collections.Generic.List<Commu.PopupMessageInfo> _popupMsgList;
        /// <summary>
        /// 初始化定时器。
        /// </summary>
        private void InitTimers()
        {
            _settingFile = System.IO.Path.Combine(AppHelper.ApplicationData, "PopupMessage.xml");
            _popupMsgList = new System.Collections.Generic.List<Evritra.Portal.Commu.PopupMessageInfo>();
            //弹出冒泡消息定时器设置
            _timerPopupMessage = new System.Timers.Timer();
            // `Timer.Interval` is in milliseconds, so this setting is used as milliseconds as-is;
            // zero or less falls back to 10000 ms.
            if (AppSetting.PopupServerMessageInterval > 0)
            { _timerPopupMessage.Interval = AppSetting.PopupServerMessageInterval; }
            else { _timerPopupMessage.Interval = 10 * 1000; }
            _timerPopupMessage.Elapsed += new System.Timers.ElapsedEventHandler(this.TimerPopupMessage_Elapsed);
            _timerPopupMessage.Start();

            //获取模拟服务端推送消息定时器设置
            _timerGetPopupMessage = new System.Timers.Timer();
            // This timer is not started here; `LoadCache` starts it only when the cache holds
            // messages.
            _timerGetPopupMessage.Interval = 59 * 1000;
            _timerGetPopupMessage.Elapsed += new System.Timers.ElapsedEventHandler(this.TimerGetPopupMessage_Elapsed);

            //查询服务器推送消息定时器设置
            _timerSoapClientUpdate = new System.Timers.Timer();
            // This setting is in seconds, so 45 becomes 45000 ms; zero or less gives 30 s.
            if (AppSetting.PopupMessageCheckInterval > 0)
            { _timerSoapClientUpdate.Interval = AppSetting.PopupMessageCheckInterval * 1000; }
            else { _timerSoapClientUpdate.Interval = 30 * 1000; }
            _timerSoapClientUpdate.Elapsed += new System.Timers.ElapsedEventHandler(this.TimerSoapClientUpdate_Elapsed);
            _timerSoapClientUpdate.Start();
        }

        /// <summary>
        /// 弹出冒泡消息定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerPopupMessage_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Each handler stops its timer and restarts it at the end, so a slow tick never
            // overlaps the next one.
            _timerPopupMessage.Stop();
            try
            {
                Evritra.Portal.Commu.PopupMessageInfo popMessageInfo;
                lock (_popupMsgList)
                {
                    if (_popupMsgList != null && _popupMsgList.Count > 0)
                    {
                        popMessageInfo = _popupMsgList[0];
                        // The event is raised while `_popupMsgList` is locked, so the scan timer
                        // waits on that lock until the handlers return.
                        if (PopupingMessage != null)
                        {
                            PopupingMessage(this, new Commu.ReceivedPopupMessageEventArgs(popMessageInfo));
                        }
                        // The removal comes after the event, so if a handler throws, the same
                        // message stays first and is tried again on the next tick.
                        _popupMsgList.RemoveAt(0);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Evritra.Portal.Log.Logger.GetInstance().WriteLog(Log.LogType.Error, "弹出缓存的冒泡消息错误:{0}。", ex.ToString());
            }
            _timerPopupMessage.Start();
        }

        /// <summary>
        /// 加载缓存信息
        /// </summary>
        private void LoadCache()
        {
            if (System.IO.File.Exists(_settingFile))
            {
                // Reassigns `_messageList` with the saved list; when this runs from the check
                // timer, that fresh list replaces the one just merged.
                _messageList = Evritra.Portal.Controlers.XmlObjectSerializer
                    .Load<System.Collections.Generic.List<PopupMessage>>(_settingFile);
            }
            else { _messageList = new System.Collections.Generic.List<PopupMessage>(); }
            // Also restarts the scan timer when new messages arrive after it has stopped itself on
            // an empty cache.
            if (_messageList != null && _messageList.Count > 0) { _timerGetPopupMessage.Start(); }
        }

        private void TimerSoapClientUpdate_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _timerSoapClientUpdate.Stop();
            try
            {
                #region 从服务端获取数据
                Evritra.Portal.Log.Logger.GetInstance().WriteLog(Log.LogType.Info, "获取服务器推送消息开始...");
                lock (_lockList)
                {
                    System.Collections.Generic.List<PopupMessage> messageList = null;
                    int warningDiffernceSeconds = 0;
                    //获取服务器端的服务
                    ServiceVisitor.GetMessages(out messageList, out warningDiffernceSeconds);
                    int count = 0;
                    if (messageList != null && messageList.Count > 0)
                    {
                        count = messageList.Count;
                        if (_messageList != null && _messageList.Count > 0)
                        {
                            // New server messages come first and the existing cache follows;
                            // `count` keeps only the number that just arrived, for the log line.
                            messageList.AddRange(_messageList);
                        }
                        Controlers.XmlObjectSerializer.Save(_settingFile, messageList);
                        LoadCache();
                    }
                    Evritra.Portal.Log.Logger.GetInstance().WriteLog(Log.LogType.Info,
                        "获取服务器推送消息总数:{0}，轮询时间:{1}秒", count, warningDiffernceSeconds);
                    // The server can change the polling period: 120 sets the timer to 120000 ms
                    // and stores 120 back into `AppSetting`.
                    if (warningDiffernceSeconds > 0)
                    {
                        _timerSoapClientUpdate.Interval = warningDiffernceSeconds * 1000;
                        AppSetting.PopupMessageCheckInterval = warningDiffernceSeconds;
                    }
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                Log.Logger.GetInstance().WriteLog(Log.LogType.Error, "获取服务器推送消息错误:{0}", ex.ToString());
            }
            finally
            {
                Evritra.Portal.Log.Logger.GetInstance().WriteLog(Log.LogType.Info, "获取服务器推送消息结束。");
            }
            _timerSoapClientUpdate.Start();
        }

        /// <summary>
        /// 获取服务端返回定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerGetPopupMessage_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _timerGetPopupMessage.Stop();
            try
            {
                lock (_lockList)
                {
                    // This return skips the restart at the end, so the timer stays stopped until
                    // `LoadCache` finds messages again.
                    if (_messageList == null || _messageList.Count == 0) { return; }
                    #region 获取模拟数据
                    System.DateTime curTime = System.DateTime.Now;
                    bool isChange = false;
                    // The loop runs backwards so that `RemoveAt(i)` only shifts entries that have
                    // already been visited.
                    for (int i = _messageList.Count - 1; i >= 0; i--)
                    {
                        var m = _messageList[i];
                        if (m.Value == null || m.Value.Trim().Length == 0)
                        { _messageList.RemoveAt(i); isChange = true; continue; }
                        // The match is to the minute: a `PopupTime` of 14:05:30 matches any tick
                        // from 14:05:00 to 14:05:59 on that date, a window longer than the
                        // 59-second interval.
                        bool sameDate = (curTime.Year == m.PopupTime.Year
                            && curTime.Month == m.PopupTime.Month
                            && curTime.Day == m.PopupTime.Day
                            && curTime.Hour == m.PopupTime.Hour
                            && curTime.Minute == m.PopupTime.Minute);
                        // A `PopupTime` of exactly midnight counts as due at once, whatever its
                        // date.
                        bool error = m.PopupTime.Hour == 0 && m.PopupTime.Minute == 0
                            && m.PopupTime.Second == 0;
                        //进行弹出
                        if (sameDate || error)
                        {
                            Evritra.Portal.Commu.PopupMessageInfo messageInfo = new Commu.PopupMessageInfo()
                            {
                                CloseType = m.CloseType,
                                MessageType = 1,
                                MessageText = m.Value
                            };
                            lock (_popupMsgList)
                            {
                                // Messages the queue already contains are not added twice, but the
                                // entry is still removed from the cache below.
                                if (!_popupMsgList.Contains(messageInfo))
                                {
                                    Log.Logger.GetInstance().WriteLog(Log.LogType.Info,
                                        "获取到需要弹出的冒泡消息MessageText:{0} CloseType:{1} MessageType:{2}"
                                        , messageInfo.MessageText, messageInfo.CloseType, messageInfo.MessageType);
                                    _popupMsgList.Add(messageInfo);
                                }
                            }
                            _messageList.RemoveAt(i);
                            isChange = true;
                        }
                    }
                    if (isChange)
                    {
                        // The XML file is rewritten only when something was removed, so it stays
                        // in step with the cache across restarts.
                        Controlers.XmlObjectSerializer.Save(_settingFile, _messageList);
                    }
                    #endregion
                }
            }
            catch (System.Exception ex)
            {
                Log.Logger.GetInstance().WriteLog(Log.LogType.Error, ex.ToString());
            }
            _timerGetPopupMessage.Start();
        }
        #endregion

        #region 弹出冒泡消息事件
        /// <summary>
        /// Raised from a `System.Timers.Timer` callback with no `SynchronizingObject` set, so
        /// handlers run on a thread-pool thread.
        /// </summary>
        public event System.EventHandler<Commu.ReceivedPopupMessageEventArgs> PopupingMessage;
        #endregion
    }
}
