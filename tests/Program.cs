using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ShineNET;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShineNET.Tests
{
    /// <summary>
    /// Runs the program's form in a fresh working folder, as a user starting ShineNET.exe there.
    /// </summary>
    static class App
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static string NewWorkFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "shinenet-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string lang = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LanugageData.xml");
            if (File.Exists(lang)) File.Copy(lang, Path.Combine(dir, "LanugageData.xml"));
            Directory.SetCurrentDirectory(dir);
            return dir;
        }

        public static ShineNetform Start()
        {
            ShineNetform form = new ShineNetform();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, Members).Invoke(target, args);
        }

        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, Members).GetValue(target);
        }

        /// <summary>
        /// Keeps the UI thread pumping (the polling thread refreshes the form through Invoke) until
        /// done() or ms milliseconds have passed.
        /// </summary>
        public static bool Pump(Func<bool> done, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        /// <summary>
        /// The open message box, if any; Mono's box form keeps its text in msgbox_text.
        /// </summary>
        public static Form MessageBox()
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
        }

        public static string Text(Form box)
        {
            return (string)Field(box, "msgbox_text");
        }

        /// <summary>
        /// Runs act on the UI thread; a timer reads and closes each message box it shows.
        /// </summary>
        public static List<string> Answer(Action act)
        {
            List<string> shown = new List<string>();
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
            closer.Tick += delegate
            {
                Form box = MessageBox();
                if (box == null) return;
                shown.Add(Text(box));
                box.Close();
            };
            closer.Start();
            act();
            closer.Dispose();
            return shown;
        }

        /// <summary>
        /// Starts a stand-in serial line /tmp/shinenet/name and the stand-in inverters on its device
        /// end; disposing it stops both.
        /// </summary>
        public static IDisposable Inverters(string name, string inverters)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Assert.Contains("ptyserial", Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "");
            ProcessStartInfo psi = new ProcessStartInfo("bash", Path.Combine(bin, "../../../../stubs/serial/line.sh") + " " + name);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process line = Process.Start(psi);
            line.StandardOutput.ReadLine();
            Process socat = Process.GetProcessById(int.Parse(line.StandardOutput.ReadLine().Split(' ')[1]));
            Process sim = Process.Start("mono", Path.Combine(bin, "InverterSim.exe") + " /tmp/shinenet/" + name + ".dev " + inverters);
            return new Stopper(sim, socat);
        }

        class Stopper : IDisposable
        {
            Process[] running;
            public Stopper(params Process[] processes) { running = processes; }
            public void Dispose() { foreach (Process p in running) p.Kill(); }
        }

        /// <summary>
        /// Settings for RS232 alone on the given port, then the start button.
        /// </summary>
        public static void ConnectRS232(ShineNetform form, string dir, string port)
        {
            ShineNetform.COMEnable_232 = true;
            ShineNetform.COMEnable_BT = false;
            ShineNetform.COMEnable_NET = false;
            ShineNetform.sCOMName = port;
            ShineNetform.pDatapath = dir;
            ShineNetform.COMTimer = 2;
            ShineNetform.COMChangeCount = 1;
            Call(form, "Mainbt1_Click", form, EventArgs.Empty);
        }

        /// <summary>
        /// A table of the inverter's log for this month, at the path the program writes it.
        /// </summary>
        public static DataTable Table(string dir, string serial, string table)
        {
            return Access_Inverter.MDB_ReadTableData(dir + "\\InverterData\\" + serial + "\\" + serial + "_" +
                DateTime.Now.Year + DateTime.Now.Month + ".MDB", table);
        }
    }
}
