/*
 * Lets borderless windows be dragged and show sizing cursors near their edges. Move releases the
 * mouse capture and sends a system move command so the window follows the mouse; CheckCursor maps
 * a point to a sizing cursor using fixed 10-pixel margins.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Evritra.MelneVo.Common.Utils
{
    public class DragHelper
    {
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MOVE = 0xF010;
        private const int HTCAPTION = 0x0002;
        private const int LEFT = 10;
        private const int RIGHT = 10;
        private const int TOP = 10;
        private const int Width = 10;
        private const int Height = 10;
        private const int BOTTOM = 10;

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// 根据鼠标移动来使窗体拖动
        /// </summary>
        /// <param name="handle">窗体</param>
        public static void Move(IntPtr handle)
        {
            ReleaseCapture();
            // SC_MOVE plus HTCAPTION as the WM_SYSCOMMAND wParam asks the system to move the
            // window as if its caption were dragged; capture is released first so the pressed
            // control does not keep the mouse.
            SendMessage(handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
        }

        /// <summary>
        /// 根据坐标设置鼠标形状
        /// </summary>
        public static Cursor CheckCursor(int X, int Y)
        {
            // Tests run in order NW-SE corner, NE-SW corner, side edge, top or bottom edge, and
            // the first match wins; Width and Height here are this class's constants of 10, not
            // the window's size.
            if ((X <= 0 + LEFT + 10 && Y <= 0 + TOP) || (Y <= 0 + TOP + 10 && X <= 0 + LEFT) || (X >= -RIGHT && Y >= Height - BOTTOM) || (Y >= -BOTTOM && X >= Width - RIGHT))
            {
                return Cursors.SizeNWSE;
            }
            else if ((Y <= 0 + TOP + 10 && X >= Width - RIGHT) || (Y <= 10 && X >= -RIGHT) || (X <= RIGHT && Y >= -BOTTOM) || (Y >= Height - BOTTOM && X <= 0 + LEFT + 10))
            {
                return Cursors.SizeNESW;
            }
            else if (X >= Width - RIGHT || X <= 0 + LEFT)
            {
                return Cursors.SizeWE;
            }
            else if (Y >= Height - BOTTOM || Y <= 0 + TOP)
            {
                return Cursors.SizeNS;
            }
            return Cursors.Arrow;
        }
    }
}
