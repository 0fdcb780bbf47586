using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using LANNONOR.Internet;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTestProject1
{
    [TestClass]
    public class DownloadControlTests
    {
        [TestMethod]
        public void DownloadControlFetchesTheUrlKeptInItsConfigFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var random = new Random(1);
            var text = new char[50000];
            for (int i = 0; i < text.Length; i++)
                text[i] = random.Next(4) == 0 ? '€' : (char)random.Next(32, 127);
            byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
            File.WriteAllBytes(Path.Combine(folder, "data.bin"), data);
            string config = Path.Combine(folder, "URLs.config");
            string saved = Path.Combine(folder, "saved.bin");

            using (var server = StubServer.HttpFolder(folder))
            using (var form = new Form())
            {
                var first = new DownloadControl { ConfigFileName = config, ConfigSection = "Test" };
                form.Controls.Add(first);
                form.Show();
                first.init();
                first.URL = server.Address + "data.bin ";
                // Controls touched from the download's own thread throw with this on.
                Control.CheckForIllegalCrossThreadCalls = true;
                first.DownloadWait();
                Control.CheckForIllegalCrossThreadCalls = false;
                Assert.AreEqual("Successfully downloaded", first.Controls["lblStatus"].Text);
                Assert.AreEqual(new string(text), first.Results);
                first.dispose();

                var second = new DownloadControl { ConfigFileName = config, ConfigSection = "Test", SaveAsFilename = saved };
                form.Controls.Add(second);
                second.init();
                Assert.AreEqual(server.Address + "data.bin", second.URL);
                StringAssert.StartsWith(second.Controls["lblStatus"].Text, "Last downloaded");
                second.DownloadWait();
                CollectionAssert.AreEqual(data, File.ReadAllBytes(saved));

                // A connection reset halfway through the body ends the download as canceled.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                listener.BeginAcceptSocket(result =>
                {
                    Socket socket = listener.EndAcceptSocket(result);
                    socket.Receive(new byte[4096]);
                    socket.Send(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 100000\r\n\r\n" + new string('x', 10000)));
                    socket.LingerState = new LingerOption(true, 0);
                    socket.Close();
                }, null);
                second.URL = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
                second.DownloadWait();
                listener.Stop();
                Assert.AreEqual("Canceled", second.Controls["lblStatus"].Text);
                Assert.IsTrue(second.Controls["btnDownload"].Enabled);
                Assert.IsFalse(File.Exists(saved));
            }
            Directory.Delete(folder, true);
        }

        [TestMethod]
        public void LANNONORConfigKeepsFieldsInANamedSection()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var written = new Settings { URL = "ftp://127.0.0.1/a b", LastDownloadedUTC = new DateTime(2026, 12, 13, 10, 11, 12, 345, DateTimeKind.Utc) };
            written.SetConfigurationFileName(file);
            written.SetConfigurationSection("First");
            written.WriteKeysToConfig();
            var other = new Settings { URL = "http://other/" };
            other.SetConfigurationFileName(file);
            other.SetConfigurationSection("Second");
            other.WriteKeysToConfig();

            var read = new Settings();
            read.SetConfigurationFileName(file);
            read.SetConfigurationSection("First");
            read.ReadKeysFromConfig();
            Assert.AreEqual(written.URL, read.URL);
            Assert.AreEqual(written.LastDownloadedUTC, read.LastDownloadedUTC);
            Assert.AreEqual(DateTimeKind.Utc, read.LastDownloadedUTC.Kind);

            var missingSection = new Settings { URL = "default" };
            missingSection.SetConfigurationFileName(file);
            missingSection.SetConfigurationSection("Third");
            missingSection.ReadKeysFromConfig();
            Assert.AreEqual("default", missingSection.URL);
            Assert.AreEqual(DateTime.MinValue, missingSection.LastDownloadedUTC);

            var missingFile = new Settings { URL = "default" };
            missingFile.SetConfigurationFileName(file + ".missing");
            missingFile.SetConfigurationSection("First");
            missingFile.ReadKeysFromConfig();
            Assert.AreEqual("default", missingFile.URL);
            File.Delete(file);
        }
    }
}
