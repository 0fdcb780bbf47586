// Stand-in for LANNONOR.Sound, which wraps a Windows sound device that is not here. The queue
// really queues WAV files and "plays" each for its own length without audio output, on a thread
// of its own, raising its events in order: OnQueueStart, then OnStartPlaying and OnStopPlaying
// for each file (and around a pause), then OnQueueDone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace LANNONOR.Sound
{
    /// <summary>
    /// The events of a sound queue, as a COM event sink receives them.
    /// </summary>
    public interface IwwLANNONORDirectSoundEvents
    {
        void OnAdd();
        void OnQueueStart();
        void OnQueueDone();
        void OnFileStart();
        void OnStartPlaying();
        void OnStopPlaying();
    }

    public class PlayQueue : IDisposable
    {
        public delegate void delOnQueueStart();
        public delegate void delOnQueueDone();
        public delegate void delOnStartPlaying();
        public delegate void delOnStopPlaying();

        public event delOnQueueStart OnQueueStart;
        public event delOnQueueDone OnQueueDone;
        public event delOnStartPlaying OnStartPlaying;
        public event delOnStopPlaying OnStopPlaying;

        public class PlayDeviceInfo
        {
            public string Description { get; set; }
            public string DriverGUID { get; set; }
        }

        readonly object gate = new object();
        readonly Queue<KeyValuePair<string, TimeSpan>> files = new Queue<KeyValuePair<string, TimeSpan>>();
        bool running, paused, skip;

        public PlayQueue()
        {
            LoadPlayDevices();
        }

        /// <summary>
        /// The output devices, as PlayDeviceInfo: here two silent ones.
        /// </summary>
        public ArrayList PlayDevices { get; } = new ArrayList();

        /// <summary>
        /// The window handle the device was opened for.
        /// </summary>
        public IntPtr Handle { get; set; }

        /// <summary>
        /// The DriverGUID of the device opened last.
        /// </summary>
        public string Device { get; private set; }

        public bool Mute { get; set; }
        public int Volume { get; set; } = 100;
        public int Pan { get; set; }

        public bool Paused
        {
            get { lock (gate) return paused; }
            set { lock (gate) { paused = value; Monitor.PulseAll(gate); } }
        }

        public void LoadPlayDevices()
        {
            PlayDevices.Clear();
            PlayDevices.Add(new PlayDeviceInfo { Description = "Primary Sound Driver (silent)", DriverGUID = Guid.Empty.ToString() });
            PlayDevices.Add(new PlayDeviceInfo { Description = "Second sound device (silent)", DriverGUID = "5a3c4e0b-6f1d-4c6e-9a52-0d8b7f3e2a11" });
        }

        public void Open(IntPtr handle, string driverGUID)
        {
            Handle = handle;
            Device = driverGUID;
        }

        /// <summary>
        /// Queues a WAV file; the queue starts playing when it was empty.
        /// </summary>
        public void Add(string file)
        {
            TimeSpan length = WavLength(file);
            lock (gate)
            {
                files.Enqueue(new KeyValuePair<string, TimeSpan>(file, length));
                if (running)
                    return;
                running = true;
            }
            new Thread(Run) { IsBackground = true, Name = "PlayQueue" }.Start();
        }

        /// <summary>
        /// Stops the sound playing now; the next one starts.
        /// </summary>
        public void Skip()
        {
            lock (gate) { skip = true; Monitor.PulseAll(gate); }
        }

        /// <summary>
        /// Stops the sound playing now and empties the queue.
        /// </summary>
        public void Dump()
        {
            lock (gate) { files.Clear(); skip = true; Monitor.PulseAll(gate); }
        }

        public void Dispose()
        {
            Dump();
        }

        void Run()
        {
            OnQueueStart?.Invoke();
            while (true)
            {
                TimeSpan length;
                lock (gate)
                {
                    if (files.Count == 0)
                    {
                        running = false;
                        break;
                    }
                    length = files.Dequeue().Value;
                    skip = false;
                }
                Play(length);
            }
            OnQueueDone?.Invoke();
        }

        /// <summary>
        /// Waits out the sound's length, less the time it is paused. The events are raised
        /// outside the lock, so their handlers may use the queue.
        /// </summary>
        void Play(TimeSpan length)
        {
            var played = new Stopwatch();
            bool playing = false;
            while (true)
            {
                bool stop, pause;
                lock (gate)
                {
                    if (playing && !skip && !paused && played.Elapsed < length)
                        Monitor.Wait(gate, length - played.Elapsed);
                    else if (!playing && paused && !skip)
                        Monitor.Wait(gate);
                    stop = skip || (playing && played.Elapsed >= length);
                    pause = paused;
                }
                if (playing && (stop || pause))
                {
                    played.Stop();
                    playing = false;
                    OnStopPlaying?.Invoke();
                }
                if (stop)
                    return;
                if (!playing && !pause)
                {
                    playing = true;
                    played.Start();
                    OnStartPlaying?.Invoke();
                }
            }
        }

        /// <summary>
        /// The length of a RIFF WAVE file: its data chunk's size over the byte rate of its format.
        /// </summary>
        static TimeSpan WavLength(string file)
        {
            using (var reader = new BinaryReader(File.OpenRead(file)))
            {
                if (new string(reader.ReadChars(4)) != "RIFF" || reader.ReadInt32() < 0 || new string(reader.ReadChars(4)) != "WAVE")
                    throw new InvalidDataException(file + " is not a WAV file.");
                int byteRate = 0;
                while (reader.BaseStream.Length - reader.BaseStream.Position >= 8)
                {
                    string id = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (id == "data" && byteRate > 0)
                        return TimeSpan.FromSeconds((double)size / byteRate);
                    if (id == "fmt ")
                    {
                        reader.ReadBytes(8);
                        byteRate = reader.ReadInt32();
                        size -= 12;
                    }
                    reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
                }
                throw new InvalidDataException(file + " has no format and data chunk.");
            }
        }
    }
}
