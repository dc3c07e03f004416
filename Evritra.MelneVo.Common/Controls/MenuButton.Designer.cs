using System;
using Evritra.MelneVo.Common.Properties;

namespace Evritra.MelneVo.Common.Controls
{
    partial class MenuButton
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox picBoxContainer;
        private System.Windows.Forms.PictureBox picDownArrow;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.picDownArrow = new System.Windows.Forms.PictureBox();
            this.picBoxContainer = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picDownArrow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxContainer)).BeginInit();
            this.SuspendLayout();
            // 
            // picDownArrow
            // 
            this.picDownArrow.Image = global::Evritra.MelneVo.Common.Properties.Resources.Down_Arrow;
            this.picDownArrow.Location = new System.Drawing.Point(60, 72);
            this.picDownArrow.Margin = new System.Windows.Forms.Padding(0);
            this.picDownArrow.Name = "picDownArrow";
            this.picDownArrow.Size = new System.Drawing.Size(17, 9);
            this.picDownArrow.TabIndex = 1;
            this.picDownArrow.TabStop = false;
            this.picDownArrow.Visible = false;
            // 
            // picBoxContainer
            // 
            this.picBoxContainer.BackColor = System.Drawing.Color.Transparent;
            this.picBoxContainer.Location = new System.Drawing.Point(0, 0);
            this.picBoxContainer.Margin = new System.Windows.Forms.Padding(0);
            this.picBoxContainer.Name = "picBoxContainer";
            this.picBoxContainer.Size = new System.Drawing.Size(136, 72);
            this.picBoxContainer.TabIndex = 0;
            this.picBoxContainer.TabStop = false;
            this.picBoxContainer.MouseLeave += new System.EventHandler(this.picBoxContainer_MouseLeave);
            this.picBoxContainer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picBoxContainer_MouseMove);
            this.picBoxContainer.Click += new System.EventHandler(this.picBoxContainer_Click);
            this.picBoxContainer.MouseEnter += new System.EventHandler(this.picBoxContainer_MouseEnter);
            // 
            // MenuButton
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.picDownArrow);
            this.Controls.Add(this.picBoxContainer);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MenuButton";
            this.Size = new System.Drawing.Size(136, 80);
            ((System.ComponentModel.ISupportInitialize)(this.picDownArrow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxContainer)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
