/*
 * Tests that starting communication with Bluetooth enabled connects only the devices matching the
 * two filter names, then polls their inverters into the tree and the live values, and that a wrong
 * pairing code connects none. The constructor starts one line per device and describes all three
 * in SHINENET_BT_DEVICES. Dispose stops the lines afterwards. Connect sets the static settings
 * after App.Start and before pressing the start button, and Disconnect presses it again.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace ShineNET.Tests
{
    /// <summary>
    /// Three Bluetooth devices in range, on lines bt0, bt1 and bt2, each with one inverter behind it;
    /// the settings name the first two.
    /// </summary>
    public class BluetoothTests : IDisposable
    {
        /// <summary>
        /// Holds one disposer per line so Dispose can stop every line and its inverter.
        /// </summary>
        private IDisposable[] devices = new IDisposable[3];

        public BluetoothTests()
        {
            for (int i = 0; i < 3; i++)
            {
                // Line btN carries serial BT0000000N; its 1500 matches the Pac the first test
                // waits for.
                devices[i] = App.Inverters("bt" + i, "BT0000000" + i + " 1500");
            }
            // OtherBT matches neither filter name, which is why only two devices are expected to
            // connect; each entry's last field equals the code the first test pairs with.
            Environment.SetEnvironmentVariable("SHINENET_BT_DEVICES", "ShineBT,00:0D:18:00:00:00,/tmp/shinenet/bt0,1234;" +
                "ShineBT2,00:0D:18:00:00:01,/tmp/shinenet/bt1,1234;OtherBT,00:0D:18:00:00:02,/tmp/shinenet/bt2,1234");
        }

        public void Dispose()
        {
            foreach (IDisposable d in devices) d.Dispose();
        }

        static ShineNetform Connect(string pairCode)
        {
            ShineNetform.pDatapath = App.NewWorkFolder();
            ShineNetform form = App.Start();
            // The enable flags are set after Start and before the click, so the click sees
            // Bluetooth alone.
            ShineNetform.COMEnable_232 = false;
            ShineNetform.COMEnable_BT = true;
            ShineNetform.COMEnable_NET = false;
            ShineNetform.BTFiltName = "ShineBT";
            ShineNetform.BTFiltName2 = "ShineBT2";
            ShineNetform.BTPairCode = pairCode;
            // Disconnect calls this same handler to stop.
            App.Call(form, "Mainbt1_Click", form, EventArgs.Empty);
            return form;
        }

        static void Disconnect(ShineNetform form)
        {
            App.Call(form, "Mainbt1_Click", form, EventArgs.Empty);
            // The polling thread may be in its last refresh (Invoke); closing the form waits for it.
            App.Pump(() => false, 3500);
            form.Close();
        }

        [Fact]
        public void ConnectPollsTheInvertersOfTheNamedDevices()
        {
            ShineNetform form = Connect("1234");
            TreeNode root = ((TreeView)App.Field(form, "InverterTree")).Nodes[0];
            // Waits up to two minutes for both named inverters in the tree and 1500 in inverter
            // 1's Pac column.
            Assert.True(App.Pump(() => (root.Nodes.Count == 2) && (ShineNetform.INVVAWattP[1, 7] == 1500), 120000));
            Assert.Equal(2, ShineNetform.btOKDeviceNum);
            Assert.Equal(new[] { "BT00000000", "BT00000001" }, new[] { root.Nodes[0].Text, root.Nodes[1].Text });
            Assert.Equal(2, root.Nodes[1].ImageIndex);
            Disconnect(form);
        }

        [Fact]
        public void WrongPairingCodeConnectsNoDevice()
        {
            ShineNetform form = Connect("4321");
            // The array fetched here is polled by the lambda below.
            byte[,] fail = (byte[,])App.Field(form, "btConnectFail");
            // Waits up to a minute until entries [0,1] and [1,1] both exceed 5.
            Assert.True(App.Pump(() => (fail[0, 1] > 5) && (fail[1, 1] > 5), 60000));
            Assert.Equal(0, ShineNetform.INVNumAll);
            Assert.Empty(((TreeView)App.Field(form, "InverterTree")).Nodes[0].Nodes);
            Disconnect(form);
        }
    }
}
