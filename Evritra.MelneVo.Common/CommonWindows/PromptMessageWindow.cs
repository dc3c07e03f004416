/*
 * A borderless, partly transparent message dialog. The constructor loads the designer layout,
 * makes the color (0,0,12) see-through, and puts the message in a read-only text box. It then
 * loads localized button images and builds the button row in palButton according to the
 * PromptMessageMode. The Yes and Cancel buttons are PictureBoxes made in code; clicking one sets
 * DialogResult and closes the form. The title panel drags the window while the left button is
 * held, and the close image swaps its bitmap on hover.
 */
using System;
using System.Windows.Forms;
using Evritra.MelneVo.Common;
using Evritra.MelneVo.Common.Utils;
using Evritra.MelneVo.Entity;
using Evritra.MelneVo.Entity.Enum;
using System.IO;

namespace Evritra.MelneVo.Common.CommonWindows
{
    public partial class PromptMessageWindow : Form
    {
        #region Contruction

        //Yes is default
        public PromptMessageWindow(string message)
            : this(message, PromptMessageMode.OK)
        {

            // The two-argument constructor has already run and set the title from
            // InitControlsText; this overwrites it with the version text. That constructor's OK
            // mode adds no button to palButton, so this window closes only through the close
            // image.
            this.lblTitle.Text = LanguageHelper.RetrieveValue("System_AppShop_Version");
        }
       
        /// <summary>
        /// Both buttons exist as soon as the form is constructed, so InitControlsText can give them
        /// images before the mode decides which ones are placed.
        /// </summary>
        PictureBox btnYes = new PictureBox();
        PictureBox btnCancel = new PictureBox();
        /// <summary>
        /// Vertical offset of the buttons inside palButton.
        /// </summary>
        private int buttonTop = 5;

        /// <summary>
        /// PromptMessageWindow
        /// </summary>
        /// <param name="message"></param>
        public PromptMessageWindow(string message, PromptMessageMode mode)
        {
            InitializeComponent();
            // Making BackColor equal to TransparencyKey leaves the form's own background
            // see-through. Only the panels' background images and the controls remain visible.
            this.BackColor = System.Drawing.Color.FromArgb(0, 0, 12);//Color Key

            this.TransparencyKey = System.Drawing.Color.FromArgb(0, 0, 12);

            this.lblMessage.Text = message;

            //show the overflow character
            this.lblMessage.Select(this.lblMessage.Text.Length, 0);

            // A missing image file makes the Bitmap constructor throw. The failure is logged under
            // the UI policy, and the window is still created with whatever was set before the
            // throw.
            try
            {
                InitControlsText();
                this.btnYes.Cursor = Cursors.Hand;
                this.btnCancel.Cursor = Cursors.Hand;

                // Tips and Alert show a single centred Yes button; Tips also forces white message
                // text. Confirm and UnInstallCmpfile show Yes and Cancel. VersionAlert shows one
                // button with an OK image. Any other mode leaves palButton empty.
                switch(mode)
                {
                    case PromptMessageMode.Tips:
                        this.lblMessage.ForeColor = System.Drawing.Color.White;
                        this.btnYes.Visible = true;
                        this.btnCancel.Visible = false;
                        AddSingleButton();
                        break;
                    case PromptMessageMode.Alert:
                        AddSingleButton();
                        break;
                    case PromptMessageMode.Confirm:
                        AddTwoButton();
                        break;
                    case PromptMessageMode.UnInstallCmpfile:
                        AddTwoButton();
                        break;
                    case PromptMessageMode.OK:
                        this.btnCancel.Visible = false;
                        break;
                    case PromptMessageMode.VersionAlert:
                        AddSingleButton();
                        // Replaces the yes image that InitControlsText assigned, so this button
                        // shows OK while still producing DialogResult.Yes.
                        this.btnYes.Image = new System.Drawing.Bitmap(Path.Combine(CommonValue.ButtonImagePath, "button_ok_small_" + LocalCodeInfo.LocalLanguage + ".png"));
                        break;

                }
                // Set after the switch, so an exception thrown earlier in the try leaves the close
                // image empty until the mouse first enters it.
                this.pictureBoxClose.Image = new System.Drawing.Bitmap(Path.Combine(CommonValue.ButtonImagePath, "03a.png"));
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException("PromptMessageWindow", e, "UI Policy");
            }
        }
         #endregion

