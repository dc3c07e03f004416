/*
 * Shows one downloaded software entry (icon, name, download date) and runs its update: it
 * downloads through a DownloadHelper, unzips the file, starts the installer and writes each status
 * change to the local XML record. Assigning DataSource calls BindingData, which creates the helper
 * and wires its events; the Update picture box or the Start label then begins the download, the
 * completion handler unpacks and launches a process, and OnProcessExited decides the final status.
 * The handlers share dataSource and blDownloading, and change them from both UI clicks and helper
 * callbacks. ChangeSoftwareStatus moves status display onto the UI thread before
 * ChangeControlsStyleFromStatus swaps the button image and visibility. DataSource must be set to a
 * non-null value before any button is clicked, because the click handlers use downloadHelper and
 * dataSource without checks.
 */
namespace Evritra.MelneVo.Common.Controls
{
    #region Using Namespaces

    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using Evritra.MelneVo.Common.Collections;
    using Evritra.MelneVo.Common.Utils;
    using Evritra.MelneVo.Entity;
    using Evritra.MelneVo.Entity.Enum;
    using Evritra.MelneVo.ServiceProxy;
    using Evritra.MelneVo.Common.CustomEventArgs;

    #endregion

    public partial class UpdateDataControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Backing value for ControlWidth; it is only read back through that property and does not
        /// affect layout until the setter runs.
        /// </summary>
        private int width = 400;
        /// <summary>
        /// True from a Start or Update click until a pause, a reconnect wait or download
        /// completion; btnStop_Click only pauses when it is true.
        /// </summary>
        private bool blDownloading;

        /// <summary>
        /// Created anew in BindingData each time a non-null DataSource is assigned; until then it
        /// is null.
        /// </summary>
        private DownloadHelper downloadHelper;

        /// <summary>
        /// The shared record that every handler mutates; its UpdateSoftStatues is the value
        /// persisted with SynchroLocalXmlFile and drawn by ChangeSoftwareStatus.
        /// </summary>
        private DownloadedSoftware dataSource;

        #endregion

        #region Constructors

