/*
 * A user control that pairs a NumericUpDown spinner with a TrackBar slider and labels for the
 * range ends, and keeps the two controls in step. The spinner holds the real decimal range,
 * increment and value. The public properties write to the spinner and copy integer-rounded values
 * into the trackbar. Dragging the slider writes the spinner. Any spinner change writes the
 * trackbar back and raises ValueChanged with the exact decimal value. The event hookups live in
 * the NumericUpDown1 and TrackBar1 property setters, so they take effect when InitializeComponent
 * assigns those properties.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.Diagnostics;
using global::System.Drawing;
using global::System.Runtime.CompilerServices;
using global::System.Windows.Forms;
using global::Microsoft.VisualBasic;
using global::Microsoft.VisualBasic.CompilerServices;


namespace LANNONORWindowsControls
{
    [DesignerGenerated()]
    public class TrackBarSpinner : UserControl
    {
        /// <summary>
        /// Backing delegate for the ValueChanged event; it is null while nothing is subscribed,
        /// which is why the raise site checks it.
        /// </summary>
        private ValueChangedEventHandler ValueChangedEvent;
        private System.ComponentModel.IContainer components;
        [AccessedThroughProperty("NumericUpDown1")]
        private NumericUpDown _NumericUpDown1;
        [AccessedThroughProperty("TrackBar1")]
        private TrackBar _TrackBar1;
        [AccessedThroughProperty("lblMin")]
        private Label _lblMin;
        [AccessedThroughProperty("lblMax")]
        private Label _lblMax;

        public TrackBarSpinner()
        {
            InitializeComponent();
        }

        private bool _LabelPercent;
        /// <summary>
        /// Only the Minimum and Maximum setters read this flag, when they build the label text. Set
        /// it before them, because changing it later leaves the existing labels unchanged.
        /// </summary>
        public bool LabelPercent
        {
            get
            {
                return _LabelPercent;
            }

            set
            {
                _LabelPercent = value;
            }
        }

        public decimal Minimum
        {
            get
            {
                return NumericUpDown1.Minimum;
            }

            set
            {
                NumericUpDown1.Minimum = value;
                // The trackbar only takes integers, so the decimal is rounded: a Minimum of 2.4
                // gives a trackbar minimum of 2, while the label shows "2.4", or "2.4%" when
                // LabelPercent is on.
                TrackBar1.Minimum = Conversions.ToInteger(value);
                lblMin.Text = Conversions.ToString(value) + (_LabelPercent ? "%" : "");
                // This reads the spinner's increment and writes it back, which copies the rounded
                // value into TrackBar1.SmallChange again after the range changes.
                Increment = Increment;
            }
        }

        public decimal Maximum
        {
            get
            {
                return NumericUpDown1.Maximum;
            }

            set
            {
                NumericUpDown1.Maximum = value;
                TrackBar1.Maximum = Conversions.ToInteger(value);
                lblMax.Text = Conversions.ToString(value) + (_LabelPercent ? "%" : "");
                Increment = Increment;
            }
        }

        public decimal Increment
        {
            get
            {
                return NumericUpDown1.Increment;
            }

            set
            {
                NumericUpDown1.Increment = value;
                // SmallChange is the slider's arrow-key step, also rounded: an Increment of 2.6
                // gives a SmallChange of 3.
                TrackBar1.SmallChange = Conversions.ToInteger(value);
            }
        }

        /// <summary>
        /// Only the trackbar uses this value; the spinner has no ticks.
        /// </summary>
        public int TickFrequency
        {
            get
            {
                return TrackBar1.TickFrequency;
            }

            set
            {
                TrackBar1.TickFrequency = value;
            }
        }

        public decimal Value
        {
            get
            {
                return NumericUpDown1.Value;
            }

            // The value goes only to the spinner. NumericUpDown throws ArgumentOutOfRangeException
            // outside Minimum..Maximum. It raises ValueChanged only when the value actually
            // differs, and that handler then moves the slider.
            set
            {
                NumericUpDown1.Value = value;
            }
        }

        // =========================================================
        // Control events
        // =========================================================

        private void TrackBar1_Scroll(object sender, EventArgs e)
        {
            // Scroll comes from user interaction with the trackbar. Writing the spinner then
            // triggers the handler below, which sets the trackbar to the same value. A rounded
            // trackbar end can lie outside a fractional range, so the value is kept inside it.
            NumericUpDown1.Value = Math.Min(Math.Max(TrackBar1.Value, NumericUpDown1.Minimum), NumericUpDown1.Maximum);
        }

        private void NumericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // The slider gets the rounded value, for example 42.6 puts the thumb at 43.
            TrackBar1.Value = Conversions.ToInteger(NumericUpDown1.Value);
            // Subscribers receive the spinner's exact decimal, not the rounded trackbar position.
            if (ValueChangedEvent is not null)
                ValueChangedEvent(this, NumericUpDown1.Value);
        }

        public delegate void ValueChangedEventHandler(TrackBarSpinner sender, decimal value);

        public event ValueChangedEventHandler ValueChanged
        {
            add
            {
                // Lock-free subscribe: combine with the current delegate, then CompareExchange
                // stores the result only if the field still holds the value that was read. If
                // another thread changed it in between, the returned value differs and the loop
                // retries with it, so no handler is lost.
                ValueChangedEventHandler ValueChangedEvent_definedDelegate;
                ValueChangedEvent_definedDelegate = ValueChangedEvent;
                ValueChangedEventHandler ValueChangedEvent_expectedDelegate;
                do
                {
                    ValueChangedEvent_expectedDelegate = ValueChangedEvent_definedDelegate;
                    ValueChangedEventHandler ValueChangedEvent_combinedDelegate = (ValueChangedEventHandler)global::System.Delegate.Combine(ValueChangedEvent_expectedDelegate, value);
                    ValueChangedEvent_definedDelegate = global::System.Threading.Interlocked.CompareExchange<ValueChangedEventHandler>(ref ValueChangedEvent, ValueChangedEvent_combinedDelegate, ValueChangedEvent_expectedDelegate);
                }
                while (((object)ValueChangedEvent_definedDelegate != (object)ValueChangedEvent_expectedDelegate));
            }

            remove
            {
                // Same retry loop as add, but it removes the handler from the current invocation
                // list.
                ValueChangedEventHandler ValueChangedEvent_definedDelegate;
                ValueChangedEvent_definedDelegate = ValueChangedEvent;
                ValueChangedEventHandler ValueChangedEvent_expectedDelegate;
                do
                {
                    ValueChangedEvent_expectedDelegate = ValueChangedEvent_definedDelegate;
                    ValueChangedEventHandler ValueChangedEvent_combinedDelegate = (ValueChangedEventHandler)global::System.Delegate.Remove(ValueChangedEvent_expectedDelegate, value);
                    ValueChangedEvent_definedDelegate = global::System.Threading.Interlocked.CompareExchange(ref ValueChangedEvent, ValueChangedEvent_combinedDelegate, ValueChangedEvent_expectedDelegate);
                }
                while (((object)ValueChangedEvent_definedDelegate != (object)ValueChangedEvent_expectedDelegate));
            }
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The base Dispose runs in finally so the control is released even if disposing
                // the container throws.
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Windows Forms Designer generated code

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            NumericUpDown1 = new NumericUpDown();
            TrackBar1 = new TrackBar();
            lblMin = new Label();
            lblMax = new Label();
            ((System.ComponentModel.ISupportInitialize)NumericUpDown1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TrackBar1).BeginInit();
            SuspendLayout();
            // 
            // NumericUpDown1
            // 
            NumericUpDown1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            NumericUpDown1.Location = new System.Drawing.Point(217, 11);
            NumericUpDown1.Margin = new Padding(0);
            NumericUpDown1.Name = "NumericUpDown1";
            NumericUpDown1.Size = new Size(50, 20);
            NumericUpDown1.TabIndex = 0;
            // 
            // TrackBar1
            // 
            TrackBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TrackBar1.AutoSize = false;
            TrackBar1.Location = new System.Drawing.Point(-4, 5);
            TrackBar1.Margin = new Padding(0);
            TrackBar1.Maximum = 100;
            TrackBar1.Name = "TrackBar1";
            TrackBar1.Size = new Size(218, 30);
            TrackBar1.TabIndex = 1;
            TrackBar1.TickFrequency = 10;
            // 
            // lblMin
            // 
            lblMin.AutoSize = true;
            lblMin.Location = new System.Drawing.Point(6, 33);
            lblMin.Margin = new Padding(5);
            lblMin.Name = "lblMin";
            lblMin.Size = new Size(34, 13);
            lblMin.TabIndex = 2;
            lblMin.Text = "lblMin";
            // 
            // lblMax
            // 
            lblMax.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblMax.ImageAlign = ContentAlignment.MiddleLeft;
            lblMax.Location = new System.Drawing.Point(178, 33);
            lblMax.Margin = new Padding(5);
            lblMax.Name = "lblMax";
            lblMax.Size = new Size(49, 13);
            lblMax.TabIndex = 3;
            lblMax.Text = "lblMax";
            lblMax.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // TrackBarSpinner
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lblMax);
            Controls.Add(lblMin);
            Controls.Add(TrackBar1);
            Controls.Add(NumericUpDown1);
            Margin = new Padding(0);
            Name = "TrackBarSpinner";
            Size = new Size(268, 50);
            ((System.ComponentModel.ISupportInitialize)NumericUpDown1).EndInit();
            ((System.ComponentModel.ISupportInitialize)TrackBar1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        internal virtual NumericUpDown NumericUpDown1
        {
            get
            {
                return _NumericUpDown1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Moves the ValueChanged handler from the old spinner to the new one, so the
                // handler follows whatever instance is assigned and a replaced control no longer
                // calls back.
                EventHandler eventHandler = NumericUpDown1_ValueChanged;
                if (_NumericUpDown1 is not null)
                {
                    _NumericUpDown1.ValueChanged -= eventHandler;
                }

                _NumericUpDown1 = value;
                if (_NumericUpDown1 is not null)
                {
                    _NumericUpDown1.ValueChanged += eventHandler;
                }
            }
        }

        internal virtual TrackBar TrackBar1
        {
            get
            {
                return _TrackBar1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same pattern for the slider's Scroll event, which fires on user interaction
                // rather than on every programmatic Value change.
                EventHandler eventHandler = TrackBar1_Scroll;
                if (_TrackBar1 is not null)
                {
                    _TrackBar1.Scroll -= eventHandler;
                }

                _TrackBar1 = value;
                if (_TrackBar1 is not null)
                {
                    _TrackBar1.Scroll += eventHandler;
                }
            }
        }

        /// <summary>
        /// No events are attached to the labels, so this setter only stores the reference.
        /// </summary>
        internal virtual Label lblMin
        {
            get
            {
                return _lblMin;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblMin = value;
            }
        }

        internal virtual Label lblMax
        {
            get
            {
                return _lblMax;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _lblMax = value;
            }
        }
    }
}
