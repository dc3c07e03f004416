using System.Windows.Forms;

namespace Evritra.MelneVo.Common.Controls
{
    /// <summary>
    /// 提示信息控件: shows its Text centred, e.g. the notice of an empty list.
    /// </summary>
    public class MessageControl : UserControl
    {
        private readonly Label lblMessage = new Label();

        public MessageControl()
        {
            this.lblMessage.Dock = DockStyle.Fill;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Controls.Add(this.lblMessage);
        }

        public override string Text
        {
            get { return this.lblMessage.Text; }
            set { this.lblMessage.Text = value; }
        }
    }
}
