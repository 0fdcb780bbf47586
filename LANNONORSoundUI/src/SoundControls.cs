/*
 * Hosts a Windows Forms user control, exposed to COM, that drives a LANNONOR PlayQueue through
 * volume and balance trackbars, a mute toggle, stop, skip and pause buttons, and an output-device
 * combo. A host sets configFileName and ConfigSection, then calls init. init registers for USB
 * device notifications and loads the stored volume, pan and device. The host then passes the queue
 * to SetLANNONORSoundObj, which fills the device combo, attaches the queue's events to the EV
 * object and pushes the current settings. Control handlers write each change straight to the
 * queue, and SoundEvent turns status values into button states and re-raises them as
 * StatusChanged. Device arrival or removal only sets a flag, and the combo is rebuilt on its next
 * mouse-down; destroying the window saves settings through the private Dispose.
 */
#pragma warning disable 108

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using static LANNONOR.Config.UserConfig;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LANNONORSoundUI {
	/// <summary>
	/// The class, its default interface and its event interface carry the three GUIDs declared
	/// under COM GUIDs, and ComSourceInterfaces names the IDispatch interface whose methods COM
	/// clients receive as events.
	/// </summary>
	[ComSourceInterfaces(typeof(SoundControls.__SoundControls))]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("dc8a8456-e921-489f-8bd6-15a0279b72eb")]
	[ComClass(SoundControls.ClassId, SoundControls.InterfaceId, SoundControls.EventsId)]
	[DesignerGenerated()]
	public class SoundControls : UserControl, SoundControls._SoundControls {
		/// <summary>
		/// Runs with this type when the assembly is registered for COM, for example by regasm; the
		/// work itself is left to ComRegistration.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComRegisterFunction]
		static void Register(Type t) {
			ComRegistration.RegisterControl(t);
		}
		/// <summary>
		/// Counterpart of Register, run when the assembly is unregistered from COM.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComUnregisterFunction]
		static void Unregister(Type t) {
			ComRegistration.UnregisterControl(t);
		}

		#region Designer
		private IContainer components;
		internal TrackBar TrackBarVolume;
		internal TrackBar TrackBarPan;
		internal Label Label_L;
		internal Label Label_R;
		internal Label Label_Balance;
		internal Label Label5;
		internal Button btnDump;
		private ComboBox comboboxDevice;
		internal Label Label7;
		internal Label Label8;
		internal Label Label6;
		internal ToolTip ToolTip1;
		internal Button btnPausePlay;
		internal Button btnSkip;
		internal Button btnCenter;
		internal CheckBox chkMute;
		internal CheckBox chkMoreLess;

		/// <summary>
		/// Disposes the designer container that owns ToolTip1; the parameterless private Dispose
		/// further down is a separate method that saves settings before calling base.Dispose().
		/// </summary>
		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout assumes the full height of 205: everything from TrackBarPan (top 106) downward is
		/// what More = false cuts off.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent() {
			this.components = new Container();
			this.TrackBarPan = new TrackBar();
			this.Label_L = new Label();
			this.Label_R = new Label();
			this.Label_Balance = new Label();
			this.Label5 = new Label();
			this.comboboxDevice = new ComboBox();
			this.Label7 = new Label();
			this.Label8 = new Label();
			this.Label6 = new Label();
			this.TrackBarVolume = new TrackBar();
			this.ToolTip1 = new ToolTip(this.components);
			this.chkMoreLess = new CheckBox();
			this.chkMute = new CheckBox();
			this.btnCenter = new Button();
			this.btnSkip = new Button();
			this.btnPausePlay = new Button();
			this.btnDump = new Button();
			((ISupportInitialize)this.TrackBarPan).BeginInit();
			((ISupportInitialize)this.TrackBarVolume).BeginInit();
			this.SuspendLayout();
			// 
			// TrackBarPan
			// 
			this.TrackBarPan.AutoSize = false;
			this.TrackBarPan.Location = new Point(3, 106);
			this.TrackBarPan.Margin = new Padding(0);
			this.TrackBarPan.Maximum = 100;
			this.TrackBarPan.Minimum = -100;
			this.TrackBarPan.Name = "TrackBarPan";
			this.TrackBarPan.Size = new Size(258, 30);
			this.TrackBarPan.TabIndex = 4;
			this.TrackBarPan.TickFrequency = 10;
			this.TrackBarPan.Scroll += new EventHandler(this.TrackBarPan_Scroll);
			// 
			// Label_L
			// 
			this.Label_L.BackColor = Color.Transparent;
			this.Label_L.Location = new Point(9, 91);
			this.Label_L.Name = "Label_L";
			this.Label_L.Size = new Size(75, 13);
			this.Label_L.TabIndex = 3;
			this.Label_L.Text = "L";
			// 
			// Label_R
			// 
			this.Label_R.AutoSize = true;
			this.Label_R.BackColor = Color.Transparent;
			this.Label_R.Location = new Point(237, 91);
			this.Label_R.Name = "Label_R";
			this.Label_R.Size = new Size(15, 13);
			this.Label_R.TabIndex = 4;
			this.Label_R.Text = "R";
			// 
			// Label_Balance
			// 
			this.Label_Balance.BackColor = SystemColors.Control;
			this.Label_Balance.Location = new Point(113, 90);
			this.Label_Balance.Name = "Label_Balance";
			this.Label_Balance.Size = new Size(71, 13);
			this.Label_Balance.TabIndex = 4;
			this.Label_Balance.Text = "Balance ";
			// 
			// Label5
			// 
			this.Label5.AutoSize = true;
			this.Label5.BackColor = Color.Transparent;
			this.Label5.Location = new Point(225, 33);
			this.Label5.Name = "Label5";
			this.Label5.Size = new Size(39, 13);
			this.Label5.TabIndex = 7;
			this.Label5.Text = "100%  ";
			// 
			// comboboxDevice
			// 
			this.comboboxDevice.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboboxDevice.DropDownWidth = 202;
			this.comboboxDevice.Location = new Point(4, 158);
			this.comboboxDevice.Name = "comboboxDevice";
			this.comboboxDevice.Size = new Size(257, 21);
			this.comboboxDevice.TabIndex = 7;
			this.comboboxDevice.SelectedIndexChanged += new EventHandler(this.comboboxDevice_SelectedIndexChanged);
			this.comboboxDevice.MouseDown += new MouseEventHandler(this.comboboxDevice_MouseDown);
			// 
			// Label7
			// 
			this.Label7.BackColor = Color.Transparent;
			this.Label7.Location = new Point(114, 33);
			this.Label7.Name = "Label7";
			this.Label7.Size = new Size(70, 13);
			this.Label7.TabIndex = 10;
			this.Label7.Text = "Volume";
			// 
			// Label8
			// 
			this.Label8.AutoSize = true;
			this.Label8.Location = new Point(15, 33);
			this.Label8.Name = "Label8";
			this.Label8.Size = new Size(30, 13);
			this.Label8.TabIndex = 11;
			this.Label8.Text = "0%   ";
			// 
			// Label6
			// 
			this.Label6.AutoSize = true;
			this.Label6.BackColor = Color.Transparent;
			this.Label6.Location = new Point(15, 138);
			this.Label6.Name = "Label6";
			this.Label6.Size = new Size(50, 13);
			this.Label6.TabIndex = 13;
			this.Label6.Text = "Device   ";
			// 
			// TrackBarVolume
			// 
			this.TrackBarVolume.AutoSize = false;
			this.TrackBarVolume.Location = new Point(3, 48);
			this.TrackBarVolume.Margin = new Padding(0);
			this.TrackBarVolume.Maximum = 100;
			this.TrackBarVolume.Name = "TrackBarVolume";
			this.TrackBarVolume.Size = new Size(258, 30);
			this.TrackBarVolume.TabIndex = 3;
			this.TrackBarVolume.TickFrequency = 10;
			this.TrackBarVolume.Value = 70;
			this.TrackBarVolume.Scroll += new EventHandler(this.TrackBarVolume_Scroll);
			// 
			// ToolTip1
			// 
			this.ToolTip1.IsBalloon = true;
			this.ToolTip1.ShowAlways = true;
			// 
			// chkMoreLess
			// 
			this.chkMoreLess.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.chkMoreLess.Appearance = Appearance.Button;
			this.chkMoreLess.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.up;
			this.chkMoreLess.Location = new Point(236, 184);
			this.chkMoreLess.Name = "chkMoreLess";
			this.chkMoreLess.Size = new Size(25, 17);
			this.chkMoreLess.TabIndex = 19;
			this.ToolTip1.SetToolTip(this.chkMoreLess, "Show/Hide Balance and Device controls");
			this.chkMoreLess.UseVisualStyleBackColor = true;
			this.chkMoreLess.CheckedChanged += new EventHandler(this.chkMoreLess_CheckedChanged);
			// 
			// chkMute
			// 
			this.chkMute.Appearance = Appearance.Button;
			this.chkMute.AutoSize = true;
			this.chkMute.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.Speaker18;
			this.chkMute.Location = new Point(40, 28);
			this.chkMute.Name = "chkMute";
			this.chkMute.Size = new Size(30, 24);
			this.chkMute.TabIndex = 18;
			this.ToolTip1.SetToolTip(this.chkMute, "Mute/Unmute");
			this.chkMute.UseVisualStyleBackColor = true;
			this.chkMute.CheckedChanged += new EventHandler(this.chkMute_CheckedChanged);
			// 
			// btnCenter
			// 
			this.btnCenter.FlatAppearance.BorderSize = 0;
			this.btnCenter.FlatAppearance.MouseDownBackColor = Color.Silver;
			this.btnCenter.FlatAppearance.MouseOverBackColor = SystemColors.ButtonHighlight;
			this.btnCenter.FlatStyle = FlatStyle.Flat;
			this.btnCenter.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.vline15;
			this.btnCenter.Location = new Point(121, 129);
			this.btnCenter.Name = "btnCenter";
			this.btnCenter.Size = new Size(23, 24);
			this.btnCenter.TabIndex = 17;
			this.btnCenter.Text = " ";
			this.ToolTip1.SetToolTip(this.btnCenter, "Click to center");
			this.btnCenter.UseVisualStyleBackColor = true;
			this.btnCenter.Click += new EventHandler(this.btnCenter_Click);
			// 
			// btnSkip
			// 
			this.btnSkip.Enabled = false;
			this.btnSkip.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.SkipFwd;
			this.btnSkip.Location = new Point(50, 3);
			this.btnSkip.Name = "btnSkip";
			this.btnSkip.Size = new Size(27, 22);
			this.btnSkip.TabIndex = 1;
			this.ToolTip1.SetToolTip(this.btnSkip, "Skip current sound and start playing the next one if any");
			this.btnSkip.UseVisualStyleBackColor = true;
			this.btnSkip.Click += new EventHandler(this.BtnSkip_Click);
			// 
			// btnPausePlay
			// 
			this.btnPausePlay.Enabled = false;
			this.btnPausePlay.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.pause;
			this.btnPausePlay.Location = new Point(94, 3);
			this.btnPausePlay.Name = "btnPausePlay";
			this.btnPausePlay.Size = new Size(27, 22);
			this.btnPausePlay.TabIndex = 2;
			this.ToolTip1.SetToolTip(this.btnPausePlay, "Pause/Play");
			this.btnPausePlay.UseVisualStyleBackColor = true;
			this.btnPausePlay.Click += new EventHandler(this.btnPausePlay_Click);
			// 
			// btnDump
			// 
			this.btnDump.Enabled = false;
			this.btnDump.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource._stop;
			this.btnDump.Location = new Point(7, 3);
			this.btnDump.Name = "btnDump";
			this.btnDump.Size = new Size(27, 22);
			this.btnDump.TabIndex = 0;
			this.ToolTip1.SetToolTip(this.btnDump, "Stop playing and clear all sounds from queue");
			this.btnDump.UseVisualStyleBackColor = true;
			this.btnDump.Click += new EventHandler(this.btnDump_Click);
			// 
			// SoundControls
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Control;
			this.Controls.Add(this.chkMute);
			this.Controls.Add(this.chkMoreLess);
			this.Controls.Add(this.btnCenter);
			this.Controls.Add(this.btnSkip);
			this.Controls.Add(this.btnPausePlay);
			this.Controls.Add(this.Label6);
			this.Controls.Add(this.Label8);
			this.Controls.Add(this.Label7);
			this.Controls.Add(this.comboboxDevice);
			this.Controls.Add(this.btnDump);
			this.Controls.Add(this.Label5);
			this.Controls.Add(this.Label_Balance);
			this.Controls.Add(this.Label_R);
			this.Controls.Add(this.Label_L);
			this.Controls.Add(this.TrackBarVolume);
			this.Controls.Add(this.TrackBarPan);
			this.Name = "SoundControls";
			this.Size = new Size(266, 205);
			((ISupportInitialize)this.TrackBarPan).EndInit();
			((ISupportInitialize)this.TrackBarVolume).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region COM GUIDs
		// These  GUIDs provide the COM identity for this class 
		// and its COM interfaces. If you change them, existing 
		// clients will no longer be able to access the class.
		public const string ClassId = "dc8a8456-e921-489f-8bd6-15a0279b72eb";
		public const string InterfaceId = "fba8638f-265a-46d5-a3e5-c2aa4ae8a5bf";
		public const string EventsId = "75e6ff3d-5a87-43a5-b97c-391c73117b58";
		#endregion

		#region COM Events
		// These delegates allow events to be fired to COM event handlers.

		internal delegate void SoundEventHandler(object e);

		/// <summary>
		/// Backing delegate for the COM Click event; InteropUserControl_Click invokes it.
		/// </summary>
		internal ClickEventHandler ClickEvent;
		public delegate void ClickEventHandler();

		internal DblClickEventHandler DblClickEvent;
		public delegate void DblClickEventHandler();


		/// <summary>
		/// Hides Control.Click so COM sinks see a parameterless Click. Each accessor builds the new
		/// combined delegate and stores it only if the field still holds the value it was built
		/// from; otherwise it retries with the newer value, so concurrent subscribers are not lost.
		/// </summary>
		public event ClickEventHandler Click {
			add {
				ClickEventHandler ClickEvent_InEvent = ClickEvent;
				ClickEventHandler ClickEvent_OldValue;
				do {
					ClickEvent_OldValue = ClickEvent_InEvent;
					ClickEventHandler ClickEvent_NewValue = (ClickEventHandler)System.Delegate.Combine(ClickEvent_OldValue, value);
					ClickEvent_InEvent = System.Threading.Interlocked.CompareExchange(ref ClickEvent, ClickEvent_NewValue, ClickEvent_OldValue);
				} while ((ClickEvent_InEvent != ClickEvent_OldValue));
			}
			remove {
				ClickEventHandler ClickEvent_InEvent = ClickEvent;
				ClickEventHandler ClickEvent_OldValue;
				do {
					ClickEvent_OldValue = ClickEvent_InEvent;
					ClickEventHandler ClickEvent_NewValue = (ClickEventHandler)System.Delegate.Remove(ClickEvent_OldValue, value);
					ClickEvent_InEvent = System.Threading.Interlocked.CompareExchange(ref ClickEvent, ClickEvent_NewValue, ClickEvent_OldValue);
				} while ((ClickEvent_InEvent != ClickEvent_OldValue));
			}
		}


		/// <summary>
		/// Same compare-exchange loop as Click, applied to the DblClickEvent field.
		/// </summary>
		public event DblClickEventHandler DblClick {
			add {
				DblClickEventHandler DblClickEvent_InEvent = DblClickEvent;
				DblClickEventHandler DblClickEvent_OldValue;
				do {
					DblClickEvent_OldValue = DblClickEvent_InEvent;
					DblClickEventHandler DblClickEvent_NewValue = (DblClickEventHandler)System.Delegate.Combine(DblClickEvent_OldValue, value);
					DblClickEvent_InEvent = System.Threading.Interlocked.CompareExchange(ref DblClickEvent, DblClickEvent_NewValue, DblClickEvent_OldValue);
				} while ((DblClickEvent_InEvent != DblClickEvent_OldValue));
			}
			remove {
				DblClickEventHandler DblClickEvent_InEvent = DblClickEvent;
				DblClickEventHandler DblClickEvent_OldValue;
				do {
					DblClickEvent_OldValue = DblClickEvent_InEvent;
					DblClickEventHandler DblClickEvent_NewValue = (DblClickEventHandler)System.Delegate.Remove(DblClickEvent_OldValue, value);
					DblClickEvent_InEvent = System.Threading.Interlocked.CompareExchange(ref DblClickEvent, DblClickEvent_NewValue, DblClickEvent_OldValue);
				} while ((DblClickEvent_InEvent != DblClickEvent_OldValue));
			}
		}
		#endregion

		/// <summary>
		/// Windows message and device-broadcast codes used by WndProc and
		/// RegisterUsbDeviceNotification.
		/// </summary>
		const int WM_CREATE = 0x1;
		const int WM_DESTROY = 0x2;
		const int WM_SETFOCUS = 0x7;
		const int WM_LBUTTONDOWN = 0x201;
		const int WM_RBUTTONDOWN = 0x204;
		const int WM_PARENTNOTIFY = 0x210;
		const int WM_DEVICECHANGE = 0x219;
		const int DBT_DEVICEARRIVAL = 0x8000;
		const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
		const int DBT_DEVTYP_DEVICEINTERFACE = 5;
		const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;

		/// <summary>
		/// Result of RegisterDeviceNotification, which stays IntPtr.Zero if registration failed or
		/// init has not run; the private Dispose passes it to UnregisterDeviceNotification.
		/// </summary>
		IntPtr deviceNotificationHandle;
		/// <summary>
		/// Its OnQueueStart, OnQueueDone, OnStartPlaying and OnStopPlaying members are attached to
		/// the queue's events, and init points its oControl at this control.
		/// </summary>
		public EV oev;
		SoundControlsConfig config;
		/// <summary>
		/// Full height used when More is on; it matches the designer Size of 266 x 205.
		/// </summary>
		int DesignHeight;
		/// <summary>
		/// Set by WndProc on a device-interface arrival or removal, and cleared once
		/// comboboxDevice_MouseDown has rebuilt the list.
		/// </summary>
		public bool NeedToRebuildCombo;

		/// <summary>
		/// Wired to the base Control.Click in the constructor, and forwards to COM clients of the
		/// hiding Click event.
		/// </summary>
		private void InteropUserControl_Click(object sender, EventArgs e) {
			// Raise the COM event.
			ClickEvent?.Invoke();
		}

		private void InteropUserControl_DoubleClick(object sender, EventArgs e) {
			// Raise the COM event.
			DblClickEvent?.Invoke();
		}

		/// <summary>
		/// Visible and Enabled re-declare the base properties so they appear on _SoundControls with
		/// their DispIds.
		/// </summary>
		public bool Visible {
			get {
				return base.Visible;
			}
			set {
				base.Visible = value;
			}
		}

		public bool Enabled {
			get {
				return base.Enabled;
			}
			set {
				base.Enabled = value;
			}
		}

		/// <summary>
		/// ForegroundColor and BackgroundColor carry colors to COM as OLE color integers,
		/// converting both ways through ActiveXControlHelpers.
		/// </summary>
		public int ForegroundColor {
			get {
				return ActiveXControlHelpers.GetOleColorFromColor(base.ForeColor);
			}
			set {
				base.ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value);
			}
		}

		public int BackgroundColor {
			get {
				return ActiveXControlHelpers.GetOleColorFromColor(base.BackColor);
			}
			set {
				base.BackColor = ActiveXControlHelpers.GetColorFromOleColor(value);
			}
		}

		/// <summary>
		/// Always reads back null; a non-null value only shows a message box, and the base image is
		/// cleared either way.
		/// </summary>
		public override Image BackgroundImage {
			get {
				return null;
			}
			set {
				// Setting a background image on this control is not currently supported.
				if ((value != null)) {
					Interaction.MsgBox("Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.", MsgBoxStyle.Information, null);
				}
				base.BackgroundImage = null;
			}
		}

		public override void Refresh() {
			base.Refresh();
		}

		private void UserControl_LostFocus(object sender, EventArgs e) {
			ActiveXControlHelpers.HandleFocus(this);
		}

		/// <summary>
		/// Handlers are attached before InitializeComponent, so ControlAdded sees every designer
		/// Controls.Add and wires ValidationHandler to each child.
		/// </summary>
		public SoundControls() : base() {

			base.Click += this.InteropUserControl_Click;
			this.DoubleClick += this.InteropUserControl_DoubleClick;
			LostFocus += UserControl_LostFocus;
			ControlAdded += InteropUserControl_ControlAdded;
			Load += SoundControls_Load;

			deviceNotificationHandle = default(IntPtr);
			oev = new EV();
			config = new SoundControlsConfig();
			DesignHeight = 205;
			NeedToRebuildCombo = false;
			_ConfigFileName = "";
			_ConfigSection = "";
			// Assigned to the field rather than the More property, so the balance labels stay
			// visible and the height stays 205 until More is set.
			_More = false;
			_LANNONORSoundObj = null;


			InitializeComponent();
			OnCreateControl();


		}

		/// <summary>
		/// Reacts to a few messages and always passes every message on to base.WndProc at the end.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref System.Windows.Forms.Message m) {

			switch (m.Msg) {
				case WM_SETFOCUS:
					this.OnEnter(new EventArgs());
					break;

				// A left or right button press on a child is reported here; Enter is raised only
				// when focus is not already inside, so clicking into the control from outside
				// behaves like focusing it.
				case WM_PARENTNOTIFY:
					if ((m.WParam.ToInt32() == WM_LBUTTONDOWN || m.WParam.ToInt32() == WM_RBUTTONDOWN)) {
						if (!this.ContainsFocus) {
							this.OnEnter(new EventArgs());
						}
					}
					break;

				// For arrival or removal, LParam points at a DEV_BROADCAST_HDR whose device type
				// sits at byte offset 4. Only device-interface broadcasts, the kind
				// RegisterUsbDeviceNotification asks for, mark the combo for a rebuild; nothing is
				// rebuilt here.
				case WM_DEVICECHANGE:
					if ((m.WParam == (IntPtr)DBT_DEVICEARRIVAL || m.WParam == (IntPtr)DBT_DEVICEREMOVECOMPLETE)) {
						if ((Marshal.ReadInt32(ptr: m.LParam, ofs: 4) == DBT_DEVTYP_DEVICEINTERFACE)) {
							NeedToRebuildCombo = true;
						}
					}
					break;

				case WM_CREATE:
					if (_More) {
						chkMoreLess.Visible = false;
					}
					break;

				// Calls the private parameterless Dispose, which saves settings; the IsDisposed
				// and Disposing checks keep it from running while disposal is already under way.
				case WM_DESTROY:
					if ((this.IsDisposed == false && this.Disposing == false)) {
						Dispose();
					}
					break;
			}

			base.WndProc(ref m);
		}

		private void InteropUserControl_ControlAdded(object sender, ControlEventArgs e) {
			ActiveXControlHelpers.WireUpHandlers(e.Control, new EventHandler(ValidationHandler));
		}

		/// <summary>
		/// Raises Leave, then Validating and Validated, only once focus is outside the whole
		/// control; a cancelled Validating puts focus back on ActiveControl and skips Validated.
		/// </summary>
		internal void ValidationHandler(object sender, EventArgs e) {
			if (!this.ContainsFocus) {
				this.OnLeave(e);

				if (this.CausesValidation) {
					CancelEventArgs args = new CancelEventArgs();
					this.OnValidating(args);

					if (args.Cancel && this.ActiveControl != null) {
						this.ActiveControl.Focus();
						return;
					}

					this.OnValidated(e);
				}
			}
		}

		/// <summary>
		/// configFileName and ConfigSection are read only by loadSetup, so changing them after init
		/// has no effect until init runs again.
		/// </summary>
		private string _ConfigFileName;
		public string configFileName {
			get {
				return _ConfigFileName;
			}
			set {
				_ConfigFileName = value;
			}
		}

		private string _ConfigSection;
		public string ConfigSection {
			get {
				return _ConfigSection;
			}
			set {
				_ConfigSection = value;
			}
		}

		private bool _More;
		[DefaultValue(false)]
		public bool More {
			get {
				return _More;
			}
			set {
				_More = value;
				Label_Balance.Visible = _More;
				Label_R.Visible = _More;
				Label_L.Visible = _More;
				if (_More) {
					this.Height = this.DesignHeight;
					chkMoreLess.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.up;
				}
				else {
					this.Height = TrackBarPan.Top - 1;
					chkMoreLess.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.down;
				}
				this.MoreChanged?.Invoke();
			}
		}

		/// <summary>
		/// The setter is Synchronized, so writes lock on this control instance; reads take no lock.
		/// </summary>
		LANNONOR.Sound.PlayQueue __LANNONORSoundObj;

		LANNONOR.Sound.PlayQueue _LANNONORSoundObj {
			get {
				return __LANNONORSoundObj;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				__LANNONORSoundObj = value;
			}
		}

		public object LANNONORSoundObj {
			get {
				return _LANNONORSoundObj;
			}
		}

		public void SetLANNONORSoundObj(object value) {
			// The previous queue's events are detached first, also when no queue follows it.
			if ((_LANNONORSoundObj != null)) {
				_LANNONORSoundObj.OnQueueStart -= oev.OnQueueStart;
				_LANNONORSoundObj.OnQueueDone -= oev.OnQueueDone;
				_LANNONORSoundObj.OnStartPlaying -= oev.OnStartPlaying;
				_LANNONORSoundObj.OnStopPlaying -= oev.OnStopPlaying;
			}
			if ((value == null)) {
				_LANNONORSoundObj = null;
				return;
			}
			// This runs while _LANNONORSoundObj still holds the previous queue, so the mute handler
			// unmutes that queue. The new queue is unmuted explicitly below.
			chkMute.Checked = false;
			// A value that is not a PlayQueue throws InvalidCastException here, after the old
			// queue's events were detached and the old queue was unmuted.
			_LANNONORSoundObj = (LANNONOR.Sound.PlayQueue)value;
			// Clearing and refilling the combo moves SelectedIndex from -1 to the stored device.
			// That raises SelectedIndexChanged, which opens the device on the new queue before the
			// queue's events are attached.
			setupCombo(config.DeviceGUID);
			if ((_LANNONORSoundObj != null)) {
				_LANNONORSoundObj.OnQueueStart += oev.OnQueueStart;
				_LANNONORSoundObj.OnQueueDone += oev.OnQueueDone;
				_LANNONORSoundObj.OnStartPlaying += oev.OnStartPlaying;
				_LANNONORSoundObj.OnStopPlaying += oev.OnStopPlaying;

				_LANNONORSoundObj.Mute = false;
				// Settings are pushed from the trackbars here because loadSetup sets their values
				// without raising Scroll.
				_LANNONORSoundObj.Volume = TrackBarVolume.Value;
				_LANNONORSoundObj.Pan = TrackBarPan.Value;
			}
		}

		public event MoreChangedEventHandler MoreChanged;


