/*
 * User control that shows a picture above two grey message lines, all placed inside a panel that
 * fills the control. The three properties only pass values through to the child controls.
 * RefreshData is what positions them, and the constructor runs it once after the designer layout.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Evritra.MelneVo.Common.Controls
{
    public partial class ErrorControl : UserControl
    {
        public ErrorControl()
        {
            this.InitializeComponent();
            this.lbMessage1.ForeColor = Color.FromArgb(150, 150, 150);
            this.lbMessage2.ForeColor = Color.FromArgb(150, 150, 150);
            RefreshData();
        }

        public Image PanelPicImage
        {
            get
            {
                return this.pictureBoxErrorPic.Image;
            }
            set
            {
                this.pictureBoxErrorPic.Image = value;
            }
        }

        public string LbMessage1
        {
            get
            {
                return this.lbMessage1.Text;
            }
            set
            {
                this.lbMessage1.Text = value;
            }
        }

        public string LbMessage2
        {
            get
            {
                return this.lbMessage2.Text;
            }
            set
            {
                this.lbMessage2.Text = value;
            }
        }

        /// <summary>
        /// Refresh Data
        /// </summary>
        public void RefreshData()
        {
            // Centers each item horizontally and sets its height from the panel's middle. With the
            // designer's 428x257 panel and 160-wide picture, x = (428-160)/2 = 134 and y = 257/2 -
            // 100 = 28, and the labels go to y = 178 and y = 203.
            this.pictureBoxErrorPic.Location = new Point((this.palError.Width - this.pictureBoxErrorPic.Width) / 2, this.palError.Height / 2 - 100);
            this.lbMessage1.Location = new Point((this.palError.Width - this.lbMessage1.Width) / 2, this.palError.Height / 2 + 50);
            this.lbMessage2.Location = new Point((this.palError.Width - this.lbMessage2.Width) / 2, this.palError.Height / 2 + 75);
        }
    }
}
