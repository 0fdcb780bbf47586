using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>
/// Called from a control's [ComRegisterFunction] and [ComUnregisterFunction] methods, after the
/// registration of its COM class (HKEY_CLASSES_ROOT\CLSID\{guid}): adds or removes the entries
/// that mark the class as an ActiveX control. Shared as one source by the projects that hold
/// such controls.
/// </summary>
internal static class ComRegistration
{
    // OLEMISC_RECOMPOSEONRESIZE | OLEMISC_CANTLINKINSIDE | OLEMISC_INSIDEOUT |
    // OLEMISC_ACTIVATEWHENVISIBLE | OLEMISC_SETCLIENTSITEFIRST
    const int MiscStatus = 0x1 | 0x10 | 0x80 | 0x100 | 0x20000;

    static readonly string[] ControlKeys = { "Control", "MiscStatus", "TypeLib", "Version" };

    public static void RegisterControl(Type t)
    {
        if (!typeof(Control).IsAssignableFrom(t))
            throw new ArgumentException(t.FullName + " is not a Windows Forms control.", nameof(t));
        using (RegistryKey clsid = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + t.GUID.ToString("B")))
        {
            clsid.CreateSubKey("Control").Close();
            using (RegistryKey misc = clsid.CreateSubKey("MiscStatus"))
                misc.SetValue("", MiscStatus.ToString());
            GuidAttribute typeLib = t.Assembly.GetCustomAttribute<GuidAttribute>();
            if (typeLib != null)
                using (RegistryKey key = clsid.CreateSubKey("TypeLib"))
                    key.SetValue("", new Guid(typeLib.Value).ToString("B"));
            Version version = t.Assembly.GetName().Version;
            using (RegistryKey key = clsid.CreateSubKey("Version"))
                key.SetValue("", version.Major + "." + version.Minor);
        }
    }

    public static void UnregisterControl(Type t)
    {
        using (RegistryKey clsid = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + t.GUID.ToString("B"), true))
        {
            if (clsid == null)
                return;
            foreach (string name in ControlKeys)
                clsid.DeleteSubKeyTree(name, false);
        }
    }
}
