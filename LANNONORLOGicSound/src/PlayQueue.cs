using System;
using LANNONOR.Sound;
using LANNONOR.ComPort;

namespace LANNONOR.LOGic.Sound
{
[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
[System.Runtime.InteropServices.Guid("85D7EE35-6569-4511-8966-E59B6EB1B72E")]
public class PlayQueue : LANNONOR.Sound.PlayQueue, IDisposable
    {
    public SerialLineEnum Line { get { return new SerialLineEnum(); } }
    public string pttPort { get { return this.pttPooledPort == null ? "" : pttPooledPort.PortName; } }

    private PlayQueueEventSink oEv;              // So class can get to itself
    private setPTTDelegate pttdelegate;
    private keyHardwareIO pttIO;

    public PlayQueue()
        {
        this.oEv = new PlayQueueEventSink();
        this.oEv.caller = this;
        }

    public void Setup(string pttPortName, SerialLines pttLine)
        {
        //***************** Turn off PTT:: from OnStopPlaying
        LANNONOR.Sound.PlayQueue.delOnStartPlaying store_delOnStartPlaying = new LANNONOR.Sound.PlayQueue.delOnStartPlaying(this.oEv.OnStartPlaying);     // For disconnect and reconnect
        // Removing handlers first means a repeated Setup never leaves a handler attached twice;
        // the -= matches by target and method, so a fresh delegate object removes the earlier one.
        base.OnStartPlaying -= store_delOnStartPlaying;

        LANNONOR.Sound.PlayQueue.delOnStopPlaying store_delOnStopPlaying = new LANNONOR.Sound.PlayQueue.delOnStopPlaying(this.oEv.OnStopPlaying);     // For disconnect and reconnect
        base.OnStopPlaying -= store_delOnStopPlaying;
        // Drop PTT while the old port is still open, so the transmitter is never left keyed when
        // the port is released.
        PTT = false;

        if (this.pttPooledPort != null)
            {       // Get rid of old port
            this.pttPooledPort.Dispose();
            this.pttPooledPort = null;
            }
        this.pttIO = null;

        // An empty port name or NONE leaves the queue with no port and no handlers, so playback
        // never touches a serial line.
        if (!String.IsNullOrEmpty(pttPortName) && pttLine != SerialLines.NONE)
            {                        // User has told us to use a port for controlling PTT
            this.pttPooledPort = new LANNONOR.ComPort.Pool();

            // Only the chosen line is passed as true, so the pool opens the port with just that
            // control line in use.
            this.pttPooledPort.Setup(pttPortName, 0, 0, "Voice PTT (" + pttLine.ToString() + ")",
                                        pttLine == SerialLines.DTR, pttLine == SerialLines.RTS, false, false);
            this.pttComPort = this.pttPooledPort.Library.Port;

            this.pttIO = new keyHardwareIO();
            this.pttIO.ComPort = this.pttComPort;
            if (pttLine == SerialLines.DTR)
                this.pttdelegate = new setPTTDelegate(this.pttIO.key_dtr);
            else if (pttLine == SerialLines.RTS)
                this.pttdelegate = new setPTTDelegate(this.pttIO.key_rts);
            else 
                throw new Exception("Invalid value passed to pttLine");

            // Hooks are added only after the port and delegate exist, so a playback event never
            // finds pttdelegate without a port.
            base.OnStartPlaying += new LANNONOR.Sound.PlayQueue.delOnStartPlaying(this.oEv.OnStartPlaying);
            base.OnStopPlaying += new LANNONOR.Sound.PlayQueue.delOnStopPlaying(this.oEv.OnStopPlaying);
            }       // if PTT ports setup, then setup the hook to start and stop playing
        }       // public void Setup(

    private SerialLineEnum _line = new SerialLineEnum();
    private ComPort.Pool pttPooledPort = null;               // Cached object that we'll dispose when we disconnect
    private ComPort.IPort pttComPort = null;                 // The (virtual) port we'll use to control PTT
    private bool _PTT = false;
    public SerialLines pttLine { get {
        // Delegate equality compares target and method, so a new delegate over the same pttIO
        // matches the stored one.
        if (this.pttIO != null && this.pttdelegate == new setPTTDelegate(this.pttIO.key_dtr))
            return SerialLines.DTR;
        if (this.pttIO != null && this.pttdelegate == new setPTTDelegate(this.pttIO.key_rts))
            return SerialLines.RTS;
        return SerialLines.NONE;
        } }

    private delegate void setPTTDelegate(bool key);
    public Boolean PTT
        {
        get { return this._PTT; }
        set
            {
            this._PTT = value;
            // With no port, only the flag changes; pttdelegate may still point at a released
            // keyHardwareIO from an earlier Setup.
            if (this.pttPooledPort != null)
                {
                pttdelegate(_PTT);                        // Call necessary PTT control method: key_dtr or key_rts
                }
            }
        }       // public Boolean PTT

    public void Dispose()
        {

        //***************** Turn off PTT:: from OnStopPlaying
        LANNONOR.Sound.PlayQueue.delOnStartPlaying store_delOnStartPlaying = new LANNONOR.Sound.PlayQueue.delOnStartPlaying(this.oEv.OnStartPlaying);     // For disconnect and reconnect
        base.OnStartPlaying -= store_delOnStartPlaying;

        LANNONOR.Sound.PlayQueue.delOnStopPlaying store_delOnStopPlaying = new LANNONOR.Sound.PlayQueue.delOnStopPlaying(this.oEv.OnStopPlaying);     // For disconnect and reconnect
        base.OnStopPlaying -= store_delOnStopPlaying;

        // Unhook before unkeying so a late stop or start event cannot key the line again during
        // teardown.
        PTT = false;

        if (this.pttPooledPort != null)
            {       // Get rid of old port
            this.pttPooledPort.Dispose();
            this.pttPooledPort = null;
            }
        this.pttIO = null;

        // Base disposal comes last, after the PTT line is down and the port is released.
        base.Dispose();
        }       // public void Dispose(
    }       // public class PlayQueue

public class PlayQueueEventSink : IwwLANNONORDirectSoundEvents 
{
    public PlayQueue caller;

    public void OnAdd()
        {
        throw new NotSupportedException();
        }
    public void OnQueueStart()
        {
        throw new NotSupportedException();
        }
    public void OnQueueDone()
        {
        throw new NotSupportedException();
        }
    public void OnFileStart()
        {
        throw new NotSupportedException();
        }
    public void OnStartPlaying()
        {
        // Start and stop of playback key and unkey the line through the PTT setter.
        caller.PTT = true;
        }
    public void OnStopPlaying()
        {
        caller.PTT = false;
        }
}

}       // namespace
