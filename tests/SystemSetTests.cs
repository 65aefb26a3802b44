using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using InvSystemSet;
using Xunit;

namespace ShineNET.Tests
{
    public class SystemSetTests
    {
        static Control Box(Form form, string name)
        {
            return (Control)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        static SystemSet OpenSettings(ShineNetform main)
        {
            App.Call(main, "Menu00_Click", null, EventArgs.Empty);
            return Application.OpenForms.OfType<SystemSet>().Last();
        }

        [Fact]
        public void SettingsSavedInFormSurviveRestart()
        {
            string dir = App.NewWorkFolder();
            ShineNetform main = App.Start();
            Assert.Equal(dir, ShineNetform.pDatapath);
            ShineNetform.userName = "Tester";
            SystemSet set = OpenSettings(main);
            Box(set, "LocalPortBox").Text = "47101";
            Box(set, "TimerBox").Text = "30";
            Box(set, "YearBox").Text = "2015";
            ((CheckBox)Box(set, "EnableNETBox")).Checked = true;
            App.Call(set, "OKButton_Click", null, EventArgs.Empty);
            main.Close();

            ShineNetform.LoacalNetPort = "";
            ShineNetform.COMEnable_NET = false;
            main = App.Start();
            Assert.Equal("ShineNet--Tester", main.Text);
            Assert.Equal("47101", ShineNetform.LoacalNetPort);
            Assert.Equal(30, ShineNetform.COMTimer);
            Assert.Equal(2015, ShineNetform.GraphStartYer);
            Assert.True(ShineNetform.COMEnable_NET);
            main.Close();
        }

        [Fact]
        public void BadPortShowsValueOutrangAndSavesNothing()
        {
            string dir = App.NewWorkFolder();
            ShineNetform main = App.Start();
            string ini = Path.Combine(dir, "ShineNETsys.ini");
            string before = File.ReadAllText(ini);
            SystemSet set = OpenSettings(main);
            Box(set, "TimerBox").Text = "30";
            Box(set, "RemotPortBox").Text = "port";
            string shown = null;
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                closer.Stop();
                box.Close();
            };
            closer.Start();
            App.Call(set, "OKButton_Click", null, EventArgs.Empty);
            Assert.Equal("Value Outrang !", shown);
            Assert.Equal(before, File.ReadAllText(ini));
            main.Close();
        }

        [Fact]
        public void ServiceListsClientAndReadsItsInverter()
        {
            App.NewWorkFolder();
            ShineNetform main = App.Start();
            ShineNetform.COMEnable_232 = false;
            ShineNetform.COMEnable_NET = true;
            ShineNetform.NetServiceEnable = true;
            ShineNetform.LoacalNetPort = ShineNetform.RemotNetPort = "47102";
            ShineNetform.RemotNetIP = "127.0.0.1";
            ShineNetform.userName = "PV-Client";
            App.Call(main, "Mainbt1_Click", null, EventArgs.Empty);
            Assert.True(ShineNetform.netServiceStarted);

            // This process is also the client PC, connecting as netTryStart does every 21 ticks.
            Assert.True(SystemSet.ClientConnService());
            TreeView tree = (TreeView)Box(main, "InverterTree");
            WaitFor(() => tree.Nodes[0].Nodes.Count == 1);
            Assert.Equal("PV-Client", tree.Nodes[0].Nodes[0].Text);
            Assert.Equal(3, tree.Nodes[0].Nodes[0].ImageIndex);

            App.Call(main, "Mainbt1_Click", null, EventArgs.Empty);
            Thread.Sleep(2500);
            ShineNetform.netStr = "";
            ShineNetform.INVNumAll = 1;
            ShineNetform.INVSerNO[0] = "SN00000001";
            ShineNetform.INVVAWattP[0, 6] = 1234.5;
            SystemSet.SeviceSendFunc(0, "?#000");
            WaitFor(() => ShineNetform.netStr != "");
            Assert.StartsWith("1#SN00000001#", ShineNetform.netStr);
            Assert.Contains(",1234.5,", ShineNetform.netStr);
            Assert.Equal(1, ShineNetform.netInvINVNUM[0]);

            main.Close();
            WaitFor(() => ShineNetform.netClientNum == 0);
            Assert.Equal("", ShineNetform.netClientName[0]);
        }
    }
}
