using System;
using System.Diagnostics;
using System.IO;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Microsoft.Win32;

namespace UnitTestProject1
{
    [TestClass]
    public class RegasmXTests
    {
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        static int RegasmX(string arguments, out string output)
        {
            using (Process process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Folder, "RegasmX.exe") + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            }))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (sbyte)process.ExitCode;
            }
        }

        static RegistryKey Clsid(string guid) => Registry.ClassesRoot.OpenSubKey(@"CLSID\{" + guid + "}");

        [TestMethod]
        public void RegasmXRegistersAndUnregistersTheLibraries()
        {
            const string downloadControl = "198b416c-eac6-4220-be3f-2efde76981ab", soundControls = "dc8a8456-e921-489f-8bd6-15a0279b72eb";
            string libraries = "\"" + Path.Combine(Folder, "LANNONOR*.dll") + "\"";
            int count = Directory.GetFiles(Folder, "LANNONOR*.dll").Length;
            Assert.AreEqual(count - 2, RegasmX(libraries + " /codebase", out string output), output);
            StringAssert.Contains(output, "LANNONOR.Config.dll failed to register. Contains no eligible types");
            try
            {
                using (RegistryKey key = Clsid(downloadControl))
                {
                    Assert.AreEqual("LANNONOR.Internet.DownloadControl", key.OpenSubKey("ProgId").GetValue(""));
                    StringAssert.EndsWith((string)key.OpenSubKey("InprocServer32").GetValue("CodeBase"), "/LANNONORInternet.dll");
                    Assert.IsNotNull(key.OpenSubKey("Control"));
                    Assert.AreEqual("131473", key.OpenSubKey("MiscStatus").GetValue(""));
                }
                using (RegistryKey key = Clsid(soundControls))
                    Assert.IsNotNull(key.OpenSubKey("Control"));
                Assert.AreEqual("{198B416C-EAC6-4220-BE3F-2EFDE76981AB}",
                    Registry.ClassesRoot.OpenSubKey(@"LANNONOR.Internet.DownloadControl\CLSID").GetValue(""));
            }
            finally
            {
                Assert.AreEqual(count - 2, RegasmX(libraries + " /unregister /silent", out output), output);
            }
            Assert.IsNull(Clsid(downloadControl));
            Assert.IsNull(Clsid(soundControls));
            Assert.IsNull(Registry.ClassesRoot.OpenSubKey("LANNONOR.Internet.DownloadControl"));

            Assert.AreEqual(-1, RegasmX("\"" + Path.Combine(Folder, "NoSuch*.dll") + "\"", out output));
            Assert.AreEqual(-2, RegasmX("\"" + Path.Combine(Folder, "libuser32.so") + "\"", out output));
            StringAssert.Contains(output, "Unable to load assembly");
            Assert.AreEqual(0, RegasmX("/?", out output));
        }
    }
}
