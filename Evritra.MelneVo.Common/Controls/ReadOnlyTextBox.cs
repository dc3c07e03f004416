using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Evritra.MelneVo.Common.Controls
{
    /// <summary>
    /// 只读文本框: shows text that can be scrolled but not edited, without a caret.
    /// </summary>
    public class ReadOnlyTextBox : TextBox
    {
        [DllImport("user32.dll")]
        private static extern bool HideCaret(IntPtr hWnd);

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            try
            {
                HideCaret(this.Handle);
            }
            catch (Exception)
            {
            }
        }
    }
}
