// Stand-in for the BluetoothFrameworkX ActiveX library (discovery and serial-port client controls).
// The PC has one radio. The devices in range are listed by the environment variable
// SHINENET_BT_DEVICES, read at each discovery: entries "Name,Address,LinePath,PairCode" separated by ';',
// e.g. SHINENET_BT_DEVICES="ShineBT,00:0D:18:00:00:01,/tmp/shinenet/bt0,1234;ShineBT2,00:0D:18:00:00:02,/tmp/shinenet/bt1,1234".
// LinePath is the program end of a serial line (stubs/serial/line.sh) with the device on its other end.
// Pair fails on a code other than PairCode; Open opens the line of the paired device, and OnData is
// raised on the control's reader thread whenever bytes arrive (Read then takes them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace BluetoothFrameworkX
{
    public class BFBluetoothRadioX
    {
        public string Address;
    }

    public class BFBluetoothRadiosX
    {
        private List<BFBluetoothRadioX> Radios = new List<BFBluetoothRadioX>();

        internal BFBluetoothRadiosX(BFBluetoothRadioX radio)
        {
            Radios.Add(radio);
        }

        public int Count
        {
            get { return Radios.Count; }
        }

        public BFBluetoothRadioX get_Radio(int i)
        {
            return Radios[i];
        }
    }

    public class BFBluetoothDeviceX
    {
        public string Name;
        public string Address;
        internal string LinePath;
        internal string PairCode;
        internal bool Paired;

        public void Pair(string code)
        {
            Paired = (code == PairCode);
            if (!Paired) throw new COMException("Pairing with " + Name + " failed");
        }
    }

    public class BFBluetoothDevicesX
    {
        private List<BFBluetoothDeviceX> Devices = new List<BFBluetoothDeviceX>();

        internal BFBluetoothDevicesX(string list)
        {
            foreach (string entry in (list ?? "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = entry.Split(',');
                BFBluetoothDeviceX device = new BFBluetoothDeviceX();
                device.Name = f[0];
                device.Address = f[1];
                device.LinePath = f[2];
                device.PairCode = f[3];
                Devices.Add(device);
            }
        }

        public int Count
        {
            get { return Devices.Count; }
        }

        public BFBluetoothDeviceX this[int i]
        {
            get { return Devices[i]; }
        }
    }

    public enum BFAPITransportX
    {
        atBluetooth
    }

    public interface BFByteArrayX
    {
        void SetLength(int n);
        short this[int i] { get; set; }
    }

    public class BFByteArrayXClass : BFByteArrayX
    {
        internal short[] Items = new short[0];

        public void SetLength(int n)
        {
            Array.Resize(ref Items, n);
        }

        public short this[int i]
        {
            get { return Items[i]; }
            set { Items[i] = value; }
        }
    }
}

namespace AxBluetoothFrameworkX
{
    using BluetoothFrameworkX;

    /// <summary>
    /// What both controls share: the Designer's OcxState and initialization. The ActiveX loads its
    /// persisted state there; the stand-in has none, so BeginInit and EndInit have nothing to do.
    /// </summary>
    public class AxBFControlX : Control, System.ComponentModel.ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class AxBFBluetoothDiscoveryX : AxBFControlX
    {
        private BFBluetoothRadioX Radio = new BFBluetoothRadioX();

        public AxBFBluetoothDiscoveryX()
        {
            Radio.Address = "00:0A:3A:5F:00:01";
        }

        public BFBluetoothRadiosX EnumRadios()
        {
            return new BFBluetoothRadiosX(Radio);
        }

        public BFBluetoothDevicesX Discovery(BFBluetoothRadioX radio, bool fast, bool a, bool b)
        {
            return new BFBluetoothDevicesX(Environment.GetEnvironmentVariable("SHINENET_BT_DEVICES"));
        }
    }

    public class BFBluetoothTransport
    {
        public BFBluetoothRadioX Radio;
        public BFBluetoothDeviceX Device;
    }

    public class AxBFSerialPortClientX : AxBFControlX
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int Fd;
            public short Events;
            public short REvents;
        }

        private const short POLLIN = 1;

        [DllImport("libc")]
        private static extern int poll(PollFd[] fds, uint count, int timeout);

        public BFAPITransportX Transport;
        public BFBluetoothTransport BluetoothTransport = new BFBluetoothTransport();
        public event EventHandler OnData;
        private volatile FileStream Line;
        private Thread Reader;
        private Queue<byte> Received = new Queue<byte>();

        public bool Active
        {
            get { return Line != null; }
        }

        public void Open()
        {
            BFBluetoothDeviceX device = BluetoothTransport.Device;
            if (!device.Paired) throw new COMException(device.Name + " is not paired");
            FileStream line = new FileStream(device.LinePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            lock (Received) Received.Clear();
            Line = line;
            Reader = new Thread(() => Receive(line));
            Reader.IsBackground = true;
            Reader.Start();
        }

        public void Close()
        {
            Line = null;
            Reader.Join();
        }

        /// <summary>
        /// Takes up to count received bytes into array; count comes back as the number taken.
        /// </summary>
        public void Read(BFByteArrayX array, ref int count, bool wait)
        {
            lock (Received)
            {
                count = Math.Min(count, Received.Count);
                array.SetLength(count);
                for (int i = 0; i < count; i++) array[i] = Received.Dequeue();
            }
        }

        public void Write(BFByteArrayX array)
        {
            short[] items = ((BFByteArrayXClass)array).Items;
            byte[] bytes = new byte[items.Length];
            for (int i = 0; i < items.Length; i++) bytes[i] = (byte)items[i];
            Line.Write(bytes, 0, bytes.Length);
            Line.Flush();
        }

        // Waits for bytes on the line (a tenth of a second at a time, to notice Close) until the link
        // is closed or lost (the line's other end went away); the line is closed here.
        private void Receive(FileStream line)
        {
            PollFd[] fds = { new PollFd { Fd = (int)line.SafeFileHandle.DangerousGetHandle(), Events = POLLIN } };
            byte[] buf = new byte[256];
            try
            {
                while (Line == line)
                {
                    if (poll(fds, 1, 100) <= 0) continue;
                    int n = line.Read(buf, 0, buf.Length);
                    if (n == 0) break;
                    lock (Received)
                    {
                        for (int i = 0; i < n; i++) Received.Enqueue(buf[i]);
                    }
                    if (OnData != null) OnData(this, EventArgs.Empty);
                }
            }
            catch (IOException) { }
            if (Line == line) Line = null;
            line.Close();
        }
    }
}