        #region Events

        private void btnYes_Click(object sender, EventArgs e)
        {
            // Set before Close so a caller using ShowDialog receives Yes.
            this.DialogResult = DialogResult.Yes;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void pictureBoxClose_Click(object sender, EventArgs e)
        {
            // No DialogResult is assigned here, and a modal form closed this way reports Cancel to
            // ShowDialog.
            Close();
        }

        private void AddSingleButton()
        {          
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(85, 28);
            // Centres the button in the panel: (280 - 85) / 2 = 97.
            this.btnYes.Location = new System.Drawing.Point((this.palButton.Width - this.btnYes.Width) / 2, buttonTop);
            this.btnYes.TabStop = false;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);

            // Clearing first guarantees the panel holds only the buttons for this mode.
            this.palButton.Controls.Clear();
            this.palButton.Controls.Add(this.btnYes);      
        }

        private void AddTwoButton()
        {
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(85, 28);
            // Centres each button within its half of the panel. Yes sits at (280/2 - 85) / 2 = 27,
            // and Cancel at 27 + 140 = 167, using integer division.
            this.btnYes.Location = new System.Drawing.Point((this.palButton.Width / 2 - this.btnYes.Width) / 2, buttonTop);
            this.btnYes.TabStop = false;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);

            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 28);
            this.btnCancel.Location = new System.Drawing.Point(
                (this.palButton.Width / 2 - this.btnYes.Width) / 2 + this.palButton.Width / 2, buttonTop);
            this.btnCancel.TabStop = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            this.palButton.Controls.Clear();
            this.palButton.Controls.Add(this.btnYes);
            this.palButton.Controls.Add(this.btnCancel);
        }

        private void pictureBoxClose_MouseEnter(object sender, EventArgs e)
        {
            // Swaps in the hover image and disposes the previous bitmap. Repeated hovering
            // therefore does not pile up undisposed images.
            System.Drawing.Image oldImage = pictureBoxClose.Image;
            pictureBoxClose.Image = new System.Drawing.Bitmap(System.IO.Path.Combine(CommonValue.ButtonImagePath, "03on.png"));
            if (oldImage != null) oldImage.Dispose();
        }

        private void pictureBoxClose_MouseLeave(object sender, EventArgs e)
        {
            System.Drawing.Image oldImage = pictureBoxClose.Image;
            pictureBoxClose.Image = new System.Drawing.Bitmap(System.IO.Path.Combine(CommonValue.ButtonImagePath, "03a.png"));
            if (oldImage != null) oldImage.Dispose();
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void palTop_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Only drags while the left button is pressed, so plain mouse movement over the
                // title panel does nothing.
                DragHelper.Move(this.Handle);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initialize language 
        /// </summary>
        private void InitControlsText()
        {
            // The window text is a fixed string, while the visible title label is localized.
            this.Text = "Melnevo AppShop Message Window";
            this.lblTitle.Text = LanguageHelper.RetrieveValue("System_PromptMessageWindow_Title");
            this.btnYes.Image = new System.Drawing.Bitmap(System.IO.Path.Combine(CommonValue.ButtonImagePath, "button_yes_small_" + LocalCodeInfo.LocalLanguage + ".png"));
            this.btnCancel.Image = new System.Drawing.Bitmap(System.IO.Path.Combine(CommonValue.ButtonImagePath, "button_cancle_small_" + LocalCodeInfo.LocalLanguage + ".png"));
        }   
        #endregion
    }
}
