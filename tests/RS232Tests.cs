using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ShineNET.Tests
{
    public class RS232Tests
    {
        static string Here(string path)
        {
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
        }

        static Process Run(string file, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, args);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            return Process.Start(psi);
        }

        // Keeps the UI thread pumping (the polling thread refreshes the form through Invoke).
        static bool Pump(Func<bool> done, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        // A table of the inverter's log for this month, at the path the program writes it.
        static DataTable Table(string dir, string serial, string table)
        {
            return Access_Inverter.MDB_ReadTableData(dir + "\\InverterData\\" + serial + "\\" + serial + "_" +
                DateTime.Now.Year + DateTime.Now.Month + ".MDB", table);
        }

        [Fact]
        public void ConnectFindsAndReadsInvertersOnTheLine()
        {
            Assert.Contains("ptyserial", Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "");
            Process line = Run("bash", Here("../../../../stubs/serial/line.sh") + " rs1");
            line.StandardOutput.ReadLine();
            int socat = int.Parse(line.StandardOutput.ReadLine().Split(' ')[1]);
            Process sim = Run("mono", Here("InverterSim.exe") + " /tmp/shinenet/rs1.dev AB12345678 1500 CD12345678 800:30:2650");
            string dir = App.NewWorkFolder();
            ShineNetform form = App.Start();
            try
            {
                ShineNetform.COMEnable_232 = true;
                ShineNetform.COMEnable_BT = false;
                ShineNetform.COMEnable_NET = false;
                ShineNetform.sCOMName = "/tmp/shinenet/rs1";
                ShineNetform.pDatapath = dir;
                ShineNetform.COMTimer = 2;
                ShineNetform.COMChangeCount = 1;
                App.Call(form, "Mainbt1_Click", form, EventArgs.Empty);

                TreeView tree = (TreeView)Field(form, "InverterTree");
                Assert.True(Pump(() => (tree.Nodes[0].Nodes.Count == 2) && (ShineNetform.INVVAWattP[1, 0] == 3) &&
                    (Table(dir, "CD12345678", "Error").Rows.Count > 0), 120000));
                Assert.Equal("AB12345678", tree.Nodes[0].Nodes[0].Text);
                Assert.Equal("CD12345678", tree.Nodes[0].Nodes[1].Text);
                Assert.Equal(1, tree.Nodes[0].Nodes[1].ImageIndex);
                Assert.Equal(150, ShineNetform.INVSettP[0, 2]);
                Assert.Equal("S1.07", ShineNetform.INVFwMf[1, 0]);
                Assert.Equal(1500, ShineNetform.INVVAWattP[0, 7]);
                Assert.True(Table(dir, "AB12345678", DateTime.Now.Day.ToString()).Rows.Count > 0);
                DataRow fault = Table(dir, "CD12345678", "Error").Rows[0];
                Assert.Equal("AC V Outrange", fault["FaultType"].ToString());
                Assert.Equal("2650", fault["FaultValue"].ToString());

                App.Call(form, "Mainbt1_Click", form, EventArgs.Empty);
                Assert.False(((SerialPort)Field(form, "RS232COM1")).IsOpen);
            }
            finally
            {
                if (ShineNetform.COMDeviceType != 0) App.Call(form, "Mainbt1_Click", form, EventArgs.Empty);
                // Lets a poll still under way finish its refresh before closing joins the thread.
                Pump(() => false, 3500);
                form.Close();
                sim.Kill();
                Process.GetProcessById(socat).Kill();
            }
        }

        [Theory]
        [InlineData(true, "COMM Port Open Failed !!")]
        [InlineData(false, "No Communicate Device !")]
        public void ConnectWithoutDeviceSaysSo(bool enable232, string message)
        {
            App.NewWorkFolder();
            ShineNetform form = App.Start();
            ShineNetform.COMEnable_232 = enable232;
            ShineNetform.COMEnable_BT = false;
            ShineNetform.COMEnable_NET = false;
            ShineNetform.sCOMName = "/tmp/shinenet/rs-none";
            List<string> shown = new List<string>();
            System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer();
            boxes.Interval = 200;
            boxes.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name != "MessageBoxForm") continue;
                    shown.Add((string)Field(f, "msgbox_text"));
                    f.Close();
                    break;
                }
            };
            boxes.Start();
            App.Call(form, "Mainbt1_Click", form, EventArgs.Empty);
            boxes.Stop();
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
            ShineNetform.ResetState();
            ShineNetform.CMDType = 0x32;
            ShineNetform.CMDStep = 65;
            ShineNetform.INVNumNow = 1;
            ShineNetform.INVNumAll = 1;
            ShineNetform.INVVAWattP[0, 7] = 0;
            byte[] f = new byte[41];
            f[0] = 0x3F;
            f[1] = 0x23;
            f[2] = 1;
            f[3] = 0x32;
            f[4] = 65;
            f[5] = 33;
            f[19] = 0x05;
            f[20] = 0xDC;
            Sum(f);
            if (at >= 0)
            {
                f[at] ^= 3;
                if (resum) Sum(f);
            }
            f.CopyTo((byte[])Field(form, "bRSRxBuff"), 0);
            App.Call(form, "RS232RecvFuc");
            Assert.Equal(at < 0 ? 0 : 1, ShineNetform.COMFaultCnt);
            Assert.Equal(at < 0 ? 150 : 0, ShineNetform.INVVAWattP[0, 7]);
            form.Close();
        }

        static void Sum(byte[] f)
        {
            int s = 0;
            for (int i = 0; i < f.Length - 2; i++) s += f[i] ^ i;
            f[f.Length - 2] = (byte)(s >> 8);
            f[f.Length - 1] = (byte)s;
        }
    }
}
