/*
 * A control that paints its text rotated to read from bottom to top. It repaints whenever the text
 * changes or the control is resized.
 */
using global::System;
using global::System.Diagnostics;
using global::System.Drawing;
using global::System.Windows.Forms;
using global::System.ComponentModel;


namespace LANNONORWindowsControls
{
    public class VerticalLabel : Control
    {
        private Container components;

        public VerticalLabel()
        {
            // This is hooked before InitializeComponent, so the initial 24x100 size change already
            // passes through the repaint handler.
            Resize += new EventHandler(VerticalLabel_Resize);
            
            InitializeComponent();
        }

        /// <summary>
        /// Text is kept only in this field, not in the base Control text, and the setter
        /// invalidates so the next paint shows it.
        /// </summary>
        private String labelText;
        [
        Category("Verticallabel"),
        Description("Text is displayed vertically in container")
        ]
        public override string Text
        {
            get {return labelText;}
            set
            {
                labelText = value;
                Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            Size = new Size(24, 100);
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            float width, height;
            Pen transparentPen = new Pen(new Color(), 0f);
            SolidBrush transparent = new SolidBrush(new Color());
            SolidBrush drawBrush = new SolidBrush(ForeColor);

            base.OnPaint(e);
            
            // The control's full Size is used here, not ClientSize.
            width = base.Size.Width;
            height = base.Size.Height;
            
            e.Graphics.DrawRectangle(transparentPen, 0, 0, width, height);

            e.Graphics.FillRectangle(transparent, 0, 0, width, height);

            float x = 0f;
            float y = height;

            // Moving the origin to the bottom-left corner and rotating by 270 degrees points the
            // string's x axis upward, so text drawn at (0,0) starts at the bottom edge. For a
            // height of 100 the origin moves to (0,100).
            e.Graphics.TranslateTransform(x, y);
            e.Graphics.RotateTransform(270f);

            e.Graphics.DrawString(labelText, Font, drawBrush, 0f, 0f);
            // The pen and the brushes are created on every paint and disposed here.
            transparentPen.Dispose();
            transparent.Dispose();
            drawBrush.Dispose();
        }

        private void VerticalLabel_Resize(object sender, EventArgs e)
        {
            Invalidate();
        }
    }
}
