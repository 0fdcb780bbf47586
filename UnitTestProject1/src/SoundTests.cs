using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LANNONOR.ComPort;
using LANNONORSoundUI;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using PlayQueue = LANNONOR.LOGic.Sound.PlayQueue;

namespace UnitTestProject1
{
    [TestClass]
    public class SoundTests
    {
        /// <summary>
        /// A silent 8 kHz, 16-bit mono WAV file of the given length.
        /// </summary>
        static string WriteWav(int milliseconds)
        {
            string file = Path.GetTempFileName();
            int dataSize = 16 * milliseconds;
            using (var writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write("RIFF".ToCharArray()); writer.Write(36 + dataSize); writer.Write("WAVEfmt ".ToCharArray());
                writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(8000); writer.Write(16000);
                writer.Write((short)2); writer.Write((short)16); writer.Write("data".ToCharArray()); writer.Write(dataSize);
                writer.Write(new byte[dataSize]);
            }
            return file;
        }

        /// <summary>
        /// Runs the form's messages, which the queue's events are invoked through, until done.
        /// </summary>
        static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.IsTrue(watch.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [TestMethod]
        public void PttIsKeyedOnTheChosenLineWhilePlaying()
        {
            string wav = WriteWav(300);
            var observer = new Pool();
            observer.Setup("COMTEST", 0, 0, "test", false, false, false, false);
            IPort port = observer.Library.Port;
            var done = new AutoResetEvent(false);
            var queue = new PlayQueue();
            queue.OnQueueDone += () => done.Set();

            queue.Setup("COMTEST", SerialLines.DTR);
            Assert.AreEqual("COMTEST", queue.pttPort);
            Assert.AreEqual(SerialLines.DTR, queue.pttLine);
            queue.Add(wav);
            PumpUntil(() => port.DtrEnable);
            Assert.IsTrue(queue.PTT);
            Assert.IsFalse(port.RtsEnable);
            Assert.IsTrue(done.WaitOne(5000));
            Assert.IsFalse(port.DtrEnable);
            Assert.IsFalse(queue.PTT);

            queue.Setup("COMTEST", SerialLines.RTS);
            Assert.AreEqual(SerialLines.RTS, queue.pttLine);
            queue.PTT = true;
            Assert.IsTrue(port.RtsEnable);
            queue.Setup("COMTEST", SerialLines.NONE);
            Assert.IsFalse(port.RtsEnable, "a new Setup drops PTT first");
            Assert.AreEqual(SerialLines.NONE, queue.pttLine);
            Assert.AreEqual("", queue.pttPort);
            var seen = new List<string>();
            queue.OnStartPlaying += () => seen.Add(queue.PTT + " " + port.DtrEnable + " " + port.RtsEnable);
            queue.Add(wav);
            Assert.IsTrue(done.WaitOne(5000));
            CollectionAssert.AreEqual(new[] { "False False False" }, seen);

            queue.Setup("COMTEST", SerialLines.DTR);
            queue.PTT = true;
            queue.Dispose();
            Assert.IsFalse(port.DtrEnable, "Dispose drops PTT");
            Assert.IsFalse(queue.PTT);
            observer.Dispose();
        }

        [TestMethod]
        public void SoundControlsDriveTheQueueAndKeepTheirSettings()
        {
            string config = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string wav = WriteWav(300);
            using (var queue = new PlayQueue())
            {
                var form = new Form();
                var sound = new SoundControls { configFileName = config, ConfigSection = "Test" };
                form.Controls.Add(sound);
                form.Show();
                sound.init();
                sound.SetLANNONORSoundObj(queue);
                var statuses = new List<object>();
                sound.StatusChanged += status => statuses.Add(status);

                var volume = (TrackBar)sound.Controls["TrackBarVolume"];
                var pan = (TrackBar)sound.Controls["TrackBarPan"];
                MethodInfo onScroll = typeof(TrackBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance);
                volume.Value = 40;
                onScroll.Invoke(volume, new object[] { EventArgs.Empty });
                pan.Value = -30;
                onScroll.Invoke(pan, new object[] { EventArgs.Empty });
                Assert.AreEqual(40, queue.Volume);
                Assert.AreEqual(-30, queue.Pan);
                ((CheckBox)sound.Controls["chkMute"]).Checked = true;
                Assert.IsTrue(queue.Mute);

                var pausePlay = (Button)sound.Controls["btnPausePlay"];
                Assert.IsFalse(pausePlay.Enabled);
                queue.Add(wav);
                PumpUntil(() => statuses.Contains("ONSTARTPLAYING"));
                Assert.IsTrue(pausePlay.Enabled && sound.Controls["btnSkip"].Enabled && sound.Controls["btnDump"].Enabled);
                var pauseImage = pausePlay.Image;
                pausePlay.PerformClick();
                Assert.IsTrue(queue.Paused);
                PumpUntil(() => statuses.Contains("ONSTOPPLAYING"));
                Assert.AreNotSame(pauseImage, pausePlay.Image, "the play image while paused");
                pausePlay.PerformClick();
                Assert.AreSame(pauseImage, pausePlay.Image);
                PumpUntil(() => statuses.Contains("ONQUEUEDONE"));
                Assert.IsFalse(pausePlay.Enabled);
                CollectionAssert.AreEqual(new[] { "ONQUEUESTART", "ONSTARTPLAYING", "ONSTOPPLAYING", "ONSTARTPLAYING", "ONSTOPPLAYING", "ONQUEUEDONE" }, statuses);

                var devices = (ComboBox)sound.Controls["comboboxDevice"];
                devices.SelectedIndex = 1;
                string secondDevice = ((LANNONOR.Sound.PlayQueue.PlayDeviceInfo)queue.PlayDevices[1]).DriverGUID;
                Assert.AreEqual(secondDevice, queue.Device);
                form.Close();

                queue.Open(IntPtr.Zero, null);
                form = new Form();
                sound = new SoundControls { configFileName = config, ConfigSection = "Test" };
                form.Controls.Add(sound);
                form.Show();
                sound.init();
                sound.SetLANNONORSoundObj(queue);
                Assert.AreEqual(40, ((TrackBar)sound.Controls["TrackBarVolume"]).Value);
                Assert.AreEqual(-30, ((TrackBar)sound.Controls["TrackBarPan"]).Value);
                Assert.AreEqual(40, queue.Volume);
                Assert.AreEqual(secondDevice, queue.Device);
                Assert.IsFalse(queue.Mute);

                sound.SetLANNONORSoundObj(null);
                statuses.Clear();
                sound.StatusChanged += status => statuses.Add(status);
                bool queueDone = false;
                queue.OnQueueDone += () => queueDone = true;
                queue.Add(wav);
                PumpUntil(() => queueDone);
                Application.DoEvents();
                Assert.AreEqual(0, statuses.Count, "a queue taken away no longer reaches the control");
                form.Close();
            }
            File.Delete(config);
        }
    }
}
