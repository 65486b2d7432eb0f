/*
 * Shows an image like a PictureBox and overlays a dashed gray crosshair through the mouse pointer.
 * Mouse moves store the pointer location and set the over flag, mouse leave clears it, and both
 * invalidate the control so OnPaint runs again. OnPaint draws the normal picture first and adds
 * the two lines only while the flag is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenreRel.Graph {
    public class GraphBitmap : PictureBox {
        #region Members 
        private Point m_mousePointer = new Point();
        private bool m_mouseOver = false;
        private Pen m_linePen = new Pen(Color.Gray);
        #endregion

        public GraphBitmap()
            : base() {
            InitializeComponent();

            // Set once here, so every crosshair line shares this dashed gray pen.
            m_linePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.MouseLeave += GraphBitmap_MouseLeave;
            this.MouseMove += GraphBitmap_MouseMove;
        }

        void GraphBitmap_MouseLeave(object sender, EventArgs e) {
            m_mouseOver = false;
            this.Invalidate();
        }

        void GraphBitmap_MouseMove(object sender, MouseEventArgs e) {
            m_mousePointer = e.Location;
            m_mouseOver = true;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pe) {
            // Base painting comes first so the crosshair lands on top of the image.
            base.OnPaint(pe);
            if (m_mouseOver) {
                // The vertical line spans the full client height at the pointer's X; the next call
                // draws the horizontal one across the full width at its Y.
                pe.Graphics.DrawLine(m_linePen, m_mousePointer.X, 0,
                            m_mousePointer.X, this.ClientRectangle.Height);
                pe.Graphics.DrawLine(m_linePen, 0, m_mousePointer.Y,
                            this.ClientRectangle.Width, m_mousePointer.Y);
            }
        }

        #region Dispose
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
