namespace Evritra.MelneVo.Common.Controls
{
    partial class ErrorControl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.palError = new System.Windows.Forms.Panel();
            this.lbMessage2 = new System.Windows.Forms.Label();
            this.lbMessage1 = new System.Windows.Forms.Label();
            this.pictureBoxErrorPic = new System.Windows.Forms.PictureBox();
            this.palError.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxErrorPic)).BeginInit();
            this.SuspendLayout();
            // 
            // palError
            // 
            this.palError.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.palError.Controls.Add(this.lbMessage2);
            this.palError.Controls.Add(this.lbMessage1);
            this.palError.Controls.Add(this.pictureBoxErrorPic);
            this.palError.Location = new System.Drawing.Point(0, 0);
            this.palError.Name = "palError";
            this.palError.Size = new System.Drawing.Size(428, 257);
            this.palError.TabIndex = 0;
            // 
            // lbMessage2
            // 
            this.lbMessage2.AutoSize = true;
            this.lbMessage2.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbMessage2.Location = new System.Drawing.Point(159, 231);
            this.lbMessage2.Name = "lbMessage2";
            this.lbMessage2.Size = new System.Drawing.Size(0, 20);
            this.lbMessage2.TabIndex = 2;
            // 
            // lbMessage1
            // 
            this.lbMessage1.AutoSize = true;
            this.lbMessage1.Font = new System.Drawing.Font("Microsoft YaHei", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbMessage1.Location = new System.Drawing.Point(170, 211);
            this.lbMessage1.Name = "lbMessage1";
            this.lbMessage1.Size = new System.Drawing.Size(0, 27);
            this.lbMessage1.TabIndex = 1;
            // 
            // pictureBoxErrorPic
            // 
            this.pictureBoxErrorPic.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxErrorPic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBoxErrorPic.ErrorImage = null;
            this.pictureBoxErrorPic.Location = new System.Drawing.Point(134, 53);
            this.pictureBoxErrorPic.Name = "pictureBoxErrorPic";
            this.pictureBoxErrorPic.Size = new System.Drawing.Size(160, 150);
            this.pictureBoxErrorPic.TabIndex = 0;
            this.pictureBoxErrorPic.TabStop = false;
            // 
            // ErrorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.palError);
            this.Name = "ErrorControl";
            this.Size = new System.Drawing.Size(428, 257);
            this.palError.ResumeLayout(false);
            this.palError.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxErrorPic)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel palError;
        private System.Windows.Forms.Label lbMessage1;
        private System.Windows.Forms.PictureBox pictureBoxErrorPic;
        private System.Windows.Forms.Label lbMessage2;
    }
}
