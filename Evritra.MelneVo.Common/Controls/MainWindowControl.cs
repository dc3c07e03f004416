/*
 * Draws a window frame from a 3-by-3 grid of 10-pixel edge strips and corner images, and lets the
 * user drag those pieces to move and resize the parent control. Pressing any piece stores the
 * parent's location and size. Each later move with the left button held recomputes the parent's
 * bounds from that stored state and the screen mouse position, and ignores any result below the
 * minimum size. Three corners combine one horizontal and one vertical edge routine, while the
 * top-left corner uses a routine that changes both axes together or neither. A double-click on the
 * top strip is passed on through OnTopFrameClickEvent.
 */
namespace Evritra.MelneVo.Common.Controls
{
    using Evritra.MelneVo.Common.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class MainWindowControl : UserControl
    {
        /// <summary>
        /// Parent location stored at mouse-down. Left and top drags use it as the starting edge,
        /// and right and bottom drags measure the new size from it.
        /// </summary>
        private Point currentPoint;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Parent height and width at mouse-down. Left and top drags read these, so each move is
        /// computed from the press rather than from the previous move's result.
        /// </summary>
        private int originalHeight;
        private int originalWidth;
        /// <summary>
        /// Corner pieces showing resource images; each resizes along both axes.
        /// </summary>
        private PictureBox picBoxBottomLeft;
        private PictureBox picBoxBottomRight;
        private PictureBox picBoxTopLeft;
        private PictureBox picBoxTopRight;
        /// <summary>
        /// Lower bound for every vertical resize, also applied as the control's MinimumSize height.
        /// </summary>
        private static int MIN_HEIGHT = 600;
        /// <summary>
        /// The minimum frame is 1000 by 600 pixels, and the designer layout below is built at
        /// exactly that size.
        /// </summary>
        private static int MIN_WIDTH = 1000;
        /// <summary>
        /// Black 10-pixel edge strips; each resizes along one axis, and the top strip also handles
        /// the double-click.
        /// </summary>
        private Panel pnlBottom;
        private TableLayoutPanel pnlContainer;
        private Panel pnlMiddleLeft;
        private Panel pnlMiddleRight;
        private Panel pnlTop;

        public event EventHandler OnTopFrameClickEvent;

        public MainWindowControl()
        {
            this.InitializeComponent();
            // Painting everything in WM_PAINT into a double buffer limits flicker while the frame
            // redraws during drags; UpdateStyles applies the styles to the existing window.
            base.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            base.UpdateStyles();
        }

        /// <summary>
        /// Sets the parent height to the distance from its fixed top edge to the mouse. Example:
        /// top at Y=100 and mouse at Y=750 gives 650; a mouse at Y=650 would give 550, so that move
        /// is ignored and the last accepted height stays. Mouse position is in screen coordinates,
        /// which match the stored location when the parent is a top-level form.
        /// </summary>
        private void ChangeBottomSize()
        {
            if (Control.MousePosition.Y - this.currentPoint.Y >= MIN_HEIGHT)
            {
                base.Parent.Height = Control.MousePosition.Y - this.currentPoint.Y;
                if (base.Parent.Height < MIN_HEIGHT)
                {
                    base.Parent.Height = MIN_HEIGHT;
                }
            }
        }

        /// <summary>
        /// Shows resize cursors only while the hosting form is in its normal state, so a maximized
        /// or minimized window shows the arrow over its edges; ParentForm must be non-null.
        /// </summary>
        private void ChangeCursor(Cursor cursor)
        {
            if (base.ParentForm.WindowState == FormWindowState.Normal)
            {
                base.Cursor = cursor;
            }
            else
            {
                base.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Moves the left edge to the mouse while the right edge stays where it was at mouse-down.
        /// Example: parent at X=200 with width 1200; mouse at X=300 gives location X=300 and width
        /// 1100, so the right edge stays at 1400. Mouse at X=450 would give 950, below the minimum,
        /// so nothing changes.
        /// </summary>
        private void ChangeMiddleLeftSize()
        {
            if (this.originalWidth - (Control.MousePosition.X - this.currentPoint.X) >= MIN_WIDTH)
            {
                // Holds this control's layout until both location and width are set, so layout
                // runs once per move.
                base.SuspendLayout();
                // Y comes from the stored location rather than the mouse, so a horizontal drag
                // never moves the frame vertically.
                base.Parent.Location = new Point(Control.MousePosition.X, this.currentPoint.Y);
                base.Parent.Width = this.originalWidth - (Control.MousePosition.X - this.currentPoint.X);
                if (base.Parent.Width < MIN_WIDTH)
                {
                    base.Parent.Width = MIN_WIDTH;
                }
                base.ResumeLayout();
            }
        }

        /// <summary>
        /// Width becomes the distance from the fixed left edge to the mouse. Example: left edge at
        /// X=200 and mouse at X=1300 gives 1100.
        /// </summary>
        private void ChangeMiddleRightSize()
        {
            if (Control.MousePosition.X - this.currentPoint.X >= MIN_WIDTH)
            {
                base.SuspendLayout();
                base.Parent.Width = Control.MousePosition.X - this.currentPoint.X;
                if (base.Parent.Width < MIN_WIDTH)
                {
                    base.Parent.Width = MIN_WIDTH;
                }
                base.ResumeLayout();
            }
        }

        /// <summary>
        /// Moves the top-left corner to the mouse while the bottom-right corner stays put, but only
        /// when both new dimensions reach the minimum; if either falls short, neither changes.
        /// Example: stored (200,100) and 1200x800 with the mouse at (250,150) gives location
        /// (250,150) and size 1150x750. A mouse at (450,150) would make the width 950, so the
        /// height is left unchanged too.
        /// </summary>
        private void ChangeTopLeftSize()
        {
            if (this.originalHeight - (Control.MousePosition.Y - this.currentPoint.Y) >= MIN_HEIGHT)
            {
                if (this.originalWidth - (Control.MousePosition.X - this.currentPoint.X) >= MIN_WIDTH)
                {
                    base.Parent.Location = new Point(Control.MousePosition.X, Control.MousePosition.Y);
                    base.Parent.Width = this.originalWidth - (Control.MousePosition.X - this.currentPoint.X);
                    base.Parent.Height = this.originalHeight - (Control.MousePosition.Y - this.currentPoint.Y);
                    if (base.Parent.Width < MIN_WIDTH)
                    {
                        base.Parent.Width = MIN_WIDTH;
                    }
                    if (base.Parent.Height < MIN_HEIGHT)
                    {
                        base.Parent.Height = MIN_HEIGHT;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the top edge to the mouse with X kept from the stored location and the bottom edge
        /// fixed. Example: top at 100 and height 800 with the mouse at Y=150 gives location Y=150
        /// and height 750.
        /// </summary>
        private void ChangeTopSize()
        {
            if (this.originalHeight - (Control.MousePosition.Y - this.currentPoint.Y) >= MIN_HEIGHT)
            {
                base.Parent.Location = new Point(this.currentPoint.X, Control.MousePosition.Y);
                base.Parent.Height = this.originalHeight - (Control.MousePosition.Y - this.currentPoint.Y);
                if (base.Parent.Height < MIN_HEIGHT)
                {
                    base.Parent.Height = MIN_HEIGHT;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Must run on mouse-down before any drag move, because every Change routine computes from
        /// these three values. Without a fresh snapshot, a drag would start from the bounds of the
        /// previous drag.
        /// </summary>
        private void GetLocation()
        {
            this.currentPoint = base.Parent.Location;
            this.originalWidth = base.Parent.Width;
            this.originalHeight = base.Parent.Height;
        }

        /// <summary>
        /// Builds a 3-by-3 TableLayoutPanel that fills the control. The outer rows and columns are
        /// fixed at 10 pixels and the middle ones take all remaining space, so the edges keep their
        /// thickness at any size. Corners are picture boxes, edges are black panels, and the centre
        /// cell stays empty so mouse moves there reach the container itself.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlContainer = new TableLayoutPanel();
            this.picBoxTopLeft = new PictureBox();
            this.picBoxTopRight = new PictureBox();
            this.pnlMiddleLeft = new Panel();
            this.pnlMiddleRight = new Panel();
            this.pnlBottom = new Panel();
            this.picBoxBottomLeft = new PictureBox();
            this.picBoxBottomRight = new PictureBox();
            this.pnlTop = new Panel();
            this.pnlContainer.SuspendLayout();
            ((ISupportInitialize)this.picBoxTopLeft).BeginInit();
            ((ISupportInitialize)this.picBoxTopRight).BeginInit();
            ((ISupportInitialize)this.picBoxBottomLeft).BeginInit();
            ((ISupportInitialize)this.picBoxBottomRight).BeginInit();
            base.SuspendLayout();
            this.pnlContainer.ColumnCount = 3;
            this.pnlContainer.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10f));
            this.pnlContainer.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.pnlContainer.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10f));
            this.pnlContainer.Controls.Add(this.picBoxTopLeft, 0, 0);
            this.pnlContainer.Controls.Add(this.picBoxTopRight, 2, 0);
            this.pnlContainer.Controls.Add(this.pnlMiddleLeft, 0, 1);
            this.pnlContainer.Controls.Add(this.pnlMiddleRight, 2, 1);
            this.pnlContainer.Controls.Add(this.pnlBottom, 1, 2);
            this.pnlContainer.Controls.Add(this.picBoxBottomLeft, 0, 2);
            this.pnlContainer.Controls.Add(this.picBoxBottomRight, 2, 2);
            this.pnlContainer.Controls.Add(this.pnlTop, 1, 0);
            this.pnlContainer.Dock = DockStyle.Fill;
            this.pnlContainer.Location = new Point(0, 0);
            this.pnlContainer.Margin = new Padding(0);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.RowCount = 3;
            this.pnlContainer.RowStyles.Add(new RowStyle(SizeType.Absolute, 10f));
            this.pnlContainer.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.pnlContainer.RowStyles.Add(new RowStyle(SizeType.Absolute, 10f));
            this.pnlContainer.Size = new Size(MIN_WIDTH, MIN_HEIGHT);
            this.pnlContainer.TabIndex = 0;
            this.pnlContainer.MouseMove += new MouseEventHandler(this.pnlContainer_MouseMove);
            this.picBoxTopLeft.Image = Resources.Top_Left;
            this.picBoxTopLeft.Location = new Point(0, 0);
            this.picBoxTopLeft.Margin = new Padding(0);
            this.picBoxTopLeft.Name = "picBoxTopLeft";
            this.picBoxTopLeft.Size = new Size(10, 10);
            this.picBoxTopLeft.TabIndex = 0;
            this.picBoxTopLeft.TabStop = false;
            this.picBoxTopLeft.MouseMove += new MouseEventHandler(this.picBoxTopLeft_MouseMove);
            this.picBoxTopLeft.MouseDown += new MouseEventHandler(this.picBoxTopLeft_MouseDown);
            this.picBoxTopRight.Image = Resources.Top_Right;
            this.picBoxTopRight.Location = new Point(990, 0);
            this.picBoxTopRight.Margin = new Padding(0);
            this.picBoxTopRight.Name = "picBoxTopRight";
            this.picBoxTopRight.Size = new Size(10, 10);
            this.picBoxTopRight.TabIndex = 1;
            this.picBoxTopRight.TabStop = false;
            this.picBoxTopRight.MouseMove += new MouseEventHandler(this.picBoxTopRight_MouseMove);
            this.picBoxTopRight.MouseDown += new MouseEventHandler(this.picBoxTopRight_MouseDown);
            this.pnlMiddleLeft.Anchor = AnchorStyles.Bottom | AnchorStyles.Top;
            this.pnlMiddleLeft.BackColor = Color.Black;
            this.pnlMiddleLeft.Location = new Point(0, 10);
            this.pnlMiddleLeft.Margin = new Padding(0);
            this.pnlMiddleLeft.Name = "pnlMiddleLeft";
            this.pnlMiddleLeft.Size = new Size(10, 580);
            this.pnlMiddleLeft.TabIndex = 3;
            this.pnlMiddleLeft.MouseMove += new MouseEventHandler(this.pnlMiddleLeft_MouseMove);
            this.pnlMiddleLeft.MouseDown += new MouseEventHandler(this.pnlMiddleLeft_MouseDown);
            this.pnlMiddleRight.Anchor = AnchorStyles.Bottom | AnchorStyles.Top;
            this.pnlMiddleRight.BackColor = Color.Black;
            this.pnlMiddleRight.Location = new Point(990, 10);
            this.pnlMiddleRight.Margin = new Padding(0);
            this.pnlMiddleRight.Name = "pnlMiddleRight";
            this.pnlMiddleRight.Size = new Size(10, 580);
            this.pnlMiddleRight.TabIndex = 4;
            this.pnlMiddleRight.MouseMove += new MouseEventHandler(this.pnlMiddleRight_MouseMove);
            this.pnlMiddleRight.MouseDown += new MouseEventHandler(this.pnlMiddleRight_MouseDown);
            this.pnlBottom.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.pnlBottom.BackColor = Color.Black;
            this.pnlBottom.Location = new Point(10, 590);
            this.pnlBottom.Margin = new Padding(0);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new Size(980, 10);
            this.pnlBottom.TabIndex = 5;
            this.pnlBottom.MouseMove += new MouseEventHandler(this.pnlBottom_MouseMove);
            this.pnlBottom.MouseDown += new MouseEventHandler(this.pnlBottom_MouseDown);
            this.picBoxBottomLeft.Image = Resources.Bottom_Left;
            this.picBoxBottomLeft.Location = new Point(0, 590);
            this.picBoxBottomLeft.Margin = new Padding(0);
            this.picBoxBottomLeft.Name = "picBoxBottomLeft";
            this.picBoxBottomLeft.Size = new Size(10, 10);
            this.picBoxBottomLeft.TabIndex = 6;
            this.picBoxBottomLeft.TabStop = false;
            this.picBoxBottomLeft.MouseMove += new MouseEventHandler(this.picBoxBottomLeft_MouseMove);
            this.picBoxBottomLeft.MouseDown += new MouseEventHandler(this.picBoxBottomLeft_MouseDown);
            this.picBoxBottomRight.Image = Resources.Bottom_Right;
            this.picBoxBottomRight.Location = new Point(990, 590);
            this.picBoxBottomRight.Margin = new Padding(0);
            this.picBoxBottomRight.Name = "picBoxBottomRight";
            this.picBoxBottomRight.Size = new Size(10, 10);
            this.picBoxBottomRight.TabIndex = 7;
            this.picBoxBottomRight.TabStop = false;
            this.picBoxBottomRight.MouseMove += new MouseEventHandler(this.picBoxBottomRight_MouseMove);
            this.picBoxBottomRight.MouseDown += new MouseEventHandler(this.picBoxBottomRight_MouseDown);
            this.pnlTop.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.pnlTop.BackColor = Color.Black;
            this.pnlTop.Location = new Point(10, 0);
            this.pnlTop.Margin = new Padding(0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(980, 10);
            this.pnlTop.TabIndex = 2;
            this.pnlTop.MouseMove += new MouseEventHandler(this.pnlTop_MouseMove);
            this.pnlTop.MouseDoubleClick += new MouseEventHandler(this.pnlTop_MouseDoubleClick);
            this.pnlTop.MouseDown += new MouseEventHandler(this.pnlTop_MouseDown);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            base.Controls.Add(this.pnlContainer);
            this.DoubleBuffered = true;
            this.MinimumSize = new Size(MIN_WIDTH, MIN_HEIGHT);
            base.Name = "MainWindowControl";
            base.Size = new Size(MIN_WIDTH, MIN_HEIGHT);
            this.pnlContainer.ResumeLayout(false);
            ((ISupportInitialize)this.picBoxTopLeft).EndInit();
            ((ISupportInitialize)this.picBoxTopRight).EndInit();
            ((ISupportInitialize)this.picBoxBottomLeft).EndInit();
            ((ISupportInitialize)this.picBoxBottomRight).EndInit();
            base.ResumeLayout(false);
        }

        private void picBoxBottomLeft_MouseDown(object sender, MouseEventArgs e)
        {
            this.GetLocation();
        }

        private void picBoxBottomLeft_MouseMove(object sender, MouseEventArgs e)
        {
            // The cursor is set on every move, but resizing runs only while the left button is
            // held.
            this.ChangeCursor(Cursors.SizeNESW);
            if (e.Button == MouseButtons.Left)
            {
                // Both routines read only the stored values and neither reads the parent's current
                // bounds, so their order does not change the result.
                this.ChangeMiddleLeftSize();
                this.ChangeBottomSize();
            }
        }

        private void picBoxBottomRight_MouseDown(object sender, MouseEventArgs e)
        {
            this.GetLocation();
        }

        private void picBoxBottomRight_MouseMove(object sender, MouseEventArgs e)
        {
            this.ChangeCursor(Cursors.SizeNWSE);
            if (e.Button == MouseButtons.Left)
            {
                this.ChangeMiddleRightSize();
                this.ChangeBottomSize();
            }
        }

        private void picBoxTopLeft_MouseDown(object sender, MouseEventArgs e)
        {
            this.GetLocation();
        }

        private void picBoxTopLeft_MouseMove(object sender, MouseEventArgs e)
        {
            this.ChangeCursor(Cursors.SizeNWSE);
            if (e.Button == MouseButtons.Left)
            {
                // The corner moves only when both axes stay at or above the minimum.
                this.ChangeTopLeftSize();
            }
        }

        private void picBoxTopRight_MouseDown(object sender, MouseEventArgs e)
        {
            this.GetLocation();
        }

        private void picBoxTopRight_MouseMove(object sender, MouseEventArgs e)
        {
            this.ChangeCursor(Cursors.SizeNESW);
            if (e.Button == MouseButtons.Left)
            {
                // ChangeTopSize keeps X from the stored location, so the following width change
                // still measures from the unchanged left edge.
                this.ChangeTopSize();
                this.ChangeMiddleRightSize();
            }
        }

        private void pnlBottom_MouseDown(object sender, MouseEventArgs e)
        {
            this.GetLocation();
        }

        private void pnlBottom_MouseMove(object sender, MouseEventArgs e)
        {
            this.ChangeCursor(Cursors.SizeNS);
            if (e.Button == MouseButtons.Left)
            {
                this.ChangeBottomSize();
            }
        }

        private void pnlContainer_MouseMove(object sender, MouseEventArgs e)
        {
            // Fires over the empty centre cell and resets any resize cursor left by an edge piece
            // to the arrow.
            base.Cursor = Cursors.Arrow;
        }

        private void pnlMiddleLeft_MouseDown(object sender, MouseEventArgs e)
        {
            this.GetLocation();
        }

        private void pnlMiddleLeft_MouseMove(object sender, MouseEventArgs e)
        {
            this.ChangeCursor(Cursors.SizeWE);
            if (e.Button == MouseButtons.Left)
            {
                this.ChangeMiddleLeftSize();
            }
        }

        private void pnlMiddleRight_MouseDown(object sender, MouseEventArgs e)
        {
            this.GetLocation();
        }

        private void pnlMiddleRight_MouseMove(object sender, MouseEventArgs e)
        {
            this.ChangeCursor(Cursors.SizeWE);
            if (e.Button == MouseButtons.Left)
            {
                this.ChangeMiddleRightSize();
            }
        }

        private void pnlTop_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Nothing is raised when no handler is subscribed; the top strip is passed on as the
            // sender.
            if (this.OnTopFrameClickEvent != null)
            {
                this.OnTopFrameClickEvent(sender, e);
            }
        }

        private void pnlTop_MouseDown(object sender, MouseEventArgs e)
        {
            this.GetLocation();
        }

        private void pnlTop_MouseMove(object sender, MouseEventArgs e)
        {
            this.ChangeCursor(Cursors.SizeNS);
            if (e.Button == MouseButtons.Left)
            {
                this.ChangeTopSize();
            }
        }
    }
}
