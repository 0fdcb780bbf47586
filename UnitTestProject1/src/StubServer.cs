using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace UnitTestProject1
{
    /// <summary>
    /// Starts a Python server on a free port of 127.0.0.1 (one of the stand-ins of stubs/, or a
    /// module such as http.server) and stops it on Dispose.
    /// </summary>
    sealed class StubServer : IDisposable
    {
        public static readonly string StubsFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs"));

        readonly Process process;

        /// <summary>
        /// Runs a stand-in script of stubs/ with --port 0 and the arguments.
        /// </summary>
        public static StubServer Stub(string script, string arguments = "")
            => new StubServer("\"" + Path.Combine(StubsFolder, script) + "\" --port 0 " + arguments);

        /// <summary>
        /// Serves the files of a folder over http.
        /// </summary>
        public static StubServer HttpFolder(string folder)
            => new StubServer("-m http.server --bind 127.0.0.1 --directory \"" + folder + "\" 0");

        /// <summary>
        /// Runs python3 with the arguments; the server's first line of output ends in its port.
        /// </summary>
        StubServer(string pythonArguments)
        {
            process = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-u " + pythonArguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string line = process.StandardOutput.ReadLine() ?? throw new InvalidOperationException(pythonArguments + " did not start");
            Port = int.Parse(Regex.Match(line, @"(\d+)\D*$").Groups[1].Value);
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
