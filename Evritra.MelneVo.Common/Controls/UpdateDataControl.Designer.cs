namespace Evritra.MelneVo.Common.Controls
{
    partial class UpdateDataControl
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.pnlDownLoadedDate = new System.Windows.Forms.Panel();
            this.lblDate = new System.Windows.Forms.Label();
            this.palName = new System.Windows.Forms.Panel();
            this.lblName = new System.Windows.Forms.Label();
            this.pnlDownLoad = new System.Windows.Forms.Panel();
            this.btnStop = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.palInstall = new System.Windows.Forms.Panel();
            this.btnUpdate = new System.Windows.Forms.PictureBox();
            this.palImage = new System.Windows.Forms.Panel();
            this.picImage = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.pnlLineBottom = new System.Windows.Forms.Panel();
            this.pnlLineRight = new System.Windows.Forms.Panel();
            this.pnlLineLeft = new System.Windows.Forms.Panel();
            this.pnlLineTop = new System.Windows.Forms.Panel();
            this.pnlMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.pnlDownLoadedDate.SuspendLayout();
            this.palName.SuspendLayout();
            this.pnlDownLoad.SuspendLayout();
            this.palInstall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnUpdate)).BeginInit();
            this.palImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.panel1);
            this.pnlMain.Controls.Add(this.pnlLineBottom);
            this.pnlMain.Controls.Add(this.pnlLineRight);
            this.pnlMain.Controls.Add(this.pnlLineLeft);
            this.pnlMain.Controls.Add(this.pnlLineTop);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(980, 59);
            this.pnlMain.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pnlContainer);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(978, 57);
            this.panel1.TabIndex = 8;
            // 
            // pnlContainer
            // 
            this.pnlContainer.Controls.Add(this.pnlDownLoadedDate);
            this.pnlContainer.Controls.Add(this.palName);
            this.pnlContainer.Controls.Add(this.pnlDownLoad);
            this.pnlContainer.Controls.Add(this.palInstall);
            this.pnlContainer.Controls.Add(this.palImage);
            this.pnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContainer.Location = new System.Drawing.Point(1, 1);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(976, 55);
            this.pnlContainer.TabIndex = 4;
            // 
            // pnlDownLoadedDate
            // 
            this.pnlDownLoadedDate.Controls.Add(this.lblDate);
            this.pnlDownLoadedDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDownLoadedDate.Location = new System.Drawing.Point(396, 0);
            this.pnlDownLoadedDate.Name = "pnlDownLoadedDate";
            this.pnlDownLoadedDate.Size = new System.Drawing.Size(163, 55);
            this.pnlDownLoadedDate.TabIndex = 6;
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(38, 24);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(89, 12);
            this.lblDate.TabIndex = 0;
            this.lblDate.Text = "DownLoadedDate";
            // 
            // palName
            // 
            this.palName.Controls.Add(this.lblName);
            this.palName.Dock = System.Windows.Forms.DockStyle.Left;
            this.palName.Location = new System.Drawing.Point(80, 0);
            this.palName.Name = "palName";
            this.palName.Size = new System.Drawing.Size(316, 55);
            this.palName.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblName.Location = new System.Drawing.Point(59, 24);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(29, 12);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name";
            // 
            // pnlDownLoad
            // 
            this.pnlDownLoad.Controls.Add(this.btnStop);
            this.pnlDownLoad.Controls.Add(this.btnStart);
            this.pnlDownLoad.Controls.Add(this.progressBar);
            this.pnlDownLoad.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlDownLoad.Location = new System.Drawing.Point(559, 0);
            this.pnlDownLoad.Name = "pnlDownLoad";
            this.pnlDownLoad.Size = new System.Drawing.Size(332, 55);
            this.pnlDownLoad.TabIndex = 2;
            // 
            // btnStop
            // 
            this.btnStop.AutoSize = true;
            this.btnStop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnStop.Font = new System.Drawing.Font("Microsoft YaHei", 9F);
            this.btnStop.ForeColor = System.Drawing.Color.OrangeRed;
            this.btnStop.Location = new System.Drawing.Point(287, 21);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(35, 17);
            this.btnStop.TabIndex = 8;
            this.btnStop.Text = "Stop";
            // 
            // btnStart
            // 
            this.btnStart.AutoSize = true;
            this.btnStart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnStart.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStart.ForeColor = System.Drawing.Color.OrangeRed;
            this.btnStart.Location = new System.Drawing.Point(287, 21);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(35, 17);
            this.btnStart.TabIndex = 7;
            this.btnStart.Text = "Start";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(98, 24);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(160, 10);
            this.progressBar.TabIndex = 3;
            // 
            // palInstall
            // 
            this.palInstall.Controls.Add(this.btnUpdate);
            this.palInstall.Cursor = System.Windows.Forms.Cursors.Default;
            this.palInstall.Dock = System.Windows.Forms.DockStyle.Right;
            this.palInstall.Location = new System.Drawing.Point(891, 0);
            this.palInstall.Name = "palInstall";
            this.palInstall.Size = new System.Drawing.Size(85, 55);
            this.palInstall.TabIndex = 3;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(8, 20);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(69, 20);
            this.btnUpdate.TabIndex = 0;
            this.btnUpdate.TabStop = false;
            // 
            // palImage
            // 
            this.palImage.Controls.Add(this.picImage);
            this.palImage.Dock = System.Windows.Forms.DockStyle.Left;
            this.palImage.Location = new System.Drawing.Point(0, 0);
            this.palImage.Name = "palImage";
            this.palImage.Size = new System.Drawing.Size(80, 55);
            this.palImage.TabIndex = 0;
            // 
            // picImage
            // 
            this.picImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picImage.InitialImage = global::Evritra.MelneVo.Common.Properties.Resources.Appshop64;
            this.picImage.Location = new System.Drawing.Point(11, 4);
            this.picImage.Name = "picImage";
            this.picImage.Size = new System.Drawing.Size(50, 50);
            this.picImage.TabIndex = 0;
            this.picImage.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(977, 1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1, 55);
            this.panel2.TabIndex = 3;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 1);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1, 55);
            this.panel3.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(0, 56);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(978, 1);
            this.panel4.TabIndex = 1;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(978, 1);
            this.panel5.TabIndex = 0;
            // 
            // pnlLineBottom
            // 
            this.pnlLineBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlLineBottom.Location = new System.Drawing.Point(1, 58);
            this.pnlLineBottom.Name = "pnlLineBottom";
            this.pnlLineBottom.Size = new System.Drawing.Size(978, 1);
            this.pnlLineBottom.TabIndex = 3;
            // 
            // pnlLineRight
            // 
            this.pnlLineRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlLineRight.Location = new System.Drawing.Point(979, 1);
            this.pnlLineRight.Name = "pnlLineRight";
            this.pnlLineRight.Size = new System.Drawing.Size(1, 58);
            this.pnlLineRight.TabIndex = 2;
            // 
            // pnlLineLeft
            // 
            this.pnlLineLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLineLeft.Location = new System.Drawing.Point(0, 1);
            this.pnlLineLeft.Name = "pnlLineLeft";
            this.pnlLineLeft.Size = new System.Drawing.Size(1, 58);
            this.pnlLineLeft.TabIndex = 1;
            // 
            // pnlLineTop
            // 
            this.pnlLineTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLineTop.Location = new System.Drawing.Point(0, 0);
            this.pnlLineTop.Name = "pnlLineTop";
            this.pnlLineTop.Size = new System.Drawing.Size(980, 1);
            this.pnlLineTop.TabIndex = 0;
            // 
            // UpdateDataControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Name = "UpdateDataControl";
            this.Size = new System.Drawing.Size(980, 59);
            this.pnlMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlContainer.ResumeLayout(false);
            this.pnlDownLoadedDate.ResumeLayout(false);
            this.pnlDownLoadedDate.PerformLayout();
            this.palName.ResumeLayout(false);
            this.palName.PerformLayout();
            this.pnlDownLoad.ResumeLayout(false);
            this.pnlDownLoad.PerformLayout();
            this.palInstall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnUpdate)).EndInit();
            this.palImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlLineLeft;
        private System.Windows.Forms.Panel pnlLineTop;
        private System.Windows.Forms.Panel pnlLineBottom;
        private System.Windows.Forms.Panel pnlLineRight;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlContainer;
        private System.Windows.Forms.Panel pnlDownLoadedDate;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Panel palName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Panel pnlDownLoad;
        private System.Windows.Forms.Label btnStop;
        private System.Windows.Forms.Label btnStart;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Panel palInstall;
        private System.Windows.Forms.PictureBox btnUpdate;
        private System.Windows.Forms.Panel palImage;
        private System.Windows.Forms.PictureBox picImage;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
    }
}
