// Stand-in for LANNONOR.ComPort, the serial port library: there is no serial hardware here. A
// port is shared through the pool by name and holds the state of its DTR and RTS lines.
using System;
using System.Collections.Generic;

namespace LANNONOR.ComPort
{
    public enum SerialLines
    {
        NONE,
        DTR,
        RTS
    }

    /// <summary>
    /// Hands the SerialLines values to COM clients; none of its callers uses a member.
    /// </summary>
    public class SerialLineEnum
    {
    }

    public interface IPort
    {
        string PortName { get; }
        bool DtrEnable { get; set; }
        bool RtsEnable { get; set; }
    }

    /// <summary>
    /// Keys a transmitter by raising a control line of ComPort.
    /// </summary>
    public class keyHardwareIO
    {
        public IPort ComPort { get; set; }

        public void key_dtr(bool key)
        {
            ComPort.DtrEnable = key;
        }

        public void key_rts(bool key)
        {
            ComPort.RtsEnable = key;
        }
    }

    /// <summary>
    /// An open port and the number of pool entries that use it.
    /// </summary>
    public class PortLibrary
    {
        internal int Users;

        internal PortLibrary(string portName)
        {
            Port = new Port(portName);
        }

        public IPort Port { get; }
    }

    /// <summary>
    /// One user's hold on a port: Setup opens the port, or joins it when another user has it
    /// open; Dispose lets go of it, and the last user's Dispose closes it.
    /// </summary>
    public class Pool : IDisposable
    {
        static readonly Dictionary<string, PortLibrary> open = new Dictionary<string, PortLibrary>(StringComparer.OrdinalIgnoreCase);

        public PortLibrary Library { get; private set; }

        public string PortName => Library?.Port.PortName;

        public void Setup(string portName, int baudRate, int dataBits, string description, bool useDtr, bool useRts, bool useCts, bool useDsr)
        {
            Dispose();
            lock (open)
            {
                if (!open.TryGetValue(portName, out PortLibrary library))
                    open.Add(portName, library = new PortLibrary(portName));
                library.Users++;
                Library = library;
            }
        }

        public void Dispose()
        {
            lock (open)
            {
                if (Library != null && --Library.Users == 0)
                    open.Remove(Library.Port.PortName);
                Library = null;
            }
        }
    }

    class Port : IPort
    {
        public Port(string portName)
        {
            PortName = portName;
        }

        public string PortName { get; }
        public bool DtrEnable { get; set; }
        public bool RtsEnable { get; set; }
    }
}
