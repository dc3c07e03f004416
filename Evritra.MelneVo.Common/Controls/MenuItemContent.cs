/*
 * Label used as a menu entry, with centered text on a transparent background. Only when blSubMenu
 * is true does hovering turn the text orange-red and show a hand cursor. This class only stores
 * OpenType.
 */
using System.Drawing;
using System.Windows.Forms;
using Evritra.MelneVo.Entity.Enum;

namespace Evritra.MelneVo.Common.Controls
{
    public class MenuItemContent : Label
    {
        public MenuItemContent()
        {
            TextAlign = ContentAlignment.MiddleCenter;
            BackColor = Color.Transparent;
            Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            if (blSubMenu)
            {
                ForeColor = Color.OrangeRed;
                Cursor = Cursors.Hand;
            }
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            if (blSubMenu)
            {
                // Leaving resets the text to white and the cursor to the arrow, not to whatever
                // color was set before hovering.
                ForeColor = Color.White;
                Cursor = Cursors.Arrow;
            }
        }

        public MenuItemType OpenType { set; get; }
        public bool blSubMenu { set; get; }
    }
}
