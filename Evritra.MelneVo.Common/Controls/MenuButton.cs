/*
 * Shows a 136x72 image with a small down-arrow picture below it and raises the image's mouse
 * events as its own. When PalArrowVisible is true, a click inside a small rectangle of the image
 * raises ArrowClickEvent instead of Click, and hovering that rectangle shows the hand cursor. When
 * it is false, every click raises Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Evritra.MelneVo.Common.Controls
{
    public partial class MenuButton : UserControl
    {
        public bool PalArrowVisible { get; set; }

        public Image PanelPicImage 
        {
            get { return picBoxContainer.Image; }
            set { picBoxContainer.Image = value; }
        }

        public event EventHandler ArrowClickEvent;
        public event EventHandler MouseEnter;
        public event EventHandler MouseLeave;
        /// <summary>
        /// These events hide the base control's events and are raised from the picture box handlers
        /// with the picture box as sender, so subscribers receive picBoxContainer rather than this
        /// control.
        /// </summary>
        public new event EventHandler Click;

        public MenuButton()
        {
            this.InitializeComponent();
        }

        public void SetDownArrowLocation(int x)
        {
            // A y of 72 puts the arrow directly below the 72-pixel-high image.
            this.picDownArrow.Location = new Point(x, 72);
        }

        public void SetDownArrowVisible(Boolean isVisible)
        {
            this.picDownArrow.Visible = isVisible;
        }

        private void picBoxContainer_Click(object sender, EventArgs e)
        {
            if (PalArrowVisible)
            {
                // The cast to MouseEventArgs depends on the click coming from the mouse; any other
                // EventArgs would throw InvalidCastException.
                if (IsWithinSpecifiedScope(((MouseEventArgs)e).X, ((MouseEventArgs)e).Y))
                {
                    OnArrowClick(sender, e);
                }
                else
                {
                    OnClick(sender, e);
                }
            }
            else
            {
                OnClick(sender, e);
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (this.Click != null)
            {
                this.Click(sender, e);
            }
        }
        private void OnArrowClick(object sender, EventArgs e)
        {
            if (this.ArrowClickEvent != null)
            {
                this.ArrowClickEvent(sender, e);
            }
        }

        private bool IsWithinSpecifiedScope(int pointX, int pointY)
        {
            // The bounds are exclusive: (105, 50) is inside, while (100, 50) and (105, 64) are
            // outside and raise Click.
            if (pointX < 114 && pointX > 100 && pointY < 64 && pointY > 48)
            {
                return true;
            }
            return false;
        }

        private void picBoxContainer_MouseLeave(object sender, EventArgs e)
        {
            if (this.MouseLeave!=null)
            {
                this.MouseLeave(sender, e);
            }
        }

        private void picBoxContainer_MouseEnter(object sender, EventArgs e)
        {
            if (this.MouseEnter != null)
            {
                this.MouseEnter(sender, e);
            }
        }

        private void picBoxContainer_MouseMove(object sender, MouseEventArgs e)
        {
            // When PalArrowVisible is false, the cursor stays as it was last set.
            if (PalArrowVisible)
            {
                if (IsWithinSpecifiedScope(e.X, e.Y))
                {
                    picBoxContainer.Cursor = Cursors.Hand;
                }
                else
                {
                    picBoxContainer.Cursor = Cursors.Default;
                }
            }
        }
    }
}
