namespace Evritra.MelneVo.Common.Controls
{
    partial class DownLoadedDataControl
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.palImage = new System.Windows.Forms.Panel();
            this.picbImage = new System.Windows.Forms.PictureBox();
            this.palName = new System.Windows.Forms.Panel();
            this.lblName = new System.Windows.Forms.Label();
            this.pnlDownLoad = new System.Windows.Forms.Panel();
            this.btnStop = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.palInstall = new System.Windows.Forms.Panel();
            this.btnInstall = new System.Windows.Forms.PictureBox();
            this.pnlDownLoadedDate = new System.Windows.Forms.Panel();
            this.lblDownloadedDate = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.pnlLineRight = new System.Windows.Forms.Panel();
            this.pnlLineLeft = new System.Windows.Forms.Panel();
            this.pnlLineBottom = new System.Windows.Forms.Panel();
            this.pnlLineTop = new System.Windows.Forms.Panel();
            this.palImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picbImage)).BeginInit();
            this.palName.SuspendLayout();
            this.pnlDownLoad.SuspendLayout();
            this.palInstall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnInstall)).BeginInit();
            this.pnlDownLoadedDate.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // palImage
            // 
            this.palImage.Controls.Add(this.picbImage);
            this.palImage.Dock = System.Windows.Forms.DockStyle.Left;
            this.palImage.Location = new System.Drawing.Point(0, 0);
            this.palImage.Name = "palImage";
            this.palImage.Size = new System.Drawing.Size(80, 57);
            this.palImage.TabIndex = 0;
            // 
            // picbImage
            // 
            this.picbImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picbImage.InitialImage = global::Evritra.MelneVo.Common.Properties.Resources.Appshop64;
            this.picbImage.Location = new System.Drawing.Point(11, 4);
            this.picbImage.Name = "picbImage";
            this.picbImage.Size = new System.Drawing.Size(50, 50);
            this.picbImage.TabIndex = 0;
            this.picbImage.TabStop = false;
            // 
            // palName
            // 
            this.palName.Controls.Add(this.lblName);
            this.palName.Dock = System.Windows.Forms.DockStyle.Left;
            this.palName.Location = new System.Drawing.Point(80, 0);
            this.palName.Name = "palName";
            this.palName.Size = new System.Drawing.Size(316, 57);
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
            this.pnlDownLoad.Location = new System.Drawing.Point(561, 0);
            this.pnlDownLoad.Name = "pnlDownLoad";
            this.pnlDownLoad.Size = new System.Drawing.Size(332, 57);
            this.pnlDownLoad.TabIndex = 2;
            // 
            // btnStop
            // 
            this.btnStop.AutoSize = true;
            this.btnStop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnStop.Font = new System.Drawing.Font("微软雅黑", 9F);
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
            this.btnStart.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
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
            this.palInstall.Controls.Add(this.btnInstall);
            this.palInstall.Cursor = System.Windows.Forms.Cursors.Default;
            this.palInstall.Dock = System.Windows.Forms.DockStyle.Right;
            this.palInstall.Location = new System.Drawing.Point(893, 0);
            this.palInstall.Name = "palInstall";
            this.palInstall.Size = new System.Drawing.Size(85, 57);
            this.palInstall.TabIndex = 3;
            // 
            // btnInstall
            // 
            this.btnInstall.Location = new System.Drawing.Point(8, 20);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(69, 20);
            this.btnInstall.TabIndex = 0;
            this.btnInstall.TabStop = false;
            // 
            // pnlDownLoadedDate
            // 
            this.pnlDownLoadedDate.Controls.Add(this.lblDownloadedDate);
            this.pnlDownLoadedDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDownLoadedDate.Location = new System.Drawing.Point(396, 0);
            this.pnlDownLoadedDate.Name = "pnlDownLoadedDate";
            this.pnlDownLoadedDate.Size = new System.Drawing.Size(165, 57);
            this.pnlDownLoadedDate.TabIndex = 6;
            // 
            // lblDownloadedDate
            // 
            this.lblDownloadedDate.AutoSize = true;
            this.lblDownloadedDate.Location = new System.Drawing.Point(38, 24);
            this.lblDownloadedDate.Name = "lblDownloadedDate";
            this.lblDownloadedDate.Size = new System.Drawing.Size(89, 12);
            this.lblDownloadedDate.TabIndex = 0;
            this.lblDownloadedDate.Text = "DownLoadedDate";
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlContainer);
            this.pnlMain.Controls.Add(this.pnlLineRight);
            this.pnlMain.Controls.Add(this.pnlLineLeft);
            this.pnlMain.Controls.Add(this.pnlLineBottom);
            this.pnlMain.Controls.Add(this.pnlLineTop);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(980, 59);
            this.pnlMain.TabIndex = 7;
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
            this.pnlContainer.Size = new System.Drawing.Size(978, 57);
            this.pnlContainer.TabIndex = 4;
            // 
            // pnlLineRight
            // 
            this.pnlLineRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlLineRight.Location = new System.Drawing.Point(979, 1);
            this.pnlLineRight.Name = "pnlLineRight";
            this.pnlLineRight.Size = new System.Drawing.Size(1, 57);
            this.pnlLineRight.TabIndex = 3;
            // 
            // pnlLineLeft
            // 
            this.pnlLineLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLineLeft.Location = new System.Drawing.Point(0, 1);
            this.pnlLineLeft.Name = "pnlLineLeft";
            this.pnlLineLeft.Size = new System.Drawing.Size(1, 57);
            this.pnlLineLeft.TabIndex = 2;
            // 
            // pnlLineBottom
            // 
            this.pnlLineBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlLineBottom.Location = new System.Drawing.Point(0, 58);
            this.pnlLineBottom.Name = "pnlLineBottom";
            this.pnlLineBottom.Size = new System.Drawing.Size(980, 1);
            this.pnlLineBottom.TabIndex = 1;
            // 
            // pnlLineTop
            // 
            this.pnlLineTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLineTop.Location = new System.Drawing.Point(0, 0);
            this.pnlLineTop.Name = "pnlLineTop";
            this.pnlLineTop.Size = new System.Drawing.Size(980, 1);
            this.pnlLineTop.TabIndex = 0;
            // 
            // DownLoadedDataControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlMain);
            this.Name = "DownLoadedDataControl";
            this.Size = new System.Drawing.Size(980, 59);
            this.palImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picbImage)).EndInit();
            this.palName.ResumeLayout(false);
            this.palName.PerformLayout();
            this.pnlDownLoad.ResumeLayout(false);
            this.pnlDownLoad.PerformLayout();
            this.palInstall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnInstall)).EndInit();
            this.pnlDownLoadedDate.ResumeLayout(false);
            this.pnlDownLoadedDate.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel palImage;
        private System.Windows.Forms.Panel pnlDownLoad;
        private System.Windows.Forms.Panel palInstall;
        private System.Windows.Forms.Panel palName;
        private System.Windows.Forms.PictureBox picbImage;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Panel pnlDownLoadedDate;
        private System.Windows.Forms.Label lblDownloadedDate;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlLineLeft;
        private System.Windows.Forms.Panel pnlLineBottom;
        private System.Windows.Forms.Panel pnlLineTop;
        private System.Windows.Forms.Panel pnlContainer;
        private System.Windows.Forms.Panel pnlLineRight;
        private System.Windows.Forms.PictureBox btnInstall;
        private System.Windows.Forms.Label btnStop;
        private System.Windows.Forms.Label btnStart;
    }
}
