/*
 * Shows a borderless popup that lists the menu entries passed to the constructor and closes itself
 * as soon as it loses activation. On load it walks the entry tree depth-first, stacking one
 * MenuItemContent row per entry in the content panel, and then sizes the window from the number of
 * rows added. Only entries without a SubItem list get a click handler, which passes the clicked
 * row on to OnClickEvent subscribers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Evritra.MelneVo.Common.Controls;
using Evritra.MelneVo.Entity;

namespace Evritra.MelneVo.Common.CommonWindows
{
    /// <summary>
    /// 菜单类
    /// </summary>
    public partial class MenuPopupWindow : Form
    {
        /// <summary>
        /// Height bounds in pixels that ResetWindowSize clamps to.
        /// </summary>
        const int MAX_HEIGHT = 400;
        const int MIN_HEIGHT = 180;
        /// <summary>
        /// Running count of rows added, shared across the recursive AddMenuItem calls; it gives the
        /// next row's vertical slot and later the window height.
        /// </summary>
        int itemIndex;
        List<MenuItemEntity> listMenuItems;

        /// <summary>
        /// 点击菜单项事件
        /// </summary>
        public event EventHandler OnClickEvent;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MenuPopupWindow(List<MenuItemEntity> list)
        {            
            InitializeComponent();
            // The back color and TransparencyKey are the same color, so areas painted in it show
            // through and only the images and rows stay visible.
            this.BackColor = System.Drawing.Color.FromArgb(0,0,12);
            TransparencyKey = Color.FromArgb(0, 0, 12);
            listMenuItems = list;
        }

        /// <summary>
        /// 载入事件
        /// </summary>
        private void MenuPopupWindow_Load(object sender, EventArgs e)
        {           
            // Rows must be added first, because ResetWindowSize computes the height from
            // itemIndex.
            AddMenuItem(listMenuItems);
            ResetWindowSize();
        }

        private void AddMenuItem(List<MenuItemEntity> listMenuItems)
        {
            for (int i = 0; i < listMenuItems.Count; i++)
            {
                MenuItemEntity item = listMenuItems[i];

                MenuItemContent objContent = new MenuItemContent();
                // Each row sits 28 pixels below the previous one and 36 pixels in from the left,
                // e.g. the third row (itemIndex 2) is at y 56.
                objContent.Location = new Point(36, 28 * itemIndex);
                objContent.Text = item.Title;
                objContent.Tag = item.Url;
                objContent.OpenType = item.OpenType;

                // An entry with a SubItem list, even an empty one, is drawn in goldenrod and gets
                // no click handler; a leaf entry is white and clickable.
                if (item.SubItem != null)
                {
                    objContent.blSubMenu = false;
                    objContent.ForeColor = Color.Goldenrod;
                }
                else
                {
                    objContent.blSubMenu = true;
                    objContent.Click += new EventHandler(objContent_Click);
                    objContent.ForeColor = Color.White; //#FFFFFF
                }
                this.pnlContent.Controls.Add(objContent);
                itemIndex++;

                // Children are added right after their parent, so rows appear in depth-first order
                // with itemIndex continuing.
                if (item.SubItem != null && item.SubItem.Count > 0)
                {
                    AddMenuItem(item.SubItem);
                }
            }           
        }

        /// <summary>
        /// 点击Content事件
        /// </summary>
        private void objContent_Click(object sender, EventArgs e)
        {
            // sender is the clicked MenuItemContent, so subscribers can read its Tag (the entry's
            // Url) and OpenType.
            if (OnClickEvent != null)
            {
                OnClickEvent(sender, e);
            }            
        }

        /// <summary>
        /// 重置窗体大小
        /// </summary>
        private void ResetWindowSize()
        {
            // 28 pixels per row plus 40, clamped to 180..400: 3 rows give 124, raised to 180; 10
            // rows give 320; 15 rows give 460, cut to 400.
            this.Height = 28 * itemIndex + 40;
            if (this.Height >= MAX_HEIGHT)
            {
                this.Height = MAX_HEIGHT;
            }
            if (this.Height <= MIN_HEIGHT)
            {
                this.Height = MIN_HEIGHT;
            }
        }

        /// <summary>
        /// 当窗体失去焦点事件
        /// </summary>
        private void MenuPopupWindow_Deactivate(object sender, EventArgs e)
        {
            // Clicking elsewhere or switching windows closes the popup.
            this.Close();
        }
    }
}
