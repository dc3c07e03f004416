/*
 * Lists downloaded software as a vertical stack of UpdateDataControl rows under a title bar
 * skinned from image files. Assigning DataSource clears the old rows, sorts the list in place by
 * download time and builds one row for each item, attaching ImageClick to each row. The list, the
 * container's controls and updateDataControls stay in the same index order, and both Remove
 * overloads depend on that when they delete one index from all three and shrink the height by that
 * row's height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Evritra.MelneVo.Entity;
using System.IO;

namespace Evritra.MelneVo.Common.Controls
{
    public partial class MyUpdateUserDataControl : UserControl
    {
        public delegate void SetButtonText();
        /// <summary>
        /// Read once at construction from the global settings; it is the height with no rows and
        /// the base for the height computed in DataSource.
        /// </summary>
        private int ControlHeight = GlobleVariables.SystemSettings.ControlHeight;
        private int width = 400;
        private List<DownloadedSoftware> dataSource;

        private List<UpdateDataControl> updateDataControls = new List<UpdateDataControl>();

        public MyUpdateUserDataControl()
        {
            this.InitializeComponent();
            this.SetControlsStyle();
        }

        void MyUpdateUserDataControl_Remove(object sender, EventArgs e)
        {
            // The sender is expected to be the DownloadedSoftware item itself; anything else
            // becomes null after the as-cast and reaches Remove as null.
            DownloadedSoftware soft = sender as DownloadedSoftware;
            this.Remove(soft);
        }

        /// <summary>
        /// 设置控件的显示样式
        /// </summary>
        private void SetControlsStyle()
        {
            // Any failure, such as a missing image file, goes to ExceptionHandler and the steps
            // after it are skipped, so the height and background color can stay unset.
            try
            {
                this.lblMyappTitle.Text = LanguageHelper.RetrieveValue("UserControl_Update_UpdateDateTitle");
                this.lblMyappTitle.BackColor = Color.Transparent;
                this.pnlTitleLeft.BackgroundImage = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "TitleLeft.png"));
                this.pnlTitleMidle.BackgroundImage = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "TitleMidle.png"));
                this.pnlTitleRight.BackgroundImage = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "TitleRight.png"));
                this.pnlBottomLeft.BackgroundImage = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "LeftBottom.png"));
                this.pnlBottomRight.BackgroundImage = new Bitmap(Path.Combine(CommonValue.ButtonImagePath, "RightBottom.png"));
                this.pnlBottomMidle.Height = 1;
                this.pnlBottomMidle.BackColor = Color.FromArgb(200, 200, 200);
                this.Height = this.ControlHeight;
                this.BackColor = Color.FromArgb(CommonValue.COLOR_BACKGROUND, CommonValue.COLOR_BACKGROUND, CommonValue.COLOR_BACKGROUND); 
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException("SetControlsStyle", e, "UI Policy");
            }

        }

        /// <summary>
        /// TurnToDetail事件
        /// </summary>
        public event EventHandler ImageClick;

        /// <summary>
        /// 绑定数据源
        /// </summary>
        public List<DownloadedSoftware> DataSource
        {
            get { return dataSource; }
            set
            {
                // Clearing the container and the row list and zeroing its height first means each
                // assignment starts an empty list instead of appending to the old rows.
                this.pnlContainer.Controls.Clear();
                this.updateDataControls.Clear();
                this.pnlContainer.Height = 0;
                this.dataSource = value;

                //排序
                this.Sort();

                if (value != null)
                {
                    for (int i = 0; i < value.Count; i++)
                    {
                        UpdateDataControl control = new UpdateDataControl();
                        control.DataSource = value[i];
                        control.Dock = DockStyle.Top;
           
                        // Only rows created while ImageClick already has a handler receive it; a
                        // handler added later reaches only the rows built by the next DataSource
                        // assignment.
                        if (this.ImageClick != null)
                        {
                            control.TurnToDetailEvent += this.ImageClick;
                        }
                        this.pnlContainer.Controls.Add(control);
                        this.updateDataControls.Add(control);
                        // Each row overwrites the width, so the last row's width is the one that
                        // remains.
                        this.Width = control.Width;
                        this.Height += control.Height;

                        // The first row hides its bottom line, and only the last row shows its top
                        // line; with a single item, both apply to the same row.
                        if (i == 0)
                        {
                            control.BottomLineVisible = false;
                        }
                        if (i == value.Count - 1)
                        {
                            control.TopLineVisible = true;
                        }
                        else
                        {
                            control.TopLineVisible = false;
                        }
                    }
                    // Replaces the running sum above with a fixed 59 per row; for example, three
                    // items give ControlHeight plus 177.
                    this.Height = this.ControlHeight + value.Count * 59;
                }
            }
        }

        public int ControlWidth
        {
            get { return this.width; }
            set
            {
                this.width = value;
                // Setting the width also resets the height to 150, whatever height DataSource
                // computed.
                this.Size = new Size(value, 150);
            }
        }

        /// <summary>
        /// 根据行索引移除数据项
        /// </summary>
        private void Remove(int index)
        {
            // An index past the end throws with a localized message; a negative index reaches
            // List.RemoveAt, which throws ArgumentOutOfRangeException before anything changes.
            if (this.dataSource == null || this.dataSource.Count == 0 || dataSource.Count <= index)
            {
                throw new Exception(LanguageHelper.RetrieveValue("System_ErrorMessage_BeyondIndex"));
            }
            this.dataSource.RemoveAt(index);
            this.Height -= this.pnlContainer.Controls[index].Height;
            this.pnlContainer.Controls.RemoveAt(index);
            this.updateDataControls.RemoveAt(index);
        }
        private void Remove(DownloadedSoftware item)
        {
            if (this.dataSource == null || this.dataSource.Count == 0)
            {
                throw new Exception(LanguageHelper.RetrieveValue("System_ErrorMessage_BeyondIndex"));
            }
            // Matches by reference, not by value, and removes from the three lists at the same
            // position.
            for (int i=0;i<this.dataSource.Count;i++)
            {
                DownloadedSoftware soft = this.dataSource[i];
                if (soft == item)
                {
                    this.dataSource.RemoveAt(i);
                    this.Height -= this.pnlContainer.Controls[i].Height;
                    this.pnlContainer.Controls.RemoveAt(i);
                    this.updateDataControls.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 更新数据控件
        /// </summary>
        public List<UpdateDataControl> UpdateDataControls
        {
            get { return updateDataControls; }
            set { updateDataControls = value; }
        }
        /// <summary>
        /// 排序方法
        /// </summary>
        public void Sort()
        {
            // The Reverser is built for the DownloadTime property, ascending, compared as dates,
            // and is passed to List.Sort as the comparer.
            Reverser<DownloadedSoftware> reverser = new Reverser<DownloadedSoftware>(typeof(DownloadedSoftware),
              "DownloadTime", ReverserInfo.Direction.ASC, ReverserInfo.CompareType.DATETIME);

            if (this.dataSource == null)
            {
                return;
            }

            // Sorts the assigned list object itself, so the caller's list is reordered as well; a
            // null list is left alone.
            this.dataSource.Sort(reverser);
            
        }
    }
}
