namespace Evritra.MelneVo.Common.Controls
{
    partial class MyAppsUserDataControl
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
            this.lblMyappTitle = new System.Windows.Forms.Label();
            this.pnlTitleMidle = new System.Windows.Forms.Panel();
            this.pnlTitleRight = new System.Windows.Forms.Panel();
            this.pnlTitleLeft = new System.Windows.Forms.Panel();
            this.pnlSpaceRight = new System.Windows.Forms.Panel();
            this.pnlSpaceLeft = new System.Windows.Forms.Panel();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.pnlSpaceTop = new System.Windows.Forms.Panel();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pnlBottomMidle = new System.Windows.Forms.Panel();
            this.pnlBottomRight = new System.Windows.Forms.Panel();
            this.pnlBottomLeft = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlControlsContainer = new System.Windows.Forms.Panel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pnlTitleMidle.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlControlsContainer.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMyappTitle
            // 
            this.lblMyappTitle.AutoSize = true;
            this.lblMyappTitle.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMyappTitle.Location = new System.Drawing.Point(-3, 7);
            this.lblMyappTitle.Name = "lblMyappTitle";
            this.lblMyappTitle.Size = new System.Drawing.Size(0, 19);
            this.lblMyappTitle.TabIndex = 0;
            // 
            // pnlTitleMidle
            // 
            this.pnlTitleMidle.Controls.Add(this.lblMyappTitle);
            this.pnlTitleMidle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTitleMidle.Location = new System.Drawing.Point(10, 0);
            this.pnlTitleMidle.Name = "pnlTitleMidle";
            this.pnlTitleMidle.Size = new System.Drawing.Size(980, 35);
            this.pnlTitleMidle.TabIndex = 2;
            // 
            // pnlTitleRight
            // 
            this.pnlTitleRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlTitleRight.Location = new System.Drawing.Point(990, 0);
            this.pnlTitleRight.Name = "pnlTitleRight";
            this.pnlTitleRight.Size = new System.Drawing.Size(17, 35);
            this.pnlTitleRight.TabIndex = 1;
            // 
            // pnlTitleLeft
            // 
            this.pnlTitleLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlTitleLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlTitleLeft.Name = "pnlTitleLeft";
            this.pnlTitleLeft.Size = new System.Drawing.Size(10, 35);
            this.pnlTitleLeft.TabIndex = 0;
            // 
            // pnlSpaceRight
            // 
            this.pnlSpaceRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlSpaceRight.Location = new System.Drawing.Point(1023, 3);
            this.pnlSpaceRight.Name = "pnlSpaceRight";
            this.pnlSpaceRight.Size = new System.Drawing.Size(16, 147);
            this.pnlSpaceRight.TabIndex = 3;
            // 
            // pnlSpaceLeft
            // 
            this.pnlSpaceLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlSpaceLeft.Location = new System.Drawing.Point(0, 3);
            this.pnlSpaceLeft.Name = "pnlSpaceLeft";
            this.pnlSpaceLeft.Size = new System.Drawing.Size(16, 147);
            this.pnlSpaceLeft.TabIndex = 2;
            // 
            // pnlContainer
            // 
            this.pnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContainer.Location = new System.Drawing.Point(0, 35);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(1007, 102);
            this.pnlContainer.TabIndex = 2;
            // 
            // pnlSpaceTop
            // 
            this.pnlSpaceTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSpaceTop.Location = new System.Drawing.Point(0, 0);
            this.pnlSpaceTop.Name = "pnlSpaceTop";
            this.pnlSpaceTop.Size = new System.Drawing.Size(1039, 3);
            this.pnlSpaceTop.TabIndex = 0;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.pnlBottomMidle);
            this.pnlBottom.Controls.Add(this.pnlBottomRight);
            this.pnlBottom.Controls.Add(this.pnlBottomLeft);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 137);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(1007, 10);
            this.pnlBottom.TabIndex = 1;
            // 
            // pnlBottomMidle
            // 
            this.pnlBottomMidle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottomMidle.Location = new System.Drawing.Point(13, -29);
            this.pnlBottomMidle.Name = "pnlBottomMidle";
            this.pnlBottomMidle.Size = new System.Drawing.Size(983, 39);
            this.pnlBottomMidle.TabIndex = 2;
            // 
            // pnlBottomRight
            // 
            this.pnlBottomRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlBottomRight.Location = new System.Drawing.Point(996, 0);
            this.pnlBottomRight.Name = "pnlBottomRight";
            this.pnlBottomRight.Size = new System.Drawing.Size(11, 10);
            this.pnlBottomRight.TabIndex = 1;
            // 
            // pnlBottomLeft
            // 
            this.pnlBottomLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlBottomLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlBottomLeft.Name = "pnlBottomLeft";
            this.pnlBottomLeft.Size = new System.Drawing.Size(13, 10);
            this.pnlBottomLeft.TabIndex = 0;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlControlsContainer);
            this.pnlMain.Controls.Add(this.pnlSpaceRight);
            this.pnlMain.Controls.Add(this.pnlSpaceLeft);
            this.pnlMain.Controls.Add(this.pnlSpaceTop);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1039, 150);
            this.pnlMain.TabIndex = 1;
            // 
            // pnlControlsContainer
            // 
            this.pnlControlsContainer.Controls.Add(this.pnlContainer);
            this.pnlControlsContainer.Controls.Add(this.pnlBottom);
            this.pnlControlsContainer.Controls.Add(this.pnlTop);
            this.pnlControlsContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlControlsContainer.Location = new System.Drawing.Point(16, 3);
            this.pnlControlsContainer.Name = "pnlControlsContainer";
            this.pnlControlsContainer.Size = new System.Drawing.Size(1007, 147);
            this.pnlControlsContainer.TabIndex = 4;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.pnlTitleMidle);
            this.pnlTop.Controls.Add(this.pnlTitleRight);
            this.pnlTop.Controls.Add(this.pnlTitleLeft);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1007, 35);
            this.pnlTop.TabIndex = 0;
            // 
            // MyAppsUserDataControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Name = "MyAppsUserDataControl";
            this.Size = new System.Drawing.Size(1039, 150);
            this.pnlTitleMidle.ResumeLayout(false);
            this.pnlTitleMidle.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.pnlControlsContainer.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lblMyappTitle;
        #endregion

        private System.Windows.Forms.Panel pnlTitleMidle;
        private System.Windows.Forms.Panel pnlTitleRight;
        private System.Windows.Forms.Panel pnlTitleLeft;
        private System.Windows.Forms.Panel pnlSpaceRight;
        private System.Windows.Forms.Panel pnlSpaceLeft;
        private System.Windows.Forms.Panel pnlContainer;
        private System.Windows.Forms.Panel pnlSpaceTop;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlBottomMidle;
        private System.Windows.Forms.Panel pnlBottomRight;
        private System.Windows.Forms.Panel pnlBottomLeft;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlControlsContainer;
        private System.Windows.Forms.Panel pnlTop;
        private System.EventHandler imageClick;

        /// <summary>
        /// 点击图片触发的事件
        /// </summary>
        public event System.EventHandler ImageClick
        {
            add
            {
                this.imageClick += value;
            }
            remove
            {
                this.imageClick -= value;
            }
        }
    }
}