#pragma warning restore 108

		public delegate void MoreChangedEventHandler();

		/// <summary>
		/// Must run after configFileName and ConfigSection are set and before SetLANNONORSoundObj,
		/// which selects the device from the DeviceGUID loaded here. Reading Handle during
		/// registration creates the window handle if it does not exist yet.
		/// </summary>
		public void init() {
			if (_More) {
				chkMoreLess.Visible = false;
			}
			deviceNotificationHandle = this.RegisterUsbDeviceNotification();

			btnCenter.Text = " ";

			oev.oControl = this;

			this.loadSetup();
		}

		private void SoundControls_Load(object sender, EventArgs e) {


		}

		/// <summary>
		/// Any volume move unmutes, and mute is disabled at 0: dragging to 0 unchecks and greys out
		/// chkMute, and dragging back to 10 enables it again.
		/// </summary>
		private void TrackBarVolume_Scroll(object sender, EventArgs e) {
			if ((_LANNONORSoundObj != null)) {
				_LANNONORSoundObj.Volume = TrackBarVolume.Value;
			}
			chkMute.Checked = false;
			chkMute.Enabled = TrackBarVolume.Value != 0;
		}

		private void TrackBarPan_Scroll(object sender, EventArgs e) {
			if ((_LANNONORSoundObj != null)) {
				_LANNONORSoundObj.Pan = ((TrackBar)sender).Value;
			}
		}

		private void btnDump_Click(object sender, EventArgs e) {

			if ((_LANNONORSoundObj != null)) {
				_LANNONORSoundObj.Dump();
			}
			btnPausePlay.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.pause;
		}

		/// <summary>
		/// The image shows the action the next click takes: pause while playing, _NEXT while
		/// paused.
		/// </summary>
		private void btnPausePlay_Click(object sender, EventArgs e) {
			if ((_LANNONORSoundObj != null)) {
				if (_LANNONORSoundObj.Paused == true) {
					_LANNONORSoundObj.Paused = false;
					btnPausePlay.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.pause;
				}
				else {
					_LANNONORSoundObj.Paused = true;
					btnPausePlay.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource._NEXT;
				}
			}

		}

		internal void BtnSkip_Click(object sender, EventArgs e) {
			if ((_LANNONORSoundObj != null)) {
				_LANNONORSoundObj.Skip();
			}
		}

		/// <summary>
		/// Setting Value in code raises no Scroll event, so the queue's Pan is set directly.
		/// </summary>
		private void btnCenter_Click(object sender, EventArgs e) {
			TrackBarPan.Value = 0;
			if ((_LANNONORSoundObj != null)) {
				_LANNONORSoundObj.Pan = 0;
			}

		}

		/// <summary>
		/// The combo index is used as an index into PlayDevices, which holds because setupCombo
		/// adds the items in PlayDevices order. Opening a device also unmutes.
		/// </summary>
		private void comboboxDevice_SelectedIndexChanged(object sender, EventArgs e) {
			if ((_LANNONORSoundObj != null)) {
				string guid = ((LANNONOR.Sound.PlayQueue.PlayDeviceInfo)(_LANNONORSoundObj.PlayDevices[((ComboBox)sender).SelectedIndex])).DriverGUID;
				_LANNONORSoundObj.Open(_LANNONORSoundObj.Handle, guid);
				chkMute.Checked = false;
			}
		}

		/// <summary>
		/// Appends a single placeholder entry and selects index 0. setupCombo clears the list
		/// first, but a direct call appends to whatever is already there.
		/// </summary>
		public void SetupNoSoundAvailable() {
			LANNONOR.Sound.PlayQueue.PlayDeviceInfo myDevice = new LANNONOR.Sound.PlayQueue.PlayDeviceInfo();

			myDevice.Description = "(sound not avaialble)";
			comboboxDevice.Items.Add(myDevice.Description);
			comboboxDevice.SelectedIndex = 0;
		}

		// setup combobox using stored guid, if no guid found set to first entry
		private void setupCombo(Guid myGuid) {
			// Clearing resets SelectedIndex to -1, so the later assignment raises
			// SelectedIndexChanged even when index 0 is selected again.
			comboboxDevice.Items.Clear();
			int i = 0;
			int selected = 0;
			if ((_LANNONORSoundObj != null)) {
				// prefill combobox with devices available
				foreach (LANNONOR.Sound.PlayQueue.PlayDeviceInfo device in _LANNONORSoundObj.PlayDevices) {
					comboboxDevice.Items.Add(device.Description);
					// DriverGUID must parse as a GUID, or the constructor throws. With no match,
					// selected stays 0 and the first device is selected. With several matches, the
					// last one wins.
					if ((myGuid == new Guid(device.DriverGUID))) {
						selected = i;
					}
					i += 1;
				}
				comboboxDevice.SelectedIndex = selected;
			}
			else {
				SetupNoSoundAvailable();
			}
		}

		/// <summary>
		/// Runs on every change to Checked, including those made in code by the volume, device and
		/// queue-setting methods, so the image and the queue's Mute stay in step.
		/// </summary>
		private void chkMute_CheckedChanged(object sender, EventArgs e) {

			if ((chkMute.Checked)) {
				chkMute.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.Speaker_mute18;
			}
			else {
				chkMute.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.Speaker18;
			}
			if ((_LANNONORSoundObj != null)) {
				_LANNONORSoundObj.Mute = chkMute.Checked;
			}
		}

		/// <summary>
		/// The order matters: saveSetup reads the combo and the trackbars before base.Dispose tears
		/// down the child controls.
		/// </summary>
		private void Dispose() {
			Win32.UnregisterDeviceNotification(deviceNotificationHandle);
			if ((_LANNONORSoundObj != null)) {
				_LANNONORSoundObj.OnQueueStart -= oev.OnQueueStart;
				_LANNONORSoundObj.OnQueueDone -= oev.OnQueueDone;
				_LANNONORSoundObj.OnStartPlaying -= oev.OnStartPlaying;
				_LANNONORSoundObj.OnStopPlaying -= oev.OnStopPlaying;
			}
			this.saveSetup();

			base.Dispose();
		}

		/// <summary>
		/// Without a queue, DeviceGUID keeps the value loaded by loadSetup, so the stored device
		/// survives a session with no sound.
		/// </summary>
		private void saveSetup() {
			config.Volume = TrackBarVolume.Value;
			config.Pan = TrackBarPan.Value;
			if (LANNONORSoundObj is not null) {
				config.DeviceGUID = new Guid(((LANNONOR.Sound.PlayQueue.PlayDeviceInfo)_LANNONORSoundObj.PlayDevices[comboboxDevice.SelectedIndex]).DriverGUID);
			}
			config.WriteKeysToConfig();
		}

		/// <summary>
		/// The file name and section are applied before reading. TrackBar.Value throws
		/// ArgumentOutOfRangeException for a stored value outside 0..100 for volume or -100..100
		/// for pan.
		/// </summary>
		private void loadSetup() {

			config.SetConfigurationFileName(_ConfigFileName);
			config.SetConfigurationSection(_ConfigSection);

			config.ReadKeysFromConfig();

			TrackBarVolume.Value = config.Volume;
			TrackBarPan.Value = config.Pan;
		}

		/// <summary>
		/// Statuses that match none of the cases still reach StatusChanged. ONSTOPPLAYING switches
		/// to the _NEXT image only when the queue is paused, so a sound that simply ends keeps the
		/// pause image.
		/// </summary>
		internal void SoundEvent(object e) {
			if (Equals(e, "ONQUEUEDONE")) {
				btnDump.Enabled = false;
				btnPausePlay.Enabled = false;
				btnSkip.Enabled = false;
			}
			else if (Equals(e, "ONQUEUESTART")) {
				btnDump.Enabled = true;
				btnPausePlay.Enabled = true;
				btnSkip.Enabled = true;
			}
			else if (Equals(e, "ONSTARTPLAYING")) {
				btnPausePlay.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource.pause;
			}
			else if (Equals(e, "ONSTOPPLAYING")) {
				if ((_LANNONORSoundObj.Paused == true)) {
					btnPausePlay.Image = global::LANNONORSoundUI.My.Resources.SoundControlResource._NEXT;
				}
			}
			StatusChanged?.Invoke(e);

		}

		public delegate void StatusChangedEventHandler(object Status);

		public event StatusChangedEventHandler StatusChanged;

		/// <summary>
		/// Routes through the More setter, which resizes the control and swaps the arrow image.
		/// </summary>
		private void chkMoreLess_CheckedChanged(object sender, EventArgs e) {
			More = chkMoreLess.Checked;
		}

		// register for device arrival/removal notifications
		private IntPtr RegisterUsbDeviceNotification() {

			// The filter asks for USB device-interface arrivals and removals sent to this window;
			// dbcc_size must equal the marshalled size of the struct.
			Win32.DEV_BROADCAST_DEVICEINTERFACE data = new Win32.DEV_BROADCAST_DEVICEINTERFACE();
			int size = Marshal.SizeOf(data);
			data.dbcc_size = size;
			data.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
			data.dbcc_reserved = 0;
			data.dbcc_classguid = Win32.GUID_DEVINTERFACE_USB_DEVICE;
			data.dbcc_name = 0;

			IntPtr buffer = Marshal.AllocHGlobal(size);
			Marshal.StructureToPtr(data, buffer, true);

			IntPtr result = Win32.RegisterDeviceNotification(this.Handle, buffer, DEVICE_NOTIFY_WINDOW_HANDLE);

			if (result == IntPtr.Zero) {
				MessageBox.Show("SounControls RegisterDeviceNotification Error: " + Win32.GetLastError().ToString());
			}
			// The call keeps no hold on the filter, so its buffer is freed here.
			Marshal.FreeHGlobal(buffer);

			return result;
		}

		/// <summary>
		/// The current device's GUID is captured before LoadPlayDevices replaces the list, so
		/// setupCombo can reselect it by GUID, or select index 0 if that device is gone. The
		/// reselection raises SelectedIndexChanged and reopens the device.
		/// </summary>
		private void comboboxDevice_MouseDown(object sender, MouseEventArgs e) {
			if ((NeedToRebuildCombo)) {
				if ((_LANNONORSoundObj is not null)) {
					Guid guid2 = new Guid(((LANNONOR.Sound.PlayQueue.PlayDeviceInfo)_LANNONORSoundObj.PlayDevices[comboboxDevice.SelectedIndex]).DriverGUID);
					_LANNONORSoundObj.LoadPlayDevices();
					setupCombo(guid2);
				}
				else {
					// With no queue, setupCombo ignores the GUID and shows the placeholder entry.
					setupCombo(new Guid());
				}
				NeedToRebuildCombo = false;

			}
		}

		/// <summary>
		/// Default COM interface; its GUID equals InterfaceId, and DispIds 1 to 13 are the dispatch
		/// numbers clients bind to.
		/// </summary>
		[Guid("fba8638f-265a-46d5-a3e5-c2aa4ae8a5bf")]
		[ComVisible(true)]
		public interface _SoundControls {
			[DispId(1)]
			bool Visible { get; set; }
			[DispId(2)]
			bool Enabled { get; set; }
			[DispId(3)]
			int ForegroundColor { get; set; }
			[DispId(4)]
			int BackgroundColor { get; set; }
			[DispId(5)]
			Image BackgroundImage { get; set; }
			[DispId(6)]
			void Refresh();
			[DispId(7)]
			string configFileName { get; set; }
			[DispId(8)]
			string ConfigSection { get; set; }
			[DispId(9)]
			[DefaultValue(false)]
			bool More { get; set; }
			[DispId(10)]
			object LANNONORSoundObj { get; }
			[DispId(11)]
			void SetLANNONORSoundObj(object value);
			[DispId(12)]
			void init();
			[DispId(13)]
			void SetupNoSoundAvailable();
		}

		/// <summary>
		/// IDispatch-only event source interface whose GUID equals EventsId; COM interop matches
		/// its method names to the class events Click, DblClick, MoreChanged and StatusChanged.
		/// </summary>
		[Guid("75e6ff3d-5a87-43a5-b97c-391c73117b58")]
		[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
		[ComVisible(true)]
		public interface __SoundControls {
			[DispId(1)]
			void Click();
			[DispId(2)]
			void DblClick();
			[DispId(3)]
			void MoreChanged();
			[DispId(4)]
			void StatusChanged(object Status);
		}
	}
}
