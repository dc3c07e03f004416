using Evritra.MelneVo.Entity;
namespace Evritra.MelneVo.Common.CommonWindows
{
    partial class PromptMessageWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PromptMessageWindow));
            this.palTop = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxClose = new System.Windows.Forms.PictureBox();
            this.palBody = new System.Windows.Forms.Panel();
            this.palButton = new System.Windows.Forms.Panel();
            this.lblMessage = new Evritra.MelneVo.Common.Controls.ReadOnlyTextBox();
            this.palTop.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).BeginInit();
            this.palBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // palTop
            // 
            this.palTop.BackColor = System.Drawing.Color.Transparent;
            this.palTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("palTop.BackgroundImage")));
            this.palTop.Controls.Add(this.lblTitle);
            this.palTop.Controls.Add(this.panel1);
            this.palTop.Location = new System.Drawing.Point(0, 0);
            this.palTop.Name = "palTop";
            this.palTop.Size = new System.Drawing.Size(280, 38);
            this.palTop.TabIndex = 5;
            this.palTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.palTop_MouseMove);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTitle.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.lblTitle.Location = new System.Drawing.Point(13, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(0, 17);
            this.lblTitle.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBoxClose);
            this.panel1.Location = new System.Drawing.Point(214, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(65, 34);
            this.panel1.TabIndex = 0;
            // 
            // pictureBoxClose
            // 
            this.pictureBoxClose.Location = new System.Drawing.Point(19, 1);
            this.pictureBoxClose.Name = "pictureBoxClose";
            this.pictureBoxClose.Size = new System.Drawing.Size(44, 24);
            this.pictureBoxClose.TabIndex = 0;
            this.pictureBoxClose.TabStop = false;
            this.pictureBoxClose.MouseLeave += new System.EventHandler(this.pictureBoxClose_MouseLeave);
            this.pictureBoxClose.Click += new System.EventHandler(this.pictureBoxClose_Click);
            this.pictureBoxClose.MouseEnter += new System.EventHandler(this.pictureBoxClose_MouseEnter);
            // 
            // palBody
            // 
            this.palBody.BackColor = System.Drawing.Color.Transparent;
            this.palBody.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("palBody.BackgroundImage")));
            this.palBody.Controls.Add(this.palButton);
            this.palBody.Controls.Add(this.lblMessage);
            this.palBody.Location = new System.Drawing.Point(0, 38);
            this.palBody.Name = "palBody";
            this.palBody.Size = new System.Drawing.Size(280, 150);
            this.palBody.TabIndex = 6;
            // 
            // palButton
            // 
            this.palButton.AllowDrop = true;
            this.palButton.Location = new System.Drawing.Point(0, 107);
            this.palButton.Name = "palButton";
            this.palButton.Size = new System.Drawing.Size(280, 54);
            this.palButton.TabIndex = 8;
            // 
            // lblMessage
            // 
            this.lblMessage.BackColor = System.Drawing.Color.Black;
            this.lblMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblMessage.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblMessage.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMessage.ForeColor = System.Drawing.Color.White;
            this.lblMessage.Location = new System.Drawing.Point(25, 26);
            this.lblMessage.Multiline = true;
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.ReadOnly = true;
            this.lblMessage.Size = new System.Drawing.Size(226, 53);
            this.lblMessage.TabIndex = 7;
            this.lblMessage.TabStop = false;
            // 
            // PromptMessageWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(280, 204);
            this.Controls.Add(this.palTop);
            this.Controls.Add(this.palBody);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PromptMessageWindow";
            this.Opacity = 0.95;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PromptMessageWindow";
            this.palTop.ResumeLayout(false);
            this.palTop.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).EndInit();
            this.palBody.ResumeLayout(false);
            this.palBody.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel palTop;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBoxClose;
        private System.Windows.Forms.Panel palBody;
        private System.Windows.Forms.Panel palButton;
        private Evritra.MelneVo.Common.Controls.ReadOnlyTextBox lblMessage;
        private System.Windows.Forms.Label lblTitle;
    }
}
