/*
 * Tests serial communication. The first test connects to two inverters on one line and checks the
 * tree, settings, firmware, live values and a logged fault. The second checks the message shown
 * when there is nothing to connect. The third checks which replies RS232RecvFuc accepts. Each test
 * starts the form in a new work folder, and the first one stops its line in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Windows.Forms;
using Xunit;

namespace ShineNET.Tests
{
    public class RS232Tests
    {
        [Fact]
        public void ConnectFindsAndReadsInvertersOnTheLine()
        {
            // The second inverter's colon fields end in 2650, which comes back as the logged
            // FaultValue.
            IDisposable inverters = App.Inverters("rs1", "AB12345678 1500 CD12345678 800:30:2650");
            string dir = App.NewWorkFolder();
            ShineNetform form = App.Start();
            try
            {
                App.ConnectRS232(form, dir, "/tmp/shinenet/rs1");

                TreeView tree = (TreeView)App.Field(form, "InverterTree");
                // Waits up to two minutes for both nodes, status 3 on inverter 1, and at least one
                // row in the Error table.
                Assert.True(App.Pump(() => (tree.Nodes[0].Nodes.Count == 2) && (ShineNetform.INVVAWattP[1, 0] == 3) &&
                    (App.Table(dir, "CD12345678", "Error").Rows.Count > 0), 120000));
                Assert.Equal("AB12345678", tree.Nodes[0].Nodes[0].Text);
                Assert.Equal("CD12345678", tree.Nodes[0].Nodes[1].Text);
                Assert.Equal(1, tree.Nodes[0].Nodes[1].ImageIndex);
                Assert.Equal(150, ShineNetform.INVSettP[0, 2]);
                Assert.Equal("S1.07", ShineNetform.INVFwMf[1, 0]);
                Assert.Equal(1500, ShineNetform.INVVAWattP[0, 7]);
                Assert.True(App.Table(dir, "AB12345678", DateTime.Now.Day.ToString()).Rows.Count > 0);
                DataRow fault = App.Table(dir, "CD12345678", "Error").Rows[0];
                Assert.Equal("AC V Outrange", fault["FaultType"].ToString());
                Assert.Equal("2650", fault["FaultValue"].ToString());

                // Pressing start again stops polling and closes the port.
                App.Call(form, "Mainbt1_Click", form, EventArgs.Empty);
                Assert.False(((SerialPort)App.Field(form, "RS232COM1")).IsOpen);
            }
            finally
            {
                // A nonzero COMDeviceType means polling still runs, as when an assertion failed
                // before the stop above.
                if (ShineNetform.COMDeviceType != 0) App.Call(form, "Mainbt1_Click", form, EventArgs.Empty);
                // Lets a poll still under way finish its refresh before closing joins the thread.
                App.Pump(() => false, 3500);
                form.Close();
                // The line is stopped only after the form has closed.
                inverters.Dispose();
            }
        }

        [Theory]
        [InlineData(true, "COMM Port Open Failed !!")]
        [InlineData(false, "No Communicate Device !")]
        public void ConnectWithoutDeviceSaysSo(bool enable232, string message)
        {
            App.NewWorkFolder();
            ShineNetform form = App.Start();
            // With RS232 enabled the missing port fails to open; with it disabled no device is
            // enabled at all.
            ShineNetform.COMEnable_232 = enable232;
            ShineNetform.COMEnable_BT = false;
            ShineNetform.COMEnable_NET = false;
            ShineNetform.sCOMName = "/tmp/shinenet/rs-none";
            List<string> shown = App.Answer(() => App.Call(form, "Mainbt1_Click", form, EventArgs.Empty));
            Assert.Equal(message, shown[0]);
            Assert.Equal(0, ShineNetform.COMDeviceType);
            form.Close();
        }

        // A live reply (0x32 step 65) from address 1 carrying Pac 150.0 W, as the polled inverter 1
        // would send it. at >= 0 spoils byte 'at' (xor 3): the checksum, the address (1 -> 2) or the
        // step (65 -> 66), with the checksum made to fit again when resum is set.
        [Theory]
        [InlineData(-1, false)]
        [InlineData(40, false)]
        [InlineData(2, true)]
        [InlineData(4, true)]
        public void RecvFucTakesOnlyTheAwaitedReply(int at, bool resum)
        {
            App.NewWorkFolder();
            ShineNetform form = App.Start();
            // Clears the state so that only the awaited command, step and inverter set below
            // apply.
            ShineNetform.ResetState();
            ShineNetform.CMDType = 0x32;
            ShineNetform.CMDStep = 65;
            ShineNetform.INVNumNow = 1;
            ShineNetform.INVNumAll = 1;
            ShineNetform.INVVAWattP[0, 7] = 0;
            // Byte 5 is 33: six head bytes, 33 bytes, then two checksum bytes give 41.
            byte[] f = new byte[41];
            f[0] = 0x3F;
            f[1] = 0x23;
            f[2] = 1;
            f[3] = 0x32;
            f[4] = 65;
            f[5] = 33;
            // 0x05DC is 1500, which is expected as 150 below, so Pac is carried in tenths of a
            // watt.
            f[19] = 0x05;
            f[20] = 0xDC;
            Sum(f);
            if (at >= 0)
            {
                f[at] ^= 3;
                if (resum) Sum(f);
            }
            f.CopyTo((byte[])App.Field(form, "bRSRxBuff"), 0);
            App.Call(form, "RS232RecvFuc");
            // An untouched frame leaves the fault count at 0 and sets Pac; any spoiled byte counts
            // one fault and leaves Pac at 0.
            Assert.Equal(at < 0 ? 0 : 1, ShineNetform.COMFaultCnt);
            Assert.Equal(at < 0 ? 150 : 0, ShineNetform.INVVAWattP[0, 7]);
            form.Close();
        }

        static void Sum(byte[] f)
        {
            int s = 0;
            // Each byte except the last two is xored with its index and summed, e.g. 0x23 at index
            // 1 adds 0x22; the sum is stored high byte first in the last two bytes.
            for (int i = 0; i < f.Length - 2; i++) s += f[i] ^ i;
            f[f.Length - 2] = (byte)(s >> 8);
            f[f.Length - 1] = (byte)s;
        }
    }
}