        public UpdateDataControl()
        {
            // Must run first, because SetControlsStyle and the lines below touch controls that
            // InitializeComponent creates.
            this.InitializeComponent();

            this.SetControlsStyle();
            picImage.SizeMode = PictureBoxSizeMode.Zoom;
            btnUpdate.Text = LanguageHelper.RetrieveValue("UserControl_Update_UpdateButton");
            btnStart.Click += this.btnStart_Click;
            btnStop.Click += this.btnStop_Click;
            // Update click: after the login check it shows Stop, marks the record Updating, fills
            // SavePath on the same record object that was passed to DownloadHelper, starts the
            // download, then persists and redraws.
            this.btnUpdate.Click += (obj, e) =>
            {
                if (!UserHelper.CheckUserLogin())
                {
                    return;
                }

                this.btnStart.Visible = false;
                this.btnStop.Visible = true;
                this.dataSource.UpdateSoftStatues = SoftStatus.Updating;
                this.blDownloading = true;

                dataSource.SavePath = FileHelper.GetSavePathForUpgrade(this.dataSource.SoftwareURL);

                this.downloadHelper.Start();
                DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);
                // Updating has no case in ChangeControlsStyleFromStatus, so the defaults apply:
                // the plain update image is shown and the Update button is disabled, which blocks
                // a second click while downloading.
                this.ChangeSoftwareStatus(this.dataSource.UpdateSoftStatues);
            };
        }

        #endregion

        #region Event

        /// <summary>
        /// Raised when picImage or lblName is clicked, with the clicked control as sender; both
        /// controls carry the SoftwareID in their Tag, set in BindingData.
        /// </summary>
        public event EventHandler TurnToDetailEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Only reads and writes the flag; setting it changes no controls, but it decides whether
        /// btnStop_Click pauses.
        /// </summary>
        public bool Downloading
        {
            get
            {
                return this.blDownloading;
            }
            set
            {
                this.blDownloading = value;
            }
        }

        /// <summary>
        /// Same field as DataSource, but the setter does not call BindingData, so no helper is
        /// created and no controls are updated.
        /// </summary>
        public DownloadedSoftware DownloadedSoftware
        {
            get
            {
                return this.dataSource;
            }
            set
            {
                this.dataSource = value;
            }
        }
        /// <summary>
        /// Assigns first and then binds, so BindingData can read this.dataSource; assigning null
        /// clears the field and BindingData then does nothing.
        /// </summary>
        public DownloadedSoftware DataSource
        {
            get
            {
                return this.dataSource;
            }
            set
            {
                this.dataSource = value;
                this.BindingData(value);
            }
        }

        /// <summary>
        /// Setting this also resizes the control to the given width and a fixed height of 150.
        /// </summary>
        public int ControlWidth
        {
            get { return width; }
            set
            {
                width = value;
                this.Size = new Size(value, 150);
            }
        }

        /// <summary>
        /// Shows or hides the one-pixel top border panel.
        /// </summary>
        public bool TopLineVisible
        {
            get { return pnlLineTop.Visible; }
            set { pnlLineTop.Visible = value; }
        }

        /// <summary>
        /// Shows or hides the one-pixel bottom border panel.
        /// </summary>
        public bool BottomLineVisible
        {
            get { return pnlLineBottom.Visible; }
            set { pnlLineBottom.Visible = value; }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Builds the download helper and its event wiring, loads the icon, fills the labels,
        /// fetches a missing version, restores progress and redraws the stored status.
        /// </summary>
        private void BindingData(DownloadedSoftware software)
        {
            if (software != null)
            {
                // this.dataSource is the same object as software here, because the DataSource
                // setter assigns it before calling this method.
                this.downloadHelper = new DownloadHelper(this.dataSource);
                this.downloadHelper.OnExceptionOccuredEvent += this.OnExceptionOccuredEvent;
                this.downloadHelper.OnProgressChangedEvent += this.downloadHelper_OnProgressChangedEvent;
                this.downloadHelper.OnDownloadStateChangedEvent += this.OnDownloadStateChangedEvent;
                // Completion handler: clears the downloading flag, then either fails at once when
                // no file exists at SavePath, or marks Installing, unzips and launches the
                // installer; each failure branch persists InstallFailed and returns.
                this.downloadHelper.OnDownloadCompletedEvent += () =>
                {
                    this.blDownloading = false;

                    if (!File.Exists(this.dataSource.SavePath))
                    {
                        this.dataSource.UpdateSoftStatues = SoftStatus.InstallFailed;
                        DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);
                        this.ChangeSoftwareStatus(this.dataSource.UpdateSoftStatues);
                        return;
                    }

                    this.dataSource.UpdateSoftStatues = SoftStatus.Installing;
                    DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);
                    this.ChangeSoftwareStatus(this.dataSource.UpdateSoftStatues);
                    ///这里说明文件已经存在，直接解压安装
                    string directory;
                    // The unzip output directory only reports success here; the next line replaces
                    // it with the folder that contains SavePath.
                    bool isSuccess = FileHelper.UnCompressZipFile(this.dataSource.SavePath, out directory);
                    if (!isSuccess)
                    {
                        this.dataSource.UpdateSoftStatues = SoftStatus.InstallFailed;
                        this.ChangeSoftwareStatus(this.dataSource.UpdateSoftStatues);

                        Logging.WriteLog("Install Failed ", "General", (int)LogLevel.Exception);
                        DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);
                        return;
                    }
                    directory = FileHelper.GetDirectoryPath(this.dataSource.SavePath);
                    // CheckType inspects the unpacked folder and the current type, and its result
                    // replaces SoftwareType before the branch below reads it.
                    this.dataSource.SoftwareType = FileHelper.CheckType(directory, this.dataSource.SoftwareType);
                    int id = 0;
                    // SoftwareType is held as text, so it is compared with the Widget enum's
                    // integer value rendered as a string.
                    if (this.dataSource.SoftwareType == ((int)CategoryType.Widget).ToString())
                    {
                        //start the setup exe directly
                        WidgetInfo info = XMLHelper.GetWidgetInfo(directory);
                        // Widgets are started through the setup executable named in the folder's
                        // widget info, with the "-s" argument; both branches register
                        // OnProcessExited as the exit callback.
                        id = ProcessHelper.StartProcess(directory, info.SetupExeName, this.OnProcessExited,"-s");
                    }
                    else
                    {
                        id = ProcessHelper.StartProcess(directory, this.OnProcessExited);
                    }
                    // StartProcess returns -1 when no process was started; any other value is
                    // treated as a process id.
                    if (id == -1)
                    {
                        this.dataSource.UpdateSoftStatues = SoftStatus.InstallFailed;
                        this.ChangeSoftwareStatus(this.dataSource.UpdateSoftStatues);
                        DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);

                        Logging.WriteLog("Install Failed ", "General", (int)LogLevel.Exception);
                        return;
                    }
                    // Maps the running installer's process id to the software id; OnProcessExited
                    // removes the entry by the same id.
                    SoftwareCollection.RunningProcessList.Add(id, this.dataSource.SoftwareID);
                };

                // The icon is cached at a local path; when no file is there it is downloaded
                // asynchronously and shown when the download callback runs.
                software.IconLocalPath = FileHelper.GetDownloadIconPath(software.IconPath);
                if (!File.Exists(software.IconLocalPath))
                {
                    DownloadImageHelper.DownloadFileAsync(software.IconPath, software.IconLocalPath, (s, e) =>
                        {
                            try
                            {
                                this.picImage.Image = new Bitmap(software.IconLocalPath);
                            }
                            catch (Exception)
                            {
                                // A file that cannot be loaded as a bitmap is replaced by the
                                // bundled icon and deleted, so the next binding downloads it
                                // again.
                                this.picImage.Image = Properties.Resources.Appshop64;
                                File.Delete(software.IconLocalPath);
                            }
                        });
                }
                else
                {
                    try
                    {
                        this.picImage.Image = new Bitmap(software.IconLocalPath);

                    }
                    catch (Exception)
                    {
                        this.picImage.Image = Properties.Resources.Appshop64;
                        File.Delete(software.IconLocalPath);
                    }
                }
                // The font is set in code on every bind rather than in the designer layout.
                this.lblName.Text = software.SoftwareName;
                this.lblName.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular,
                   System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                this.btnUpdate.Tag = software;
                this.picImage.Tag = this.dataSource.SoftwareID;
                this.lblName.Tag = this.dataSource.SoftwareID;
                // An empty DownloadTime gives an empty label; otherwise the text is parsed with
                // Convert.ToDateTime and shown in year.month.day form with dots.
                this.lblDate.Text = string.IsNullOrEmpty(this.dataSource.DownloadTime) ? string.Empty : Convert.ToDateTime(this.dataSource.DownloadTime).ToString("yyyy.MM.dd");


                // When the stored record has no version, binding blocks on a service call and
                // copies only the Version from the returned XML.
                if (string.IsNullOrEmpty(software.Version))
                {
                    ServiceProxy proxy = new ServiceProxy();
                    string xml = proxy.GetUserDownloaded(software.SoftwareID);
                    DownloadedSoftware softInfo = DownloadedSoftXMLHelper.XMLToEntityDownloadedSoft(xml);
                    software.Version = softInfo.Version;
                }
                // Restores the bar from whatever FileHelper.CalculateProgress derives from the
                // partial file at SavePath and the expected SoftwareSize.
                this.progressBar.Value = FileHelper.CalculateProgress(this.dataSource.SavePath, this.dataSource.SoftwareSize);

                // A stored InstallFinish is shown as InstallFailed when bound; InstallFailed
                // enables the Update button with a hand cursor, so the user can update again.
                if (dataSource.UpdateSoftStatues == SoftStatus.InstallFinish)
                {
                    dataSource.UpdateSoftStatues = SoftStatus.InstallFailed;
                }
                this.ChangeSoftwareStatus(this.dataSource.UpdateSoftStatues);
            }
        }

        /// <summary>
        /// Exit callback from ProcessHelper; sender is the exited Process, whose Id is the key
        /// added to RunningProcessList in the completion handler.
        /// </summary>
        private void OnProcessExited(object sender, EventArgs e)
        {
            SoftwareCollection.RunningProcessList.Remove((sender as Process).Id);
            string directory = FileHelper.GetDirectoryPath(this.dataSource.SavePath);
            // Whether the install counts as done is decided by InstalledHelper, not by the process
            // exit code.
            if (InstalledHelper.IntallOrNot(dataSource))
            {
                this.dataSource.UpdateSoftStatues = SoftStatus.InstallFinish;
                DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);
                this.ChangeSoftwareStatus(this.dataSource.UpdateSoftStatues);
                // The server notification follows the local persist and redraw; if it throws, the
                // error is only logged and the local InstallFinish status stays.
                try
                {
                    ServiceProxy proxy = new ServiceProxy();
                    proxy.UpdateDownloadID(this.dataSource.SoftwareID, User.CurrentUser.ID);
                }
                catch (Exception ex)
                {
                    Logging.WriteLog(ex.Message, "General", (int)LogLevel.Exception);
                }
            }
            else
            {
                // Any install not detected after the process exits is persisted and shown as
                // InstallFailed.
                this.dataSource.UpdateSoftStatues = SoftStatus.InstallFailed;
                DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);
                this.ChangeSoftwareStatus(this.dataSource.UpdateSoftStatues);
            }
        }

        /// <summary>
        /// Draws the grey one-pixel borders, loads the localized Start and Stop texts, sets
        /// background and height, and forwards icon and name clicks to TurnToDetailEvent; any
        /// exception goes to ExceptionHandler instead of out of the constructor.
        /// </summary>
        private void SetControlsStyle()
        {
            try
            {
                var linecolor = Color.FromArgb(200, 200, 200);
                this.pnlLineTop.Height = 1;
                this.pnlLineTop.BackColor = linecolor;
                this.pnlLineBottom.Height = 1;
                this.pnlLineBottom.BackColor = linecolor;
                this.pnlLineLeft.Width = 1;
                this.pnlLineLeft.BackColor = linecolor;
                this.pnlLineRight.Width = 1;
                this.pnlLineRight.BackColor = linecolor;

                this.btnStart.Text = LanguageHelper.RetrieveValue("UserControl_APP_DownloadStart");
                this.btnStop.Text = LanguageHelper.RetrieveValue("UserControl_APP_DownloadStop");
                this.BackColor = Color.FromArgb(CommonValue.COLOR_BACKGROUND, CommonValue.COLOR_BACKGROUND, CommonValue.COLOR_BACKGROUND);
                // This height of 59 matches the designer size; ControlWidth later overrides it
                // with 150.
                this.Height = 59;

                this.picImage.Click += (obj, e) =>
                {
                    if (TurnToDetailEvent != null)
                    {
                        TurnToDetailEvent(obj, e);
                    }
                };
                this.lblName.Click += (obj, e) =>
                {
                    if (TurnToDetailEvent != null)
                    {
                        TurnToDetailEvent(obj, e);
                    }
                };
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("SetControlsStyle", ex, "UI Policy");
            }
        }

        /// <summary>
        /// Start or resume: sets the flag and button state, marks the record Updating, persists it,
        /// and only then starts the helper.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (!UserHelper.CheckUserLogin())
            {
                return;
            }

            this.blDownloading = true;
            this.btnStart.Visible = false;
            this.btnStop.Visible = true;
            this.dataSource.UpdateSoftStatues = SoftStatus.Updating;
            this.ChangeSoftwareStatus(this.dataSource.UpdateSoftStatues);
            DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);
            this.downloadHelper.Start();
        }

        /// <summary>
        /// Public and also called with null arguments by OnExceptionOccuredEvent; it only asks the
        /// helper to pause, and the button reset happens when the helper reports DownloadPaused.
        /// </summary>
        public void btnStop_Click(object sender, EventArgs e)
        {
            if (this.blDownloading)
            {
                this.downloadHelper.Pause();
            }
        }

        /// <summary>
        /// Invoke is used without an InvokeRequired check, so the call always goes through the
        /// control's handle; the progress is cut to int and must lie within the bar's Minimum and
        /// Maximum, or setting Value throws.
        /// </summary>
        private void downloadHelper_OnProgressChangedEvent(object sender, DownloadEventArgs e)
        {
            this.Invoke(new MethodInvoker
            (() =>
            {
                progressBar.Value = (int)e.Progress;
            }));
        }

        /// <summary>
        /// The same three state branches run either directly or inside Invoke, depending on the
        /// calling thread.
        /// </summary>
        private void OnDownloadStateChangedEvent(object sender, DownloadEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    // Storage overflow hides Start, Stop and the bar but leaves the status and
                    // flag as they are.
                    if (e.State == DownloadState.StorageOverflow)
                    {
                        btnStart.Visible = false;
                        btnStop.Visible = false;
                        progressBar.Visible = false;

                    }
                    // A pause resets the flag and buttons and persists DownloadPaused, but does
                    // not call ChangeSoftwareStatus, so the Update button image stays as it was.
                    if (e.State == DownloadState.DownloadPaused)
                    {
                        btnStart.Visible = true;
                        btnStop.Visible = false;
                        this.dataSource.UpdateSoftStatues = SoftStatus.DownloadPaused;
                        this.blDownloading = false;
                        DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);
                    }
                    // Waiting to reconnect is recorded as DownloadPaused and also redrawn:
                    // ChangeControlsStyleFromStatus then shows Start, shows the bar, uses the
                    // updating image and disables Update.
                    if (e.State == DownloadState.WaitingForReconnect)
                    {
                        this.blDownloading = false;
                        btnStart.Visible = true;
                        btnStop.Visible = false;
                        this.dataSource.UpdateSoftStatues = SoftStatus.DownloadPaused;
                        this.ChangeSoftwareStatus(this.dataSource.UpdateSoftStatues);
                        DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);
                    }
                
                }
                ));
                return;
            }

            if (e.State == DownloadState.StorageOverflow)
            {
                btnStart.Visible = false;
                btnStop.Visible = false;
                progressBar.Visible = false;

            }
            if (e.State == DownloadState.DownloadPaused)
            {
                btnStart.Visible = true;
                btnStop.Visible = false;
                this.dataSource.UpdateSoftStatues = SoftStatus.DownloadPaused;
                this.blDownloading = false;
                DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);
            }
            if (e.State == DownloadState.WaitingForReconnect)
            {
                this.blDownloading = false;
                btnStart.Visible = true;
                btnStop.Visible = false;
                this.dataSource.UpdateSoftStatues = SoftStatus.DownloadPaused;
                this.ChangeSoftwareStatus(this.dataSource.UpdateSoftStatues);
                DownloadedSoftXMLHelper.SynchroLocalXmlFile(User.CurrentUser.ID, HardwareHelper.GetLocalMac(), this.dataSource.SoftwareID, this.dataSource, false);
            }
        }

        /// <summary>
        /// A download error pauses through btnStop_Click on the UI thread and then logs;
        /// btnStop_Click only pauses if blDownloading is still true.
        /// </summary>
        private void OnExceptionOccuredEvent(object sender, DownloadEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    this.btnStop_Click(null, null);
                }));
            }
            else
            {
                this.btnStop_Click(null, null);
            }
            Logging.WriteLog("Download Failed", "General", (int)LogLevel.Exception);
        }

        /// <summary>
        /// Marshals the redraw onto the UI thread, since status changes also come from helper and
        /// process-exit callbacks.
        /// </summary>
        private void ChangeSoftwareStatus(SoftStatus status)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    this.ChangeControlsStyleFromStatus(status);
                }));
                return;
            }

            this.ChangeControlsStyleFromStatus(status);
        }

        /// <summary>
        /// Starts from defaults (the plain update image, a default cursor and a disabled button),
        /// lets the switch override them, then loads the image from disk.
        /// </summary>
        private void ChangeControlsStyleFromStatus(SoftStatus status)
        {
            try
            {
                string imagePath = string.Empty;
                bool enableUpdate = false;
                this.btnUpdate.Cursor = Cursors.Default;
                // With a language code such as en, the default image path is the ButtonImagePath
                // folder joined with update_en.jpg.
                imagePath = Path.Combine(CommonValue.ButtonImagePath, "update_" + LocalCodeInfo.LocalLanguage + ".jpg");
                switch (status)
                {
                    case SoftStatus.DownloadBegin:
                        this.btnStart.Visible = false;
                        this.btnStop.Visible = true;
                        this.progressBar.Visible = true;
                        imagePath = Path.Combine(CommonValue.ButtonImagePath,
                                                 "updating_" + LocalCodeInfo.LocalLanguage + ".jpg");
                        break;
                    case SoftStatus.DownloadPaused:
                        this.btnStart.Visible = true;
                        this.btnStop.Visible = false;
                        this.progressBar.Visible = true;

                        imagePath = Path.Combine(CommonValue.ButtonImagePath,
                                                 "updating_" + LocalCodeInfo.LocalLanguage + ".jpg");
                        break;
                    // Downloading shows Start and hides Stop, the same visibility as
                    // DownloadPaused.
                    case SoftStatus.Downloading:
                        this.btnStart.Visible = true;
                        this.btnStop.Visible = false;
                        this.progressBar.Visible = true;
                        imagePath = Path.Combine(CommonValue.ButtonImagePath,
                                                 "updating_" + LocalCodeInfo.LocalLanguage + ".jpg");
                        break;
                    case SoftStatus.Installing:
                        this.btnStop.Visible = false;
                        this.btnStart.Visible = false;
                        this.progressBar.Visible = false;
                        imagePath = Path.Combine(CommonValue.ButtonImagePath,
                                                 "updating_" + LocalCodeInfo.LocalLanguage + ".jpg");
                        break;
                    // InstallFailed and Downloadable are the only statuses that enable the Update
                    // button.
                    case SoftStatus.InstallFailed:
                        this.btnStop.Visible = false;
                        this.btnStart.Visible = false;
                        this.progressBar.Visible = false;
                        enableUpdate = true;
                        this.btnUpdate.Cursor = Cursors.Hand;   
                        break;
                    case SoftStatus.Downloadable:
                        this.btnStop.Visible = false;
                        this.btnStart.Visible = false;
                        this.progressBar.Visible = false;
                        enableUpdate = true;
                        this.btnUpdate.Cursor = Cursors.Hand;
                        break;
                    // InstallFinish changes only the image; the visibility of Start, Stop and the
                    // bar is left as it was, and the button stays disabled.
                    case SoftStatus.InstallFinish:
                        imagePath = Path.Combine(CommonValue.ButtonImagePath, "updateed_" + LocalCodeInfo.LocalLanguage + ".jpg");
                        break;
                    // These statuses, and any status with no case such as Updating, keep the
                    // default image and a disabled button.
                    case  SoftStatus.InstallSucceed:
                        break;
                    case SoftStatus.InstallCancel:
                        break;
                    case SoftStatus.DetectBegin:
                        break;
                }
                // The new bitmap is assigned before the old one is disposed, so the picture box
                // never holds a disposed image; if loading the file throws, the catch skips the
                // Enabled update.
                Image oldImage = this.btnUpdate.Image;
                this.btnUpdate.Image = new Bitmap(imagePath);
                if (oldImage != null) oldImage.Dispose();
                this.btnUpdate.Enabled = enableUpdate;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("ChangeControlsStyleFromStatus", ex, "UI Policy");
            }
        }

        #endregion
    }
}
