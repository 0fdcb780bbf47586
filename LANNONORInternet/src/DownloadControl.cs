using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace LANNONOR.Internet
{
    [Guid("198b416c-eac6-4220-be3f-2efde76981ab") /* Required for interop type library registration */]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(DownloadControl.__DownloadControl))]
    [DesignerGenerated]
    [ComClass("198b416c-eac6-4220-be3f-2efde76981ab", "a04564b6-5048-427b-9ca6-2ca60cdabb0e", "b2cb0530-270a-48f3-a658-9760e46e2794")]
    public class DownloadControl : UserControl, DownloadControl._DownloadControl
    {
        private IContainer components;

        [AccessedThroughProperty("btnCancel")]
        private Button _btnCancel;

        [AccessedThroughProperty("Label6")]
        private Label _Label6;

        [AccessedThroughProperty("lblStatus")]
        private Label _lblStatus;

        [AccessedThroughProperty("btnDownload")]
        private Button _btnDownload;

        [AccessedThroughProperty("txtURL")]
        private TextBox _txtURL;

        [AccessedThroughProperty("ProgressBar1")]
        private ProgressBar _ProgressBar1;

        [AccessedThroughProperty("Label3")]
        private Label _Label3;

        [AccessedThroughProperty("Label2")]
        private Label _Label2;

        [AccessedThroughProperty("Label1")]
        private Label _Label1;

        [AccessedThroughProperty("StatusTimer")]
        private Timer _StatusTimer;

        [AccessedThroughProperty("BackgroundWorker1")]
        private BackgroundWorker _BackgroundWorker1;

        [AccessedThroughProperty("txtFileName")]
        private TextBox _txtFileName;

        [AccessedThroughProperty("chkEditURL")]
        private CheckBox _chkEditURL;

        [AccessedThroughProperty("ToolTip1")]
        private ToolTip _ToolTip1;

        [AccessedThroughProperty("btnDefaultURL")]
        private Button _btnDefaultURL;

        public const string ClassId = "198b416c-eac6-4220-be3f-2efde76981ab";
        public const string InterfaceId = "a04564b6-5048-427b-9ca6-2ca60cdabb0e";
        public const string EventsId = "b2cb0530-270a-48f3-a658-9760e46e2794";
        private DownloadControl.ClickEventHandler ClickEvent;
        private DownloadControl.DblClickEventHandler DblClickEvent;

        private const int DOWNLOADBLOCKSIZE = 4096;

        private const int RECALCULATEPROGRESSEVERY = 100;

        private const int TIMEOUT_MS = 10000;

        private long length;

        private int nTotalRead;

        private double currentspeed;

        private double percent;

        private StringBuilder sb;

        private UTF8Encoding enc;

        private DownloadControl.onDownloadCompleteEventHandler onDownloadCompleteEvent;

        private DownloadControl.onDownloadBeginEventHandler onDownloadBeginEvent;

        private DownloadControl.OnDownloadCanceledEventHandler OnDownloadCanceledEvent;

        private DownloadControl.OnDownloadCompleteOrCanceledEventHandler OnDownloadCompleteOrCanceledEvent;

        private Settings config;

        private bool URLedited;

        private string DesignURL;

        private string _SaveAsFileName;

        private string _ConfigFileName;

        private string _ConfigSection;

        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new Container();
            btnCancel = new Button();
            lblStatus = new Label();
            btnDownload = new Button();
            txtURL = new TextBox();
            ProgressBar1 = new ProgressBar();
            Label3 = new Label();
            Label2 = new Label();
            Label1 = new Label();
            StatusTimer = new Timer(components);
            BackgroundWorker1 = new BackgroundWorker();
            txtFileName = new TextBox();
            chkEditURL = new CheckBox();
            btnDefaultURL = new Button();
            ToolTip1 = new ToolTip(components);
            SuspendLayout();
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.Enabled = false;
            btnCancel.Location = new Point(534, 42);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(68, 22);
            btnCancel.TabIndex = 19;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            lblStatus.Location = new Point(7, 123);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(494, 13);
            lblStatus.TabIndex = 16;
            btnDownload.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnDownload.Location = new Point(534, 15);
            btnDownload.Name = "btnDownload";
            btnDownload.Size = new Size(68, 23);
            btnDownload.TabIndex = 15;
            btnDownload.Text = "Download";
            btnDownload.UseVisualStyleBackColor = true;
            txtURL.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtURL.Enabled = false;
            txtURL.Location = new Point(34, 14);
            txtURL.Name = "txtURL";
            txtURL.Size = new Size(494, 20);
            txtURL.TabIndex = 14;
            ProgressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ProgressBar1.Location = new Point(6, 96);
            ProgressBar1.Name = "ProgressBar1";
            ProgressBar1.Size = new Size(597, 23);
            ProgressBar1.TabIndex = 13;
            Label3.Location = new Point(2, 63);
            Label3.Name = "Label3";
            Label3.Size = new Size(499, 13);
            Label3.TabIndex = 12;
            Label3.Text = "File size:";
            Label2.Location = new Point(3, 80);
            Label2.Name = "Label2";
            Label2.Size = new Size(431, 13);
            Label2.TabIndex = 11;
            Label2.Text = "Download speed:";
            Label1.Location = new Point(2, 18);
            Label1.Name = "Label1";
            Label1.Size = new Size(44, 13);
            Label1.TabIndex = 10;
            Label1.Text = "URL";
            StatusTimer.Interval = 1000;
            BackgroundWorker1.WorkerSupportsCancellation = true;
            txtFileName.Location = new Point(99, 15);
            txtFileName.Name = "txtFileName";
            txtFileName.Size = new Size(324, 20);
            txtFileName.TabIndex = 14;
            chkEditURL.AutoSize = true;
            chkEditURL.Location = new Point(62, 39);
            chkEditURL.Name = "chkEditURL";
            chkEditURL.Size = new Size(69, 17);
            chkEditURL.TabIndex = 20;
            chkEditURL.Text = "Edit URL";
            ToolTip1.SetToolTip(chkEditURL, "Checkmark this to enable changing of URL");
            chkEditURL.UseVisualStyleBackColor = true;
            btnDefaultURL.Location = new Point(140, 37);
            btnDefaultURL.Name = "btnDefaultURL";
            btnDefaultURL.Size = new Size(53, 22);
            btnDefaultURL.TabIndex = 21;
            btnDefaultURL.Text = "Default";
            btnDefaultURL.UseVisualStyleBackColor = true;
            btnDefaultURL.Visible = false;
            ToolTip1.IsBalloon = true;
            ToolTip1.ShowAlways = true;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(txtURL);
            Controls.Add(btnDefaultURL);
            Controls.Add(chkEditURL);
            Controls.Add(btnCancel);
            Controls.Add(lblStatus);
            Controls.Add(btnDownload);
            Controls.Add(ProgressBar1);
            Controls.Add(Label3);
            Controls.Add(Label2);
            Controls.Add(Label1);
            Name = "DownloadControl";
            Size = new Size(613, 150);
            ResumeLayout(false);
            PerformLayout();
        }

        internal virtual Button btnCancel
        {
            get
            {
                return this._btnCancel;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.btnCancel_Click;
                if (this._btnCancel != null)
                {
                    this._btnCancel.Click -= handler;
                }
                this._btnCancel = value;
                if (this._btnCancel != null)
                {
                    this._btnCancel.Click += handler;
                }
            }
        }

        internal virtual Label Label6
        {
            get
            {
                return this._Label6;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label6 = value;
            }
        }

        internal virtual Label lblStatus
        {
            get
            {
                return this._lblStatus;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._lblStatus = value;
            }
        }

        internal virtual Button btnDownload
        {
            get
            {
                return this._btnDownload;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.btnDownload_Click;
                if (this._btnDownload != null)
                {
                    this._btnDownload.Click -= handler;
                }
                this._btnDownload = value;
                if (this._btnDownload != null)
                {
                    this._btnDownload.Click += handler;
                }
            }
        }

        internal virtual TextBox txtURL
        {
            get
            {
                return this._txtURL;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.txtURL_TextChanged;
                if (this._txtURL != null)
                {
                    this._txtURL.TextChanged -= handler;
                }
                this._txtURL = value;
                if (this._txtURL != null)
                {
                    this._txtURL.TextChanged += handler;
                }
            }
        }

        internal virtual ProgressBar ProgressBar1
        {
            get
            {
                return this._ProgressBar1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._ProgressBar1 = value;
            }
        }

        internal virtual Label Label3
        {
            get
            {
                return this._Label3;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label3 = value;
            }
        }

        internal virtual Label Label2
        {
            get
            {
                return this._Label2;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.Label2_Click;
                if (this._Label2 != null)
                {
                    this._Label2.Click -= handler;
                }
                this._Label2 = value;
                if (this._Label2 != null)
                {
                    this._Label2.Click += handler;
                }
            }
        }

        internal virtual Label Label1
        {
            get
            {
                return this._Label1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._Label1 = value;
            }
        }

        internal virtual Timer StatusTimer
        {
            get
            {
                return this._StatusTimer;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.StatusTimer_Tick;
                if (this._StatusTimer != null)
                {
                    this._StatusTimer.Tick -= handler;
                }
                this._StatusTimer = value;
                if (this._StatusTimer != null)
                {
                    this._StatusTimer.Tick += handler;
                }
            }
        }

        internal virtual BackgroundWorker BackgroundWorker1
        {
            get
            {
                return this._BackgroundWorker1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                DoWorkEventHandler handler = this.BackgroundWorker1_DoWork;
                if (this._BackgroundWorker1 != null)
                {
                    this._BackgroundWorker1.DoWork -= handler;
                }
                this._BackgroundWorker1 = value;
                if (this._BackgroundWorker1 != null)
                {
                    this._BackgroundWorker1.DoWork += handler;
                }
            }
        }

        internal virtual TextBox txtFileName
        {
            get
            {
                return this._txtFileName;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._txtFileName = value;
            }
        }

        internal virtual CheckBox chkEditURL
        {
            get
            {
                return this._chkEditURL;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.chkEditURL_CheckedChanged;
                if (this._chkEditURL != null)
                {
                    this._chkEditURL.CheckedChanged -= handler;
                }
                this._chkEditURL = value;
                if (this._chkEditURL != null)
                {
                    this._chkEditURL.CheckedChanged += handler;
                }
            }
        }

        internal virtual ToolTip ToolTip1
        {
            get
            {
                return this._ToolTip1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._ToolTip1 = value;
            }
        }

        internal virtual Button btnDefaultURL
        {
            get
            {
                return this._btnDefaultURL;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.btnDefaultURL_Click;
                if (this._btnDefaultURL != null)
                {
                    this._btnDefaultURL.Click -= handler;
                }
                this._btnDefaultURL = value;
                if (this._btnDefaultURL != null)
                {
                    this._btnDefaultURL.Click += handler;
                }
            }
        }

        [ComRegisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void Register(Type t)
        {
            ComRegistration.RegisterControl(t);
        }

        [ComUnregisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void Unregister(Type t)
        {
            ComRegistration.UnregisterControl(t);
        }

        public new event ClickEventHandler Click
        {
            add
            {
                ClickEventHandler current = this.ClickEvent;
                ClickEventHandler previous;
                do
                {
                    previous = current;
                    ClickEventHandler combined = (ClickEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<ClickEventHandler>(ref this.ClickEvent, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                ClickEventHandler current = this.ClickEvent;
                ClickEventHandler previous;
                do
                {
                    previous = current;
                    ClickEventHandler combined = (ClickEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<ClickEventHandler>(ref this.ClickEvent, combined, previous);
                }
                while (current != previous);
            }
        }

        public new event DblClickEventHandler DblClick
        {
            add
            {
                DblClickEventHandler current = this.DblClickEvent;
                DblClickEventHandler previous;
                do
                {
                    previous = current;
                    DblClickEventHandler combined = (DblClickEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<DblClickEventHandler>(ref this.DblClickEvent, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                DblClickEventHandler current = this.DblClickEvent;
                DblClickEventHandler previous;
                do
                {
                    previous = current;
                    DblClickEventHandler combined = (DblClickEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<DblClickEventHandler>(ref this.DblClickEvent, combined, previous);
                }
                while (current != previous);
            }
        }

        private void InteropUserControl_Click(object sender, EventArgs e)
        {
            ClickEventHandler clickEvent = this.ClickEvent;
            if (clickEvent != null)
            {
                clickEvent();
            }
        }

        private void InteropUserControl_DoubleClick(object sender, EventArgs e)
        {
            DblClickEventHandler dblClickEvent = this.DblClickEvent;
            if (dblClickEvent != null)
            {
                dblClickEvent();
            }
        }

        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        public int ForegroundColor
        {
            get
            {
                return ActiveXControlHelpers.GetOleColorFromColor(base.ForeColor);
            }
            set
            {
                base.ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        public int BackgroundColor
        {
            get
            {
                return ActiveXControlHelpers.GetOleColorFromColor(base.BackColor);
            }
            set
            {
                base.BackColor = ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        public override Image BackgroundImage
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                {
                    Interaction.MsgBox("Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.", MsgBoxStyle.Information);
                }
                base.BackgroundImage = null;
            }
        }

        public override void Refresh()
        {
            base.Refresh();
        }

        private void UserControl_LostFocus(object sender, EventArgs e)
        {
            ActiveXControlHelpers.HandleFocus(this);
        }

        public DownloadControl() : base()
        {
            base.Click += InteropUserControl_Click;
            this.DoubleClick += InteropUserControl_DoubleClick;
            this.LostFocus += UserControl_LostFocus;
            this.ControlAdded += InteropUserControl_ControlAdded;

            sb = null;
            enc = new UTF8Encoding();

            // For application configurations
            config = new Settings();

            URLedited = false;

            _ConfigFileName = "URLs.config";

            InitializeComponent();
            this.OnCreateControl();
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0007: // WM_SETFOCUS
                    OnEnter(new EventArgs());
                    break;
                case 0x210: // WM_PARENTNOTIFY
                    if (m.WParam.ToInt32() == 513 || m.WParam.ToInt32() == 516)
                    {
                        if (!ContainsFocus)
                        {
                            OnEnter(new EventArgs());
                        }
                    }
                    break;
                case 0x0002: // WM_DESTROY
                    if (!this.IsDisposed && !this.Disposing)
                    {
                        dispose();
                    }
                    break;
            }

            base.WndProc(ref m);
        }

        private void InteropUserControl_ControlAdded(object sender, ControlEventArgs e)
        {
            ActiveXControlHelpers.WireUpHandlers(e.Control, new EventHandler(ValidationHandler));
        }

        internal void ValidationHandler(object sender, EventArgs e)
        {
            if (!this.ContainsFocus)
            {
                this.OnLeave(e);
                if (this.CausesValidation)
                {
                    CancelEventArgs ev = new CancelEventArgs();
                    this.OnValidating(ev);
                    if (ev.Cancel && this.ActiveControl != null)
                    {
                        this.ActiveControl.Focus();
                        return;
                    }
                    this.OnValidated(e);
                }
            }
        }

        public event onDownloadCompleteEventHandler onDownloadComplete
        {
            add
            {
                DownloadControl.onDownloadCompleteEventHandler current = this.onDownloadCompleteEvent;
                DownloadControl.onDownloadCompleteEventHandler previous;
                do
                {
                    previous = current;
                    DownloadControl.onDownloadCompleteEventHandler combined = (DownloadControl.onDownloadCompleteEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<DownloadControl.onDownloadCompleteEventHandler>(ref this.onDownloadCompleteEvent, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                DownloadControl.onDownloadCompleteEventHandler current = this.onDownloadCompleteEvent;
                DownloadControl.onDownloadCompleteEventHandler previous;
                do
                {
                    previous = current;
                    DownloadControl.onDownloadCompleteEventHandler combined = (DownloadControl.onDownloadCompleteEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<DownloadControl.onDownloadCompleteEventHandler>(ref this.onDownloadCompleteEvent, combined, previous);
                }
                while (current != previous);
            }
        }

        public event onDownloadBeginEventHandler onDownloadBegin
        {
            add
            {
                DownloadControl.onDownloadBeginEventHandler current = this.onDownloadBeginEvent;
                DownloadControl.onDownloadBeginEventHandler previous;
                do
                {
                    previous = current;
                    DownloadControl.onDownloadBeginEventHandler combined = (DownloadControl.onDownloadBeginEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<DownloadControl.onDownloadBeginEventHandler>(ref this.onDownloadBeginEvent, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                DownloadControl.onDownloadBeginEventHandler current = this.onDownloadBeginEvent;
                DownloadControl.onDownloadBeginEventHandler previous;
                do
                {
                    previous = current;
                    DownloadControl.onDownloadBeginEventHandler combined = (DownloadControl.onDownloadBeginEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<DownloadControl.onDownloadBeginEventHandler>(ref this.onDownloadBeginEvent, combined, previous);
                }
                while (current != previous);
            }
        }

        public event OnDownloadCanceledEventHandler OnDownloadCanceled
        {
            add
            {
                DownloadControl.OnDownloadCanceledEventHandler current = this.OnDownloadCanceledEvent;
                DownloadControl.OnDownloadCanceledEventHandler previous;
                do
                {
                    previous = current;
                    DownloadControl.OnDownloadCanceledEventHandler combined = (DownloadControl.OnDownloadCanceledEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<DownloadControl.OnDownloadCanceledEventHandler>(ref this.OnDownloadCanceledEvent, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                DownloadControl.OnDownloadCanceledEventHandler current = this.OnDownloadCanceledEvent;
                DownloadControl.OnDownloadCanceledEventHandler previous;
                do
                {
                    previous = current;
                    DownloadControl.OnDownloadCanceledEventHandler combined = (DownloadControl.OnDownloadCanceledEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<DownloadControl.OnDownloadCanceledEventHandler>(ref this.OnDownloadCanceledEvent, combined, previous);
                }
                while (current != previous);
            }
        }

        public event OnDownloadCompleteOrCanceledEventHandler OnDownloadCompleteOrCanceled
        {
            add
            {
                DownloadControl.OnDownloadCompleteOrCanceledEventHandler current = this.OnDownloadCompleteOrCanceledEvent;
                DownloadControl.OnDownloadCompleteOrCanceledEventHandler previous;
                do
                {
                    previous = current;
                    DownloadControl.OnDownloadCompleteOrCanceledEventHandler combined = (DownloadControl.OnDownloadCompleteOrCanceledEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<DownloadControl.OnDownloadCompleteOrCanceledEventHandler>(ref this.OnDownloadCompleteOrCanceledEvent, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                DownloadControl.OnDownloadCompleteOrCanceledEventHandler current = this.OnDownloadCompleteOrCanceledEvent;
                DownloadControl.OnDownloadCompleteOrCanceledEventHandler previous;
                do
                {
                    previous = current;
                    DownloadControl.OnDownloadCompleteOrCanceledEventHandler combined = (DownloadControl.OnDownloadCompleteOrCanceledEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<DownloadControl.OnDownloadCompleteOrCanceledEventHandler>(ref this.OnDownloadCompleteOrCanceledEvent, combined, previous);
                }
                while (current != previous);
            }
        }

        public string URL
        {
            get
            {
                return this.txtURL.Text;
            }
            set
            {
                this.txtURL.Text = value;
            }
        }

        public string Results
        {
            get
            {
                if (this.sb == null)
                {
                    return "";
                }
                return this.sb.ToString();
            }
        }

        public string SaveAsFilename {
            get {
                return _SaveAsFileName;
            }
            set {
                _SaveAsFileName = value;
            }
        }

        public string ConfigFileName {
            get {
                return _ConfigFileName;
            }
            set {
                _ConfigFileName = value;
            }
        }

        public string ConfigSection {
            get {
                return _ConfigSection;
            }
            set {
                _ConfigSection = value;
            }
        }

        public bool init()
        {
            DesignURL = txtURL.Text.Trim();
            ToolTip1.SetToolTip(btnDefaultURL, "Set URL to " + DesignURL);

            // Must first check if ConfigSection exists
            if (!string.IsNullOrEmpty(_ConfigSection))
            {
                config.SetConfigurationFileName(_ConfigFileName);
                config.SetConfigurationSection(_ConfigSection);
                config.ReadKeysFromConfig();
                string setURL = this.config.URL;
                if (!string.IsNullOrEmpty(setURL))
                {
                    txtURL.Text = setURL;
                }
                if (DateTime.Compare(this.config.LastDownloadedUTC, DateTime.MinValue) != 0)
                {
                    lblStatus.Text = "Last downloaded " + this.config.LastDownloadedUTC.ToString("dddd, MMMM d, yyyy HH:mm:ss") + " Z";
                }
            }

            return true;
        }

        private void DownloadComplete(bool cancelled)
        {
            this.StatusTimer.Enabled = false;
            this.txtURL.Enabled = true;
            this.btnDownload.Enabled = true;
            this.btnCancel.Enabled = false;
            if (cancelled)
            {
                lblStatus.Text = "Canceled";
                DownloadControl.OnDownloadCanceledEventHandler onDownloadCanceledEvent = this.OnDownloadCanceledEvent;
                if (onDownloadCanceledEvent != null)
                {
                    onDownloadCanceledEvent();
                }
            }
            else
            {
                lblStatus.Text = "Successfully downloaded";
                ProgressBar1.Visible = true;
                this.config.LastDownloadedUTC = DateTime.UtcNow;
                DownloadControl.onDownloadCompleteEventHandler onDownloadCompleteEvent = this.onDownloadCompleteEvent;
                if (onDownloadCompleteEvent != null)
                {
                    onDownloadCompleteEvent();
                }
            }
            DownloadControl.OnDownloadCompleteOrCanceledEventHandler onDownloadCompleteOrCanceledEvent = this.OnDownloadCompleteOrCanceledEvent;
            if (onDownloadCompleteOrCanceledEvent != null)
            {
                onDownloadCompleteOrCanceledEvent();
            }
        }

        public void ChangeTexts()
        {
            Label3.Text = "File Size: " + (this.percent < 0.0 ? "Unknown" : Conversions.ToString(Math.Round(this.length / 1024.0, 0)) + " KB");
            this.lblStatus.Text = "Downloaded " + Conversions.ToString(Math.Round(this.nTotalRead / 1024.0, 0)) + " KB " + (this.percent == -1.0 ? "" : " of " + Conversions.ToString(Math.Round(this.length / 1024.0, 0)) + " KB (" + ProgressBar1.Value.ToString() + "%)");
            if (this.currentspeed == -1.0)
            {
                this.Label2.Text = "Speed: calculating...";
            }
            else
            {
                this.Label2.Text = "Speed: " + Conversions.ToString(Math.Round(this.currentspeed / 1024.0, 0)) + " KB/s";
            }
            if (this.percent < 0.0)
            {
                this.ProgressBar1.Visible = false;
                return;
            }
            this.ProgressBar1.Value = checked((int)Math.Round(this.percent));
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            this.Download();
        }

        public void Download()
        {
            if (this.txtURL.Text != "" && (this.txtURL.Text.Trim().StartsWith("http://") || this.txtURL.Text.Trim().StartsWith("https://") || this.txtURL.Text.Trim().StartsWith("ftp://")))
            {
                this.txtURL.Text = this.txtURL.Text.Trim();
                this.txtURL.Enabled = false;
                this.btnDownload.Enabled = false;
                this.btnCancel.Enabled = true;
                this.ProgressBar1.Value = 0;
                this.Label3.Text = "File size: ";
                this.Label2.Text = "Download speed: ";
                this.lblStatus.Text = "";
                this.ProgressBar1.Visible = true;
                this.StatusTimer.Enabled = true;
                // The worker gets the URL as its argument and touches no control on its own thread.
                this.BackgroundWorker1.RunWorkerAsync(this.txtURL.Text);
                return;
            }
            MessageBox.Show("Please insert valid URL for download", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public void DownloadWait()
        {
            Download();

            while (BackgroundWorker1.IsBusy)
            {
                Application.DoEvents();
            }
        }

        private void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            HttpWebResponse httpWebResponse = null;
            FtpWebResponse ftpWebResponse = null;
            string url = (string)e.Argument;
            bool isHttp = url.ToUpper().StartsWith("HTTP:") || url.ToUpper().StartsWith("HTTPS:");

            try
            {
                if (isHttp)
                {
                    ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);
                    if (url.ToUpper().StartsWith("HTTPS:"))
                    {
                        ServicePointManager.Expect100Continue = true;
                        ServicePointManager.DefaultConnectionLimit = 9999;
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    }

                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                    httpWebRequest.Timeout = TIMEOUT_MS;
                    httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                }
                else
                {
                    FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(url);
                    ftpWebRequest.Timeout = TIMEOUT_MS;
                    ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while downloading file. Possible causes:\r\n1) File doesn't exist\r\n2) Remote server error\r\n\r\nError: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                DownloadControl.DownloadCompleteSafe failedMethod = new DownloadControl.DownloadCompleteSafe(DownloadComplete);
                Invoke(failedMethod, new object[] { true });
                return;
            }

            DownloadControl.onDownloadBeginEventHandler onDownloadBeginEvent = this.onDownloadBeginEvent;
            if (onDownloadBeginEvent != null)
            {
                onDownloadBeginEvent();
            }

            if (isHttp)
            {
                length = httpWebResponse.ContentLength;
            }
            else
            {
                length = ftpWebResponse.ContentLength;
            }
            currentspeed = 0.0;
            nTotalRead = 0;
            percent = 0.0;
            DownloadControl.ChangeTextsSafe changeTextsMethod = new DownloadControl.ChangeTextsSafe(ChangeTexts);
            Invoke(changeTextsMethod);
            sb = new StringBuilder();
            FileStream fileStream = null;
            if (!(string.IsNullOrEmpty(this.SaveAsFilename)))
            {
                fileStream = new FileStream(_SaveAsFileName, FileMode.Create);
            }
            Stopwatch stopwatch = new Stopwatch();
            currentspeed = -1.0;
            Stopwatch totalStopwatch = new Stopwatch();
            totalStopwatch.Start();
            int blocksSinceRecalc = 0;
            int bytesSinceRecalc = 0;

            var bytes = new byte[DOWNLOADBLOCKSIZE];
            // One decoder for the whole stream, so a character split across two blocks is kept.
            var decoder = enc.GetDecoder();
            var chars = new char[enc.GetMaxCharCount(DOWNLOADBLOCKSIZE)];
            BinaryReader binaryReader = isHttp ? new BinaryReader(httpWebResponse.GetResponseStream()) : null;
            bool failed = false;
            stopwatch.Start();
            try
            {
                while (true)
                {
                    if (this.BackgroundWorker1.CancellationPending)
                    {
                        break;
                    }
                    int bytesRead;
                    if (isHttp)
                    {
                        bytesRead = binaryReader.Read(bytes, 0, DOWNLOADBLOCKSIZE);
                    }
                    else
                    {
                        bytesRead = ftpWebResponse.GetResponseStream().Read(bytes, 0, DOWNLOADBLOCKSIZE);
                    }
                    nTotalRead += bytesRead;
                    bytesSinceRecalc += bytesRead;
                    if (length > -1L)
                    {
                        percent = (double)nTotalRead / length * 100.0;
                    }
                    else
                    {
                        percent = -1.0;
                    }
                    if (bytesRead <= 0)
                    {
                        break;
                    }
                    if (!(string.IsNullOrEmpty(this.SaveAsFilename)))
                    {
                        fileStream.Write(bytes, 0, bytesRead);
                    }
                    else
                    {
                        sb.Append(chars, 0, decoder.GetChars(bytes, 0, bytesRead, chars, 0));
                    }

                    blocksSinceRecalc += 1;
                    if (blocksSinceRecalc >= RECALCULATEPROGRESSEVERY) // recalculate every ### blocks
                    {
                        stopwatch.Stop();
                        currentspeed = bytesSinceRecalc / (stopwatch.ElapsedMilliseconds / 1000.0);
                        blocksSinceRecalc = 0;
                        bytesSinceRecalc = 0;
                        stopwatch.Reset();
                        stopwatch.Start();
                    }
                }
            }
            catch (Exception)
            {
                // A read or write that fails ends the download as a cancel does: the streams are
                // closed below and a partial file is deleted.
                failed = true;
            }

            totalStopwatch.Stop();
            //  Speed = Bytes read / (Time taken / 1000ms)
            currentspeed = nTotalRead / (totalStopwatch.ElapsedMilliseconds / 1000.0);
            this.StatusTimer.Enabled = false;
            if (isHttp)
            {
                binaryReader.Close();
                binaryReader.Dispose();
                httpWebResponse.GetResponseStream().Close();
                httpWebResponse.GetResponseStream().Dispose();
            }
            else
            {
                ftpWebResponse.GetResponseStream().Close();
            }
            if (!(string.IsNullOrEmpty(this.SaveAsFilename)))
            {
                fileStream.Close();
                fileStream.Dispose();
            }
            if (BackgroundWorker1.CancellationPending || failed)
            {
                if (!(string.IsNullOrEmpty(this.SaveAsFilename)))
                {
                    File.Delete(_SaveAsFileName);
                }
                DownloadControl.DownloadCompleteSafe canceledMethod = new DownloadControl.DownloadCompleteSafe(DownloadComplete);
                sb = null;
                Invoke(canceledMethod, new object[] { true });
            }
            else
            {
                percent = 100;
                Invoke(changeTextsMethod);
                DownloadControl.DownloadCompleteSafe completedMethod = new DownloadControl.DownloadCompleteSafe(DownloadComplete);
                Invoke(completedMethod, new object[] { false });
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.BackgroundWorker1.CancelAsync();
        }

        private void StatusTimer_Tick(object sender, EventArgs e)
        {
            this.ChangeTexts();
        }

        public void dispose()
        {
            if (!string.IsNullOrEmpty(this._ConfigSection) && this.URLedited)
            {
                this.config.URL = this.txtURL.Text.Trim();
            }
            this.config.WriteKeysToConfig();
            Dispose();
        }

        private void txtURL_TextChanged(object sender, EventArgs e)
        {
            this.URLedited = true;
        }

        private void chkEditURL_CheckedChanged(object sender, EventArgs e)
        {
            this.txtURL.Enabled = this.chkEditURL.Checked;
            this.btnDefaultURL.Visible = this.chkEditURL.Checked;
        }

        private void btnDefaultURL_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do you want to change the URL to " + DesignURL + "?", "Set URL to default", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                this.txtURL.Text = this.DesignURL;
                this.URLedited = false;
                this.config.URL = "";
                this.config.WriteKeysToConfig();
            }
        }

        private void Label2_Click(object sender, EventArgs e)
        {

        }

        public bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        public delegate void ChangeTextsSafe();

        public delegate void ClickEventHandler();

        public delegate void DblClickEventHandler();

        public delegate void DownloadCompleteSafe(bool cancelled);

        public delegate void OnDownloadCanceledEventHandler();

        public delegate void OnDownloadCompleteOrCanceledEventHandler();

        [Guid("a04564b6-5048-427b-9ca6-2ca60cdabb0e")]
        [ComVisible(true)]
        public interface _DownloadControl
        {
            [DispId(1)]
            bool Visible { [DispId(1)]get; [DispId(1)]set; }

            [DispId(2)]
            bool Enabled { [DispId(2)]get; [DispId(2)]set; }

            [DispId(3)]
            int ForegroundColor { [DispId(3)]get; [DispId(3)]set; }

            [DispId(4)]
            int BackgroundColor { [DispId(4)]get; [DispId(4)]set; }

            [DispId(5)]
            Image BackgroundImage { [DispId(5)]get; [DispId(5)]set; }

            [DispId(6)]
            void Refresh();

            [DispId(7)]
            string URL   { [DispId(7)]get; [DispId(7)]set; }
            
            [DispId(8)]
            string Results { [DispId(8)]get; }

            [DispId(9)]
            string SaveAsFilename { [DispId(9)]get; [DispId(9)]set; }

            [DispId(10)]
            string ConfigFileName { [DispId(10)]get; [DispId(10)]set; }
            
            [DispId(11)]
            string ConfigSection { [DispId(11)]get; [DispId(11)]set; }
            
            [DispId(12)]
            bool init();

            [DispId(13)]
            void ChangeTexts();
            
            [DispId(14)]
            void Download();
            
            [DispId(15)]
            void DownloadWait();
            
            [DispId(16)]
            void dispose();
            
            [DispId(17)]
            bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors);
        }

        [Guid("b2cb0530-270a-48f3-a658-9760e46e2794")]
        [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
        [ComVisible(true)]
        public interface __DownloadControl
        {
            [DispId(1)]
            void Click();

            [DispId(2)]
            void DblClick();

            [DispId(3)]
            void onDownloadComplete();
            
            [DispId(4)]
            void onDownloadBegin();

            [DispId(5)]
            void OnDownloadCanceled();
            
            [DispId(6)]
            void OnDownloadCompleteOrCanceled();
        }

        public delegate void onDownloadBeginEventHandler();

        public delegate void onDownloadCompleteEventHandler();
    }
}
