using global::System.ComponentModel;

namespace LANNONORWindowsControls.My
{
    /// <summary>
    /// The My.Application object of this class library, handed out by MyProject.Application.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.ApplicationBase
    {
    }

    /// <summary>
    /// The My.Computer object of this class library, handed out by MyProject.Computer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class MyComputer : global::Microsoft.VisualBasic.Devices.Computer
    {
    }
}
