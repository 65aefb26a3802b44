// PLACEHOLDER (build skeleton): replaced by the Bluetooth helper.
using System;
using System.Windows.Forms;
namespace BluetoothFrameworkX
{
    public class BFBluetoothRadioX { public string Address; }
    public class BFBluetoothRadiosX { public int Count; public BFBluetoothRadioX get_Radio(int i) { return null; } }
    public class BFBluetoothDeviceX { public string Name; public string Address; public void Pair(string code) { } }
    public class BFBluetoothDevicesX { public int Count; public BFBluetoothDeviceX this[int i] { get { return null; } } }
    public enum BFAPITransportX { atBluetooth }
    public interface BFByteArrayX { void SetLength(int n); short this[int i] { get; set; } }
    public class BFByteArrayXClass : BFByteArrayX { public void SetLength(int n) { } public short this[int i] { get { return 0; } set { } } }
}
namespace AxBluetoothFrameworkX
{
    using BluetoothFrameworkX;
    public class AxBFBluetoothDiscoveryX : Control, System.ComponentModel.ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }
        public void BeginInit() { } public void EndInit() { }
        public BFBluetoothRadiosX EnumRadios() { return null; }
        public BFBluetoothDevicesX Discovery(BFBluetoothRadioX r, bool fast, bool a, bool b) { return null; }
    }
    public class BFBluetoothTransport { public BFBluetoothRadioX Radio; public BFBluetoothDeviceX Device; }
    public class AxBFSerialPortClientX : Control, System.ComponentModel.ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }
        public bool Active;
        public BFAPITransportX Transport;
        public BFBluetoothTransport BluetoothTransport = new BFBluetoothTransport();
        public event EventHandler OnData;
        public void BeginInit() { } public void EndInit() { }
        public void Open() { } public void Close() { }
        public void Read(BFByteArrayX a, ref int n, bool w) { n = 0; }
        public void Write(BFByteArrayX a) { }
    }
}
