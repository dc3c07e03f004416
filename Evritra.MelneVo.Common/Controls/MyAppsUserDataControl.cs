/*
 * Displays a titled list of downloaded software, one top-docked DownLoadedDataControl row per
 * entry in pnlContainer. Setting DataSource rebuilds every row after sorting the list by
 * DownloadTime, Add appends one row and Remove deletes one, each keeping dataSource, the panel's
 * controls and downLoadedDataControls aligned by position. Handlers on ImageClick are attached to
 * each row's InstallClick when the row is built. Height starts from ControlHeight taken from
 * global settings and grows by 59 pixels per row, or by one slot for the empty-list notice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Evritra.MelneVo.Common.Controls
{
    public partial class MyAppsUserDataControl : UserControl
    {
        /// <summary>
        /// Base height read once per instance from global settings; row heights are added on top of
        /// it.
        /// </summary>
        private int ControlHeight =GlobleVariables.SystemSettings.ControlHeight;
        private List<DownLoadedDataControl> downLoadedDataControls = new List<DownLoadedDataControl>();
        public MyAppsUserDataControl()
        {
            InitializeComponent();
            // Loads the title text and skin images and resets the height to ControlHeight.
            SetControlsStyle();
        }
        private List<Entity.DownloadedSoftware> dataSource;

        /// <summary>
        /// 数据源
        /// </summary>
        public List<Entity.DownloadedSoftware> DataSource
        {
            get { return dataSource; }
            set
            {
                // Old rows are removed from the panel and the row list first, so a null value
                // leaves both empty and the height unchanged.
                this.pnlContainer.Controls.Clear();
                downLoadedDataControls.Clear();
                dataSource = value;
                // Sort reorders the same list object in place before rows are built, so value[i]
                // in the loop below is the sorted entry and row i matches dataSource[i].
                Sort();
                if (value != null)
                {
                    for (int i = 0; i < value.Count; i++)
                    {
                        DownLoadedDataControl downLoaded = new DownLoadedDataControl(value[i],i);
                        downLoaded.Dock = DockStyle.Top;
                        // Only handlers subscribed to ImageClick at this moment are attached;
                        // subscribing later does not reach rows already built.
                        if (this.imageClick != null)
                        {
                            downLoaded.InstallClick += imageClick;
                        }
                        this.pnlContainer.Controls.Add(downLoaded);
                        downLoadedDataControls.Add(downLoaded);
                        // The control's width follows the row's width, so the last row decides it.
                        this.Width = downLoaded.Width;
                        this.Height += downLoaded.Height;
                        // The first row hides its bottom line, and only the last row shows its top
                        // line.
                        if (i == 0)
                        {
                            downLoaded.BottomLineVisible = false;
                        }
                        if (i == value.Count - 1)
                        {
                            downLoaded.TopLineVisible = true;
                        }
                        else
                        {
                            downLoaded.TopLineVisible = false;
                        }
                    }
                    // The final assignment replaces the height summed in the loop: an empty list
                    // shows a notice and gets ControlHeight + 59, while 4 entries give
                    // ControlHeight + 236.
                    if (value.Count == 0)
                    {
                        MessageControl mc = new MessageControl();
                        mc.Dock = DockStyle.Fill;
                        mc.Text = LanguageHelper.RetrieveValue("UserControl_APP_NoDataNotice");
                        this.pnlContainer.Controls.Add(mc);
                        this.Height = ControlHeight + 59;
                    }
                    else
                        this.Height = ControlHeight + value.Count * 59;
                }
            }
        }

        /// <summary>
        /// 下载文件的UserControl集合
        /// </summary>
        public List<DownLoadedDataControl> DownLoadedDataControls
        {
            get
            {
                return this.downLoadedDataControls;
            }
            set
            {
                this.downLoadedDataControls = value;
            }
        }
        private int width = 400;
        /// <summary>
        /// 控件宽度
        /// </summary>
        public int ControlWidth
        {
            get { return width; }
            // Setting ControlWidth also resets the height to 150.
            set { width = value; this.Size = new Size(value, 150); }
        }
        /// <summary>
        /// 添加下载的软件项
        /// </summary>
        /// <param name="item">下载完成的软件DownloadedSoftware</param>
        /// <param name="download">是否下载该软件的图标文件</param>
        /// <param name="install">下载完成后是否安装</param>
        public void Add(Entity.DownloadedSoftware item, bool download, bool install)
        {
            // A missing list is started fresh; an existing empty list still has the notice in the
            // panel, so it and its 59-pixel slot are removed before the first real row is added.
            if (dataSource == null)
            {
                dataSource = new List<Entity.DownloadedSoftware>();
            }
            //如果数据源为空时移除整个数据区
            else if (dataSource.Count == 0)
            {
                this.pnlContainer.Controls.Clear();
                this.Height -= 59;
            }
            dataSource.Add(item);
            DownLoadedDataControl control = new DownLoadedDataControl(item, this.Controls.Count);
            control.Dock = DockStyle.Top;
            control.BottomLineVisible = false;
            control.InstallClick += this.imageClick;
            this.pnlContainer.Controls.Add(control);
            downLoadedDataControls.Add(control);
            this.Width = control.Width;
            this.Height += control.Height;
            // When download is true the new row starts its own download and passes install on to
            // it.
            if (download)
            {
                control.DownLoad(install);
            }
        }

        /// <summary>
        /// 删除某一软件项（根据索引）
        /// </summary>
        /// <param name="index">要删除的索引</param>
        public void Remove(int index)
        {
            // A null or empty list, or an index at or past the end, throws with a localized
            // message; a negative index reaches RemoveAt, which throws
            // ArgumentOutOfRangeException. The height is not reduced here.
            if (dataSource == null || dataSource.Count == 0 || dataSource.Count <= index)
            {
                throw new Exception(LanguageHelper.RetrieveValue("System_ErrorMessage_BeyondIndex"));
            }
            dataSource.RemoveAt(index);
            // Removing by position relies on the panel holding exactly the rows, in dataSource
            // order.
            this.pnlContainer.Controls.RemoveAt(index);
            downLoadedDataControls.RemoveAt(index);
        }

        /// <summary>
        /// 删除某一软件项（根据软件项）
        /// </summary>
        /// <param name="item">要删除的软件项</param>
        public void Remove(Entity.DownloadedSoftware item)
        {
            if (dataSource == null || dataSource.Count == 0)
            {
                throw new Exception(LanguageHelper.RetrieveValue("System_ErrorMessage_BeyondIndex"));
            }
            for (int i = 0; i < dataSource.Count; i++)
            {
                Entity.DownloadedSoftware downloadedSoftware = dataSource[i];
                // Matching is by reference, so a different object with the same data is not
                // removed.
                if (object.ReferenceEquals(downloadedSoftware, item))
                {
                    dataSource.RemoveAt(i);
                    this.pnlContainer.Controls.RemoveAt(i);
                    downLoadedDataControls.RemoveAt(i);
                }
            }
        }

        private void SetControlsStyle()
        {
            try
            {
                lblMyappTitle.Text = LanguageHelper.RetrieveValue("UserControl_Update_UpdateDateTitle");
                lblMyappTitle.BackColor = Color.Transparent;
                pnlContainer.BackColor = Color.White;
                // Images are read from files under CommonValue.ButtonImagePath; if loading one
                // throws, the exception goes to ExceptionHandler and the remaining steps,
                // including the height reset, are skipped.
                pnlTitleLeft.BackgroundImage = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "TitleLeft.png"));
                pnlTitleMidle.BackgroundImage = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "TitleMidle.png"));
                pnlTitleRight.BackgroundImage = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "TitleRight.png"));
                pnlBottomLeft.BackgroundImage = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "LeftBottom.png"));
                pnlBottomRight.BackgroundImage = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "RightBottom.png"));
                pnlBottomMidle.Height = 1;
                pnlBottomMidle.BackColor = Color.FromArgb(200, 200, 200);
                this.Height = ControlHeight;
                this.BackColor = Color.FromArgb(CommonValue.COLOR_BACKGROUND, CommonValue.COLOR_BACKGROUND, CommonValue.COLOR_BACKGROUND);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("SetControlsStyle", ex, "UI Policy");
            }
        }
        /// <summary>
        /// Sorts ascending by the DownloadTime property, read by reflection and compared as
        /// DateTime; a null list is left alone.
        /// </summary>
        public void Sort()
        {
            if (dataSource == null)
            {
                return;
            }
            Reverser<Entity.DownloadedSoftware> reverser = new Reverser<Entity.DownloadedSoftware>(typeof(Entity.DownloadedSoftware), "DownloadTime",
                ReverserInfo.Direction.ASC, ReverserInfo.CompareType.DATETIME);
            dataSource.Sort(reverser);
        }     
    }
}
