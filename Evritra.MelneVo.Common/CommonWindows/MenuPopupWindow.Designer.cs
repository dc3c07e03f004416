namespace Evritra.MelneVo.Common.CommonWindows
{
    partial class MenuPopupWindow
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenuPopupWindow));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.picBoxTop = new System.Windows.Forms.PictureBox();
            this.picBoxButtom = new System.Windows.Forms.PictureBox();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxButtom)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.picBoxTop, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.picBoxButtom, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pnlContent, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(167, 56);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // picBoxTop
            // 
            this.picBoxTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBoxTop.Image = global::Evritra.MelneVo.Common.Properties.Resources.Category_Top;
            this.picBoxTop.Location = new System.Drawing.Point(0, 0);
            this.picBoxTop.Margin = new System.Windows.Forms.Padding(0);
            this.picBoxTop.Name = "picBoxTop";
            this.picBoxTop.Size = new System.Drawing.Size(167, 28);
            this.picBoxTop.TabIndex = 0;
            this.picBoxTop.TabStop = false;
            // 
            // picBoxButtom
            // 
            this.picBoxButtom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBoxButtom.Image = global::Evritra.MelneVo.Common.Properties.Resources.Category_Bottom;
            this.picBoxButtom.Location = new System.Drawing.Point(0, 44);
            this.picBoxButtom.Margin = new System.Windows.Forms.Padding(0);
            this.picBoxButtom.Name = "picBoxButtom";
            this.picBoxButtom.Size = new System.Drawing.Size(167, 12);
            this.picBoxButtom.TabIndex = 1;
            this.picBoxButtom.TabStop = false;
            // 
            // pnlContent
            // 
            this.pnlContent.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom));
            this.pnlContent.BackgroundImage = global::Evritra.MelneVo.Common.Properties.Resources.Category_Background;
            this.pnlContent.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlContent.Location = new System.Drawing.Point(0, 28);
            this.pnlContent.Margin = new System.Windows.Forms.Padding(0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(167, 16);
            this.pnlContent.TabIndex = 2;
            // 
            // MenuPopupWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(167, 56);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MenuPopupWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MenuPopupWindow";
            this.Deactivate += new System.EventHandler(this.MenuPopupWindow_Deactivate);
            this.Load += new System.EventHandler(this.MenuPopupWindow_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxButtom)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox picBoxTop;
        private System.Windows.Forms.PictureBox picBoxButtom;
        private System.Windows.Forms.Panel pnlContent;
    }
}
