/*
 * A list row that shows one downloaded software entry (icon, name, download date, progress bar
 * with Start/Stop labels, install button image) and drives its download and install. The
 * constructor binds the entry and wires a DownloadHelper whose progress, state, exception and
 * completion events update the row, switching to the UI thread where needed. Completion either
 * unpacks and launches the installer through DownloadedInstall or marks the entry DownloadSucceed,
 * and the installer's exit runs OnProcessExited to record the outcome. SoftStatus on the shared
 * downloadedSoftware object holds the state, and most changes are written to the local XML record
 * keyed by current user ID and local MAC.
 */
using Evritra.MelneVo.Entity;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Evritra.MelneVo.Common.Utils;
using System.Drawing.Drawing2D;
using Evritra.MelneVo.Common.Properties;
using System.Diagnostics;
using Evritra.MelneVo.Entity.Enum;
using Evritra.MelneVo.ServiceProxy;
using Evritra.MelneVo.Common.Collections;
using Evritra.MelneVo.Common.CustomEventArgs;
using IdeaCommLib;

namespace Evritra.MelneVo.Common.Controls
{
    public partial class DownLoadedDataControl : UserControl
    {
        /// <summary>
        /// Backing delegate for InstallClick; it is raised by clicks on the icon or the name, never
        /// by btnInstall, which runs the install itself.
        /// </summary>
        private EventHandler onInstallClick;
        public event EventHandler  InstallClick
        {
            add { onInstallClick += value; }
            remove { onInstallClick -= value; }
        }
        private ToolTip tip = new ToolTip();
        private DownloadHelper downloadHelper;
        private DownloadedSoftware downloadedSoftware;
        /// <summary>
        /// True from Start until a pause, failure or completion; Stop only asks the helper to pause
        /// while this is true.
        /// </summary>
        private bool blDownloading = false;
        /// <summary>
        /// Read by the completion handler to choose between installing and just marking the
        /// download done; it defaults to true, so downloads begun from btnInstall or the Start
        /// label install once finished.
        /// </summary>
        private bool installAfterDownloaded = true;
        private int controlWidth = 400;
        /// <summary>
        /// 是否下载中
        /// </summary>
        public bool Downloading
        {
            get { return blDownloading; }
            set { blDownloading = value; }
        }
        /// <summary>
        /// 控件宽度：（和除开picbImage以外的panel width相同）
        /// 更改他来调整在具体使用处的显示宽度;
        /// </summary>
        public int ControlWidth
        {
            get
            {
                return controlWidth;
            }
            set
            {
                controlWidth = value;
                // Width and a height of 150 are set together, so once this setter runs it replaces
                // the 59 height applied by SetControlsStyle in the constructor.
                this.Size = new Size(value, 150);
            }
        }
        /// <summary>
        /// 控件索引
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 头部线条
        /// </summary>
        public bool TopLineVisible
        {
            get
            {
                return pnlLineTop.Visible;
            }
            set
            {
                pnlLineTop.Visible = value;
            }
        }
        /// <summary>
        /// 尾部线条
        /// </summary>
        public bool BottomLineVisible
        {
            get
            {
                return pnlLineBottom.Visible;
            }
            set
            {
                pnlLineBottom.Visible = value;
            }
        }
        /// <summary>
        /// 已下载软件信息
        /// </summary>
        public DownloadedSoftware DownloadedSoftware
        {
            get { return downloadedSoftware; }
            set { downloadedSoftware = value; }
        }
        public DownLoadedDataControl(DownloadedSoftware objDownloadedSoftware, int index)
        {
            // Order matters: controls must exist before SetControlsStyle, and downloadedSoftware
            // must be assigned first because ChangeControlsStatus reads its SoftStatus without a
            // null check.
            InitializeComponent();
            downloadedSoftware = objDownloadedSoftware;
            SetControlsStyle();
            picbImage.SizeMode = PictureBoxSizeMode.Zoom;
            this.Index = index;
            btnStop.Click += new EventHandler(Stop);
            btnStart.Click += new EventHandler(Start);
            // Icon and name clicks are passed on with their own sender; their Tag holds the
            // SoftwareID set in BindingData, which lets subscribers tell rows apart.
            picbImage.Click += (obj, e) =>
            {
                if (onInstallClick != null)
                {
                    onInstallClick(obj, e);
                }
            };
            // The tooltip text is set on each hover, so it follows later changes to SoftwareName.
            picbImage.MouseEnter += (obj, e) =>
            {
                tip.SetToolTip(picbImage, downloadedSoftware.SoftwareName);
            };
            lblName.Click += (obj, e) =>
            {
                if (onInstallClick != null)
                {
                    onInstallClick(obj, e);
                }
            };
            lblName.MouseEnter += (obj, e) =>
            {
                tip.SetToolTip(lblName, downloadedSoftware.SoftwareName);
            };
            // Requires a logged-in user. If the package file exists and the status is
            // InstallFailed, Installing or DownloadSucceed, it installs straight from that file;
            // otherwise, for example a DownloadPaused entry, it shows the Installing image and
            // starts the download, which installs on completion while installAfterDownloaded is
            // true.
            btnInstall.Click += (obj, e) =>
            {
                if (!UserHelper.CheckUserLogin())
                    return;

                if (File.Exists(downloadedSoftware.SavePath)
                 && (downloadedSoftware.SoftStatus == SoftStatus.InstallFailed || downloadedSoftware.SoftStatus == SoftStatus.Installing || downloadedSoftware.SoftStatus == SoftStatus.DownloadSucceed))
                {
                    this.DownloadedInstall();
                }
                else
                {
                    SetInstallButtonEnable(InstallStatus.Installing);
                    Start(null, null);
                }
            };
            
            // The helper gets the same entry object, so it sees the SavePath and other fields that
            // Start fills in later.
            downloadHelper = new DownloadHelper(objDownloadedSoftware);
            downloadHelper.OnExceptionOccuredEvent += new ExceptionEventHandler<DownloadEventArgs>(OnExceptionOccuredEvent);
            downloadHelper.OnProgressChangedEvent += new DownloadProgressChangedEventHandler<DownloadEventArgs>(downloadHelper_OnProgressChangedEvent);
            downloadHelper.OnDownloadStateChangedEvent += new DownloadStateChangedEventHandler<DownloadEventArgs>(OnDownloadStateChangedEvent);
            // This handler does no thread switching itself: DownloadedInstall does its UI work
            // through Invoke, and the else branch goes through SetInstallButtonEnable, which
            // switches threads when needed.
            downloadHelper.OnDownloadCompletedEvent += (() =>
            {
                this.blDownloading = false;
                if (installAfterDownloaded)
                {
                    this.DownloadedInstall();
                }
                else
                {
                    downloadedSoftware.SoftStatus = SoftStatus.DownloadSucceed;
                    SetInstallButtonEnable(InstallStatus.NotInstall);
                    DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), downloadedSoftware.SoftwareID, downloadedSoftware, false);
                }
            });
            // Runs after Index is assigned because btnInstall.Tag joins SoftwareID and Index with
            // a comma, e.g. ID 42 at index 3 gives "42,3".
            this.BindingData();
        }

        /// <summary>
        /// The progress value is cast to int, which truncates (57.9 becomes 57), and it must stay
        /// inside the bar's range, 0 to 100 by default, or setting Value throws.
        /// </summary>
        void downloadHelper_OnProgressChangedEvent(object sender, DownloadEventArgs e)
        {
            // Invoke blocks the helper's thread until the UI thread has applied the value.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    this.progressBar.Value = (int)e.Progress;
                }));
            }
            else
            {
                this.progressBar.Value = (int)e.Progress;
            }
        }

        #region"下载事件"
        /// <summary>
        /// Both branches apply the same rules, one through Invoke, so change them together.
        /// Succeeded only hides the controls, since status and install are handled by the
        /// completion handler; Paused shows Start and sets DownloadPaused without saving it; Failed
        /// also records DownloadPaused and saves it, so a failed download comes back as a paused,
        /// restartable one. Any other state is ignored.
        /// </summary>
        void OnDownloadStateChangedEvent(object sender, DownloadEventArgs e)
        {

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                    {
                        if (e.State == DownloadState.DownloadSucceed)
                        {
                            this.btnStart.Visible = false;
                            this.btnStop.Visible = false;
                            this.progressBar.Visible = false;
                        }
                        if (e.State == DownloadState.DownloadPaused)
                        {
                            this.btnStart.Visible = true;
                            this.btnStop.Visible = false;
                            downloadedSoftware.SoftStatus = SoftStatus.DownloadPaused;
                            this.blDownloading = false;
                        }
                        if (e.State == DownloadState.DownloadFailed)
                        {
                            this.Downloading = false;
                            this.btnStart.Visible = true;
                            this.btnStop.Visible = false;
                            downloadedSoftware.SoftStatus = SoftStatus.DownloadPaused;
                            DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), downloadedSoftware.SoftwareID, downloadedSoftware, false);
                        }
                    }));
            }
            else
            {
                if (e.State == DownloadState.DownloadSucceed)
                {
                    this.btnStart.Visible = false;
                    this.btnStop.Visible = false;
                    this.progressBar.Visible = false;
                }
                if (e.State == DownloadState.DownloadPaused)
                {
                    this.btnStart.Visible = true;
                    this.btnStop.Visible = false;
                    downloadedSoftware.SoftStatus = SoftStatus.DownloadPaused;
                    this.blDownloading = false;
                }
                if (e.State == DownloadState.DownloadFailed)
                {
                    this.Downloading = false;
                    this.btnStart.Visible = true;
                    this.btnStop.Visible = false;
                    downloadedSoftware.SoftStatus = SoftStatus.DownloadPaused;
                    DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), downloadedSoftware.SoftwareID, downloadedSoftware, false);
                }
            }
        }
        /// <summary>
        /// Invoke waits until Stop has run, so the pause request is made before the failure is
        /// logged.
        /// </summary>
        void OnExceptionOccuredEvent(object sender, DownloadEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    Stop(null, null);
                }));
            }
            else
            {
                Stop(null, null);
            }
            Logging.WriteLog("Download Failed:" + e.Message, "General", 2);
        }
        #endregion

        #region"安装"
        private void OnProcessExited(object sender, EventArgs e)//安装软件完成事件
        {
            Process process = (Process)sender;

            // Drops the entry DownloadedInstall added under this process ID.
            SoftwareCollection.RunningProcessList.Remove(process.Id);

            string tempPath = FileHelper.GetDirectoryPath(downloadedSoftware.SavePath);//默认临时解压当前运行的软件包路径

            // Success is judged by InstalledHelper's check of the entry, not by the process exit
            // code.
            bool isInstall = InstalledHelper.IntallOrNot(downloadedSoftware);//安装结果成功与失败标识

            try
            {
                // Only for SoftwareType "1": reads the package info from the extracted folder and,
                // when the appclient check returns nonzero, notifies it with the shortcut name,
                // version, install folder, full main program path and icon. Any exception here is
                // handled and does not change isInstall.
                if (downloadedSoftware.SoftwareType == "1")
                {
                    RegistrySoftwareInfo info = XMLHelper.GetSoftwareInfo(tempPath);

                    ICommonInterface appclient = new ICommonInterfaceClass();

                    int IsMelneVoInstalled = 0;
                    appclient.CheckMelneVoInstalled(ref IsMelneVoInstalled);
                    if (IsMelneVoInstalled != 0)
                    {
                        int result = 0;
                        appclient.NotifyApplicationInstalled("APPSHOP", info.LnkFileName, info.DisplayVersion, info.InstallDir, System.IO.Path.Combine(info.InstallDir, info.MainAppName), "", info.MainIcon, "", ref result);
                    }

                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("OnProcessExited", ex, "UI Policy");
            }


            if (isInstall)
            {
                downloadedSoftware.SoftStatus = SoftStatus.InstallSucceed;
                this.SetInstallButtonEnable(InstallStatus.InstallSucceed);
                Logging.WriteLog("Install Successed ", "General", 2);
                //post install log
                try
                {
                    // A failed report is only logged; the InstallSucceed status set above stays.
                    ServiceProxy.ServiceProxy proxy = new ServiceProxy.ServiceProxy();
                    proxy.SendInstallSoftInfo(ParameterXmlHelper.GetParameterXml(User.CurrentUser.ID, downloadedSoftware.SoftwareID));
                }
                catch (Exception ex)
                {
                    Logging.WriteLog(ex.Message, "General", 2);
                }
            }
            else
            {
                downloadedSoftware.SoftStatus = SoftStatus.InstallFailed;
                this.SetInstallButtonEnable(InstallStatus.NotInstall);
                Logging.WriteLog("Install Failed ", "General", 2);
            }
            // Saved after both outcomes so the local record matches the button state.
            DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), downloadedSoftware.SoftwareID, downloadedSoftware, false);
        }
        /// <summary>
        /// 下载完成后安装
        /// </summary>
        private void DownloadedInstall()
        {
            // Invoke is called without an InvokeRequired check, so it runs inline on the UI thread
            // and needs the control's handle to exist, which is why DownLoad creates it.
            downloadedSoftware.SoftStatus = SoftStatus.Installing;

            this.Invoke(new MethodInvoker(() =>
            {
                btnStop.Visible = false;
                btnStart.Visible = false;
                progressBar.Visible = false;
                SetInstallButtonEnable(InstallStatus.Installing);
            }));
            Logging.WriteLog("Download Successed ", "General", 2);
            DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), downloadedSoftware.SoftwareID, downloadedSoftware, false);
            Logging.WriteLog("Install Start ", "General", 2);
            string sErrorMessage = string.Empty;
            // The package at SavePath is unpacked next to it, and CheckType may replace
            // SoftwareType based on that folder, taking the current value as input, before the
            // type selects how setup is started.
            bool blnUncompressZipFile = FileHelper.UnCompressZipFile(downloadedSoftware.SavePath, out sErrorMessage);
            string directoryPath = FileHelper.GetDirectoryPath(downloadedSoftware.SavePath);
            downloadedSoftware.SoftwareType = FileHelper.CheckType(directoryPath, downloadedSoftware.SoftwareType);
            if (blnUncompressZipFile)
            {
                int resultCode = 0;
                // For type "2" the setup program name comes from the widget info in the folder and
                // is started with "-s"; the other overload gets only the folder.
                if (downloadedSoftware.SoftwareType == "2")
                {
                    WidgetInfo widgetInfo = XMLHelper.GetWidgetInfo(directoryPath);
                    resultCode = ProcessHelper.StartProcess(directoryPath, widgetInfo.SetupExeName, new EventHandler(OnProcessExited), "-s");
                }
                else
                {
                    resultCode = ProcessHelper.StartProcess(directoryPath, new EventHandler(OnProcessExited));
                }

                // -1 means the start failed; any other value is used as the process ID key in
                // RunningProcessList, mapped to SoftwareID, until OnProcessExited removes it.
                if (resultCode == -1)
                {
                    downloadedSoftware.SoftStatus = SoftStatus.InstallFailed;
                    this.SetInstallButtonEnable(InstallStatus.NotInstall);
                    Logging.WriteLog("Install Failed ", "General", 2);
                    DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), downloadedSoftware.SoftwareID, downloadedSoftware, false);
                }
                else
                {
                    SoftwareCollection.RunningProcessList.Add(resultCode, downloadedSoftware.SoftwareID);
                }
            }
            else
            {
                // When unpacking fails the status and button are reset, but nothing is logged or
                // saved here, unlike the -1 branch above.
                downloadedSoftware.SoftStatus = SoftStatus.InstallFailed;
                this.SetInstallButtonEnable(InstallStatus.NotInstall);
            }
        }
        #endregion

        #region"控件处理"
        /// <summary>
        /// Fills labels, tags, icon, version and progress; everything runs in one try, so an
        /// exception stops the remaining steps and is passed to ExceptionHandler.
        /// </summary>
        private void BindingData()
        {
            if (downloadedSoftware != null)
            {
                try
                {
                    this.lblName.Text = downloadedSoftware.SoftwareName;
                    this.lblName.Font = new Font("Microsoft YaHei", 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                    // An empty DownloadTime leaves the label blank; otherwise it is parsed by
                    // Convert.ToDateTime and shown as yyyy.MM.dd.
                    lblDownloadedDate.Text = string.IsNullOrEmpty(downloadedSoftware.DownloadTime) ? string.Empty : Convert.ToDateTime(downloadedSoftware.DownloadTime).ToString("yyyy.MM.dd"); ;
                    this.btnInstall.Tag = downloadedSoftware.SoftwareID + "," + Index;
                    this.picbImage.Tag = downloadedSoftware.SoftwareID;
                    this.lblName.Tag = downloadedSoftware.SoftwareID;
                    btnStop.Visible = false;
                    //添加图标

                    if (string.IsNullOrEmpty(downloadedSoftware.SoftwareURL))
                    {
                        // A missing URL is filled in from the ID here, since Start later derives
                        // SavePath from it.
                        downloadedSoftware.SoftwareURL = FileHelper.GetSoftURL(downloadedSoftware.SoftwareID);
                    }
                    downloadedSoftware.IconLocalPath = FileHelper.GetDownloadIconPath(downloadedSoftware.IconPath);
                    // The icon is cached on disk: if the file is missing it is downloaded and then
                    // loaded. A file that fails to load is replaced by the default image and
                    // deleted, so a later bind downloads it again.
                    if (!File.Exists(downloadedSoftware.IconLocalPath))
                    {
                        DownloadImageHelper.DownloadFileAsync(downloadedSoftware.IconPath, downloadedSoftware.IconLocalPath,
                          (s, e) =>
                          {
                              try
                              {
                                  picbImage.Image = new Bitmap(downloadedSoftware.IconLocalPath);
                              }
                              catch (Exception)
                              {
                                  picbImage.Image = Resources.Appshop64;
                                  File.Delete(downloadedSoftware.IconLocalPath);
                              }
                          }
                            );
                    }
                    else
                    {
                        try
                        {
                            picbImage.Image = new Bitmap(downloadedSoftware.IconLocalPath);
                        }
                        catch (Exception)
                        {
                            picbImage.Image = Resources.Appshop64;
                            File.Delete(downloadedSoftware.IconLocalPath);
                        }
                    }
                    //重新获取软件信息，获取版本号
                    if (string.IsNullOrEmpty(downloadedSoftware.Version))
                    {
                        // A missing version is fetched from the service synchronously while the
                        // row is being built.
                        ServiceProxy.ServiceProxy DownLoadProxy = new ServiceProxy.ServiceProxy();
                        string xml = DownLoadProxy.GetUserDownloaded(downloadedSoftware.SoftwareID);
                        DownloadedSoftware softs = DownloadedSoftXMLHelper.XMLToEntityDownloadedSoft(xml);
                        downloadedSoftware.Version = softs.Version;
                    }
                    // The initial bar position comes from the saved file at SavePath measured
                    // against SoftwareSize.
                    progressBar.Value = FileHelper.CalculateProgress(downloadedSoftware.SavePath, downloadedSoftware.SoftwareSize);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException("BindingData", ex, "UI Policy");
                }
            }
        }
        /// <summary>
        /// Requires a logged-in user. A SavePath is derived from the URL only when none is stored.
        /// The Downloading status is saved before the helper starts.
        /// </summary>
        private void Start(object sender, EventArgs e)
        {
            if (!UserHelper.CheckUserLogin())
                return;
            if (string.IsNullOrEmpty(downloadedSoftware.SavePath))
            {
                if (string.IsNullOrEmpty(downloadedSoftware.SavePath) || !File.Exists(downloadedSoftware.SavePath))
                {
                    downloadedSoftware.SavePath = FileHelper.GetSavePath(downloadedSoftware.SoftwareURL);
                }
            }
            this.blDownloading = true;
            this.btnStart.Visible = false;
            this.btnStop.Visible = true;
            this.progressBar.Visible = true;
            downloadedSoftware.SoftStatus = SoftStatus.Downloading;
            DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), downloadedSoftware.SoftwareID, downloadedSoftware, false);

            downloadHelper.Start();
        }
        /// <summary>
        /// Does nothing unless downloading; the label and status changes come later from the
        /// helper's Paused state event.
        /// </summary>
        public void Stop(object sender, EventArgs e)
        {
            if (blDownloading)
            {
                downloadHelper.Pause();
            }
        }
        /// <summary>
        /// 下载，可选择下载后安装
        /// </summary>
        /// <param name="install">下载完成后是否安装</param>
        public void DownLoad(bool install)
        {
            //安装状态中，如果要自动安装则需要更改为正在下载
            if (!IsHandleCreated)
            {
                // Forcing the handle lets Invoke in DownloadedInstall and SetInstallButtonEnable
                // work even for a row that was never shown.
                CreateHandle();
            }
            this.SetInstallButtonEnable(Entity.Enum.InstallStatus.Installing);
            this.Start(null, null);
            // Set after Start returns; the completion handler reads it only when the download
            // finishes.
            installAfterDownloaded = install;
        }
        private void SetControlsStyle()
        {
            // Sets the status-driven visibility and button image first, then the border, colors,
            // localized Start/Stop texts and the 59-pixel row height.
            ChangeControlsStatus();
            Color borderColor = Color.FromArgb(200, 200, 200);
            pnlLineTop.Height = 1;
            pnlLineTop.BackColor = borderColor;
            pnlLineBottom.Height = 1;
            pnlLineBottom.BackColor = borderColor;
            pnlLineLeft.Width = 1;
            pnlLineLeft.BackColor = borderColor;
            pnlLineRight.Width = 1;
            pnlLineRight.BackColor = borderColor;

            BackColor = Color.FromArgb(CommonValue.COLOR_BACKGROUND, CommonValue.COLOR_BACKGROUND, CommonValue.COLOR_BACKGROUND);
            btnStart.Text = LanguageHelper.RetrieveValue("UserControl_APP_DownloadStart");
            btnStop.Text = LanguageHelper.RetrieveValue("UserControl_APP_DownloadStop");

            this.Height = 59;
        }

        private void SetInstallButtonEnable(InstallStatus status)
        {
            // Any thread may call this; the image swap always happens on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    this.SetInstallStatus(status);
                }));
            }
            else
            {
                this.SetInstallStatus(status);
            }
        }
        private void SetInstallStatus(InstallStatus status)
        {
            try
            {
                // Each call loads a new bitmap from ButtonImagePath and disposes the replaced one
                // afterwards. Only "en-US" picks the _en files; any other language gets the
                // default ones. Error and unknown values look and act like NotInstall. If loading
                // fails the exception is handled and the earlier image stays.
                Image oldImage = this.btnInstall.Image;
                string lang = LocalCodeInfo.LocalLanguage;
                switch (status)
                {
                    case InstallStatus.NotInstall:
                        if (lang == "en-US")
                        {
                            this.btnInstall.Image = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "setup_en.png"));
                        }
                        else
                        {
                            this.btnInstall.Image = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "setup.jpg"));
                        }
                        btnInstall.Enabled = true;
                        btnInstall.Cursor = Cursors.Hand;
                        break;
                    case InstallStatus.Installing:
                        if (lang == "en-US")
                        {
                            this.btnInstall.Image = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "Installing_en.jpg"));
                        }
                        else
                        {
                            this.btnInstall.Image = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "Installing.gif"));
                        }
                        btnInstall.Enabled = false;
                        btnInstall.Cursor = Cursors.Default;
                        break;
                    case InstallStatus.InstallSucceed:
                        if (lang == "en-US")
                        {
                            this.btnInstall.Image = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "Installed_b_en.png"));
                        }
                        else
                        {
                            this.btnInstall.Image = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "Installed.jpg"));
                        }
                        this.btnInstall.Enabled = false;
                        this.btnInstall.Cursor = Cursors.Default;
                        break;
                    case InstallStatus.Error:
                    default:
                        if (lang == "en-US")
                        {
                            this.btnInstall.Image = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "setup_en.png"));
                        }
                        else
                        {
                            this.btnInstall.Image = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "setup.jpg"));
                        }
                        btnInstall.Enabled = true;
                        btnInstall.Cursor = Cursors.Hand;
                        break;
                }
                if (oldImage != null && oldImage != this.btnInstall.Image) oldImage.Dispose();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("SetInstallStatus", ex, "UI Policy");
            }
        }

        private void ChangeControlsStatus()
        {

            // BaseStatus, and InstallFailed, Installing or DownloadSucceed, hide the download
            // controls and offer the enabled install button; InstallSucceed shows the disabled
            // installed image. Any other status, such as Downloading or DownloadPaused, shows
            // Start and the bar with the disabled Installing image; because blDownloading starts
            // false, a row loaded as Downloading shows Start rather than Stop.
            if (downloadedSoftware.SoftStatus == SoftStatus.BaseStatus)
            {
                this.btnStart.Visible = false;
                this.btnStop.Visible = false;
                this.progressBar.Visible = false;
                this.SetInstallButtonEnable(Entity.Enum.InstallStatus.NotInstall);
            }
            else if (downloadedSoftware.SoftStatus == SoftStatus.InstallSucceed)
            {
                this.btnStart.Visible = false;
                this.btnStop.Visible = false;
                this.progressBar.Visible = false;
                this.SetInstallButtonEnable(Entity.Enum.InstallStatus.InstallSucceed);
            }
            else if (downloadedSoftware.SoftStatus == SoftStatus.InstallFailed || downloadedSoftware.SoftStatus == SoftStatus.Installing || downloadedSoftware.SoftStatus == SoftStatus.DownloadSucceed)
            {
                this.btnStart.Visible = false;
                this.btnStop.Visible = false;
                this.progressBar.Visible = false;
                this.SetInstallButtonEnable(Entity.Enum.InstallStatus.NotInstall);
            }
            else
            {
                this.btnStart.Visible = true;
                this.btnStop.Visible = false;
                this.progressBar.Visible = true;
                this.SetInstallButtonEnable(Entity.Enum.InstallStatus.Installing);
            }
        }
        #endregion



    }
}
