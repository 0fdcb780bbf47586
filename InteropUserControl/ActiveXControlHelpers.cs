using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Helpers for a UserControl hosted as an ActiveX control: colours cross COM as OLE colours, and
/// focus changes that the host does not pass on are turned into the control's own events.
/// Shared as one source by the projects that hold such controls.
/// </summary>
internal static class ActiveXControlHelpers
{
    public static int GetOleColorFromColor(Color color)
    {
        return ColorTranslator.ToOle(color);
    }

    public static Color GetColorFromOleColor(int oleColor)
    {
        return ColorTranslator.FromOle(oleColor);
    }

    /// <summary>
    /// When focus has left the control for its host, no child stays active, so the next time the
    /// control gets focus it enters it anew.
    /// </summary>
    public static void HandleFocus(UserControl control)
    {
        if (!control.ContainsFocus)
            control.ActiveControl = null;
    }

    /// <summary>
    /// Hooks handler to the LostFocus of control and of every control inside it, also of those
    /// added later.
    /// </summary>
    public static void WireUpHandlers(Control control, EventHandler handler)
    {
        control.LostFocus += handler;
        control.ControlAdded += (sender, e) => WireUpHandlers(e.Control, handler);
        foreach (Control child in control.Controls)
            WireUpHandlers(child, handler);
    }
}
