using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ShineNET.Tests
{
    public class MainformTests
    {
        // Mainform for inverter 0 showing the simulator's settings, as after a settings read.
        static Mainform Open()
        {
            Double[] settings = { 0, 5, 150, 60, 180, 270, 47.5, 52 };
            for (Int32 i = 0; i < 8; i++) ShineNetform.INVSettP[0, i] = settings[i];
            ShineNetform.INVNumSel = 0;
            ShineNetform.SetType = 0;
            Mainform form = new Mainform();
            form.Show();
            return form;
        }

        // A text box of a group (LCD 0, start 1, grid 2) and the group's Set button, as the user sees them.
        static TextBox Box(Form form, Int32 group, Int32 row)
        {
            return form.Controls.OfType<GroupBox>().ElementAt(group).Controls.OfType<TextBox>().ElementAt(row);
        }

        static void ClickSet(Form form, Int32 group)
        {
            Button set = form.Controls.OfType<GroupBox>().ElementAt(group).Controls.OfType<Button>().First();
            App.Call(form, "SetButton_Click", set, EventArgs.Empty);
        }

        // The open message box: captioned "Alarm"; Mono's box form keeps its text in msgbox_text.
        static Form AlarmBox()
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == ShineNetform.MessageTitle[7]);
        }

        static String BoxText(Form box)
        {
            return (String)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        }

        // Keeps the UI thread pumping until done() or ms milliseconds have passed.
        static Boolean Pump(Func<Boolean> done, Int32 ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && (sw.ElapsedMilliseconds < ms))
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        // Clicks Set and gives the text of the message box it shows, closing the box.
        static String MessageOfSet(Form form, Int32 group)
        {
            String text = null;
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
            closer.Interval = 200;
            closer.Tick += delegate
            {
                Form box = AlarmBox();
                if (box == null) return;
                text = BoxText(box);
                box.Close();
            };
            closer.Start();
            ClickSet(form, group);
            closer.Dispose();
            return text;
        }

        [Fact]
        public void SetSendsTheGroupInTheSettingsLayout()
        {
            Mainform form = Open();
            Box(form, 2, 1).Text = "270.5";
            ClickSet(form, 2);
            Assert.Equal(67, ShineNetform.SetType);
            Assert.Equal(new Byte[] { 8, 0x07, 0x08, 0x0A, 0x91, 0x12, 0x8E, 0x14, 0x50 }, ShineNetform.SINVSettP.Take(9));
            Box(form, 0, 1).Text = "7";
            ClickSet(form, 0);
            Assert.Equal(65, ShineNetform.SetType);
            Assert.Equal(new Byte[] { 2, 0, 7 }, ShineNetform.SINVSettP.Take(3));
            form.Close();
        }

        [Fact]
        public void EntryOutOfRangeIsNotSent()
        {
            Mainform form = Open();
            Box(form, 0, 1).Text = "256";
            Assert.Equal("Value Outrang !", MessageOfSet(form, 0));
            Box(form, 2, 3).Text = "5x";
            Assert.Equal("Value Outrang !", MessageOfSet(form, 2));
            Assert.Equal(0, ShineNetform.SetType);
            form.Close();
        }

        [Fact]
        public void SetVacMaxThroughTheLineToTheInverter()
        {
            String bin = AppDomain.CurrentDomain.BaseDirectory;
            ProcessStartInfo psi = new ProcessStartInfo("bash", Path.Combine(bin, "../../../../stubs/serial/line.sh") + " mf8");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process line = Process.Start(psi);
            line.StandardOutput.ReadLine();
            Process socat = Process.GetProcessById(Int32.Parse(line.StandardOutput.ReadLine().Split(' ')[1]));
            Process sim = Process.Start("mono", Path.Combine(bin, "InverterSim.exe") + " /tmp/shinenet/mf8.dev MF12345678 1500");
            try
            {
                String dir = App.NewWorkFolder();
                ShineNetform form = App.Start();
                ShineNetform.COMEnable_232 = true;
                ShineNetform.COMEnable_BT = false;
                ShineNetform.COMEnable_NET = false;
                ShineNetform.sCOMName = "/tmp/shinenet/mf8";
                ShineNetform.pDatapath = dir;
                ShineNetform.COMTimer = 2;
                ShineNetform.COMChangeCount = 1;
                App.Call(form, "Mainbt1_Click", form, EventArgs.Empty);
                TreeView tree = (TreeView)form.GetType().GetField("InverterTree", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                String mdb = dir + "\\InverterData\\MF12345678\\MF12345678_" + DateTime.Now.Year + DateTime.Now.Month + ".MDB";
                // Rows of table "0", newest first.
                Func<DataRow[]> settingRows = () => Access_Inverter.MDB_ReadTableData(mdb, "0").Rows.Cast<DataRow>().ToArray();
                // The first live read logs the settings read at connect.
                Assert.True(Pump(() => settingRows().Length == 1, 60000));

                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                App.Call(form, "Mainbt2_Click", form, EventArgs.Empty);
                Mainform set = Application.OpenForms.OfType<Mainform>().Single();
                Assert.Equal("270", Box(set, 2, 1).Text);
                Box(set, 2, 1).Text = "265.5";
                ClickSet(set, 2);
                // RS232RecvFuc shows the answer on the polling thread, which waits until it is closed there.
                Assert.True(Pump(() => AlarmBox() != null, 30000));
                Form box = AlarmBox();
                Assert.Equal("Set OK !", BoxText(box));
                box.Invoke(new MethodInvoker(box.Close));

                // Set OK is followed by a settings read, and the next live read logs it.
                Assert.True(Pump(() => settingRows().Length == 2, 30000));
                Assert.Equal(0, ShineNetform.SetType);
                Assert.Equal(265.5, ShineNetform.INVSettP[0, 5]);
                Assert.Equal("265.5", settingRows()[0]["VacMax"]);
                Assert.Equal("270", settingRows()[1]["VacMax"]);
                Assert.Equal("265.5", Box(set, 2, 1).Text);
                App.Call(form, "Mainbt1_Click", form, EventArgs.Empty);
                set.Close();
                form.Close();
            }
            finally
            {
                sim.Kill();
                socat.Kill();
            }
        }
    }
}
