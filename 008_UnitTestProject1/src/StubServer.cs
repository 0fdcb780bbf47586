using System;
using System.Diagnostics;
using System.IO;

namespace UnitTestProject1
{
    /// <summary>
    /// Starts one of the stand-in servers of stubs/ on a free port of 127.0.0.1 and stops it on
    /// Dispose.
    /// </summary>
    sealed class StubServer : IDisposable
    {
        public static readonly string StubsFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs"));

        readonly Process process;

        public StubServer(string script, string arguments = "")
        {
            process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(StubsFolder, script) + "\" --port 0 " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string line = process.StandardOutput.ReadLine() ?? throw new InvalidOperationException(script + " did not start");
            Port = int.Parse(line.Substring(line.LastIndexOf(':') + 1));
        }

        public int Port { get; }

        public string Address => "http://127.0.0.1:" + Port + "/";

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }
}
