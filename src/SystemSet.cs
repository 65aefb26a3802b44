using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using ShineNET;

namespace InvSystemSet
{
    /// <summary>
    /// Communication settings form. Its statics keep the settings file ShineNETsys.ini and the
    /// network service (up to cNetNum client PCs) and client.
    /// </summary>
    public class SystemSet : Form
    {
        private const Int32 cNetNum = 6;

        // Every ShineNetform static kept in the ini, with the value it takes when the file lacks it.
        private static readonly String[,] SetKeys = {
            { "userName", "" }, { "userCode", "" }, { "userType", "" }, { "pDatapath", "" },
            { "SFLanguage", "0" }, { "PanelModel", "0" }, { "COMTimer", "2" }, { "COMChangeCount", "1" },
            { "GraphStartYer", "2010" }, { "COMEnable_232", "True" }, { "sCOMName", "COM1" },
            { "COMEnable_BT", "False" }, { "BTSerchFast", "True" }, { "LoacalBTAddr", "" },
            { "BTFiltName", "" }, { "BTFiltName2", "" }, { "BTPairCode", "0000" },
            { "COMEnable_NET", "False" }, { "LoacalNetPort", "6000" }, { "RemotNetIP", "127.0.0.1" },
            { "RemotNetPort", "6000" }, { "NetServiceEnable", "False" }, { "NetClientEnable", "False" } };

        private String[] FormTitle = { "Communication Set", "RS232", "Enable", "Port", "Bluetooth", "Enable",
             "Fast Search", "Name Filter 1", "Name Filter 2", "Pair Code", "Network", "Enable", "Service",
             "Local Port", "Client", "Remote IP", "Remote Port", "Polling / Graph", "Period (2-600 s)",
             "Reads Per Inverter", "Graph Start Year", "Data Folder", "OK", "Cancel" };

        private static TcpListener netListener;
        private static Thread netListenThread;
        private static TcpClient[] netServiceClient = new TcpClient[cNetNum];
        private static TcpClient netClient;
        private static Thread netClientThread;

        private CheckBox Enable232Box, EnableBTBox, BTFastBox, EnableNETBox, ServiceBox, ClientBox;
        private ComboBox COMNameBox;
        private TextBox BTFilt1Box, BTFilt2Box, BTPairBox, LocalPortBox, RemotIPBox, RemotPortBox;
        private TextBox TimerBox, ChangeBox, YearBox, DataPathBox;

        static SystemSet()
        {
            for (Int32 i = 0; i < cNetNum; i++) ShineNetform.netClientName[i] = "";
        }

        public SystemSet()
        {
            ShineNetform.LoadFormTitle("SystemSet", FormTitle.Length, ref FormTitle);
            InitializeComponent();

            COMNameBox.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            Enable232Box.Checked = ShineNetform.COMEnable_232;
            COMNameBox.Text = ShineNetform.sCOMName;
            EnableBTBox.Checked = ShineNetform.COMEnable_BT;
            BTFastBox.Checked = ShineNetform.BTSerchFast;
            BTFilt1Box.Text = ShineNetform.BTFiltName;
            BTFilt2Box.Text = ShineNetform.BTFiltName2;
            BTPairBox.Text = ShineNetform.BTPairCode;
            EnableNETBox.Checked = ShineNetform.COMEnable_NET;
            ServiceBox.Checked = ShineNetform.NetServiceEnable;
            LocalPortBox.Text = ShineNetform.LoacalNetPort;
            ClientBox.Checked = ShineNetform.NetClientEnable;
            RemotIPBox.Text = ShineNetform.RemotNetIP;
            RemotPortBox.Text = ShineNetform.RemotNetPort;
            TimerBox.Text = ShineNetform.COMTimer.ToString();
            ChangeBox.Text = ShineNetform.COMChangeCount.ToString();
            YearBox.Text = ShineNetform.GraphStartYer.ToString();
            DataPathBox.Text = ShineNetform.pDatapath;
        }

        /// <summary>
        /// Places a control in its parent. Width and height 0 size it to its text.
        /// </summary>
        private static T sAdd<T>(Control parent, T ctrl, Int32 x, Int32 y, Int32 w, Int32 h, String text) where T : Control
        {
            ctrl.Location = new System.Drawing.Point(x, y);
            if (w > 0) ctrl.Size = new System.Drawing.Size(w, h);
            else ctrl.AutoSize = true;
            ctrl.Text = text;
            parent.Controls.Add(ctrl);
            return ctrl;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Text = FormTitle[0];
            this.ClientSize = new System.Drawing.Size(460, 410);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;

            GroupBox group = sAdd(this, new GroupBox(), 10, 10, 215, 80, FormTitle[1]);
            Enable232Box = sAdd(group, new CheckBox(), 10, 20, 190, 22, FormTitle[2]);
            sAdd(group, new Label(), 10, 50, 0, 0, FormTitle[3]);
            COMNameBox = sAdd(group, new ComboBox(), 90, 47, 115, 21, "");

            group = sAdd(this, new GroupBox(), 10, 95, 215, 140, FormTitle[4]);
            EnableBTBox = sAdd(group, new CheckBox(), 10, 20, 90, 22, FormTitle[5]);
            BTFastBox = sAdd(group, new CheckBox(), 100, 20, 110, 22, FormTitle[6]);
            sAdd(group, new Label(), 10, 50, 0, 0, FormTitle[7]);
            BTFilt1Box = sAdd(group, new TextBox(), 110, 47, 95, 20, "");
            sAdd(group, new Label(), 10, 80, 0, 0, FormTitle[8]);
            BTFilt2Box = sAdd(group, new TextBox(), 110, 77, 95, 20, "");
            sAdd(group, new Label(), 10, 110, 0, 0, FormTitle[9]);
            BTPairBox = sAdd(group, new TextBox(), 110, 107, 95, 20, "");

            group = sAdd(this, new GroupBox(), 235, 10, 215, 190, FormTitle[10]);
            EnableNETBox = sAdd(group, new CheckBox(), 10, 20, 190, 22, FormTitle[11]);
            ServiceBox = sAdd(group, new CheckBox(), 10, 48, 190, 22, FormTitle[12]);
            sAdd(group, new Label(), 10, 76, 0, 0, FormTitle[13]);
            LocalPortBox = sAdd(group, new TextBox(), 110, 73, 95, 20, "");
            ClientBox = sAdd(group, new CheckBox(), 10, 104, 190, 22, FormTitle[14]);
            sAdd(group, new Label(), 10, 132, 0, 0, FormTitle[15]);
            RemotIPBox = sAdd(group, new TextBox(), 110, 129, 95, 20, "");
            sAdd(group, new Label(), 10, 160, 0, 0, FormTitle[16]);
            RemotPortBox = sAdd(group, new TextBox(), 110, 157, 95, 20, "");

            group = sAdd(this, new GroupBox(), 235, 205, 215, 110, FormTitle[17]);
            sAdd(group, new Label(), 10, 23, 0, 0, FormTitle[18]);
            TimerBox = sAdd(group, new TextBox(), 140, 20, 65, 20, "");
            sAdd(group, new Label(), 10, 53, 0, 0, FormTitle[19]);
            ChangeBox = sAdd(group, new TextBox(), 140, 50, 65, 20, "");
            sAdd(group, new Label(), 10, 83, 0, 0, FormTitle[20]);
            YearBox = sAdd(group, new TextBox(), 140, 80, 65, 20, "");

            sAdd(this, new Label(), 10, 333, 0, 0, FormTitle[21]);
            DataPathBox = sAdd(this, new TextBox(), 100, 330, 310, 20, "");
            sAdd(this, new Button(), 415, 328, 35, 24, "...").Click += new EventHandler(DataPathButton_Click);
            Button okButton = sAdd(this, new Button(), 250, 370, 95, 28, FormTitle[22]);
            okButton.Click += new EventHandler(OKButton_Click);
            this.AcceptButton = okButton;
            sAdd(this, new Button(), 355, 370, 95, 28, FormTitle[23]).Click += new EventHandler(CancelButton1_Click);
            this.ResumeLayout(false);
        }

        #region Settings File

        /// <summary>
        /// Sets every setting to its default, then reads the ini over it. A value that can't be
        /// read keeps the default. Returns false when the file is missing or has no user name.
        /// </summary>
        public static Boolean sLoadSetFile()
        {
            String path = Path.Combine(ShineNetform.pSetpath, "ShineNETsys.ini");
            for (Int32 i = 0; i < SetKeys.GetLength(0); i++)
            {
                sSetValue(SetKeys[i, 0], SetKeys[i, 1]);
            }
            if (File.Exists(path))
            {
                foreach (String line in File.ReadAllLines(path))
                {
                    Int32 eq = line.IndexOf('=');
                    if (eq > 0) sSetValue(line.Substring(0, eq), line.Substring(eq + 1));
                }
            }
            // The polling period must be one RS232Thread.ThreadTime accepts, and each inverter is
            // read at least once.
            if ((ShineNetform.COMTimer < 2) || (ShineNetform.COMTimer > 600)) ShineNetform.COMTimer = 2;
            if (ShineNetform.COMChangeCount < 1) ShineNetform.COMChangeCount = 1;
            if (ShineNetform.pDatapath == "") ShineNetform.pDatapath = ShineNetform.pSetpath;
            return File.Exists(path) && (ShineNetform.userName != "");
        }

        private static void sSetValue(String key, String value)
        {
            try
            {
                for (Int32 i = 0; i < SetKeys.GetLength(0); i++)
                {
                    if (SetKeys[i, 0] == key)
                    {
                        System.Reflection.FieldInfo field = typeof(ShineNetform).GetField(key);
                        field.SetValue(null, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                    }
                }
            }
            catch { }
        }

        public static void sWriteSetFile()
        {
            String[] lines = new String[SetKeys.GetLength(0)];
            for (Int32 i = 0; i < lines.Length; i++)
            {
                lines[i] = SetKeys[i, 0] + "=" + Convert.ToString(
                    typeof(ShineNetform).GetField(SetKeys[i, 0]).GetValue(null), CultureInfo.InvariantCulture);
            }
            File.WriteAllLines(Path.Combine(ShineNetform.pSetpath, "ShineNETsys.ini"), lines);
        }

        #endregion

        #region Form

        private static Boolean sGetNum(String text, Int32 min, Int32 max, out Int32 value)
        {
            return Int32.TryParse(text, out value) && (value >= min) && (value <= max);
        }

        /// <summary>
        /// Saves only when every number is in range and the data folder exists. Otherwise it shows
        /// "Value Outrang !" and keeps the form open.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            Int32 localPort, remotPort, timer, change, year;
            if (!(sGetNum(LocalPortBox.Text, 1, 65535, out localPort) &&
                sGetNum(RemotPortBox.Text, 1, 65535, out remotPort) &&
                sGetNum(TimerBox.Text, 2, 600, out timer) &&
                sGetNum(ChangeBox.Text, 1, 255, out change) &&
                sGetNum(YearBox.Text, 1990, DateTime.Now.Year, out year) &&
                Directory.Exists(DataPathBox.Text)))
            {
                MessageBox.Show(ShineNetform.MessageTitle[2], ShineNetform.MessageTitle[7]);
                return;
            }
            ShineNetform.COMEnable_232 = Enable232Box.Checked;
            ShineNetform.sCOMName = COMNameBox.Text;
            ShineNetform.COMEnable_BT = EnableBTBox.Checked;
            ShineNetform.BTSerchFast = BTFastBox.Checked;
            ShineNetform.BTFiltName = BTFilt1Box.Text;
            ShineNetform.BTFiltName2 = BTFilt2Box.Text;
            ShineNetform.BTPairCode = BTPairBox.Text;
            ShineNetform.COMEnable_NET = EnableNETBox.Checked;
            ShineNetform.NetServiceEnable = ServiceBox.Checked;
            ShineNetform.LoacalNetPort = localPort.ToString();
            ShineNetform.NetClientEnable = ClientBox.Checked;
            ShineNetform.RemotNetIP = RemotIPBox.Text;
            ShineNetform.RemotNetPort = remotPort.ToString();
            ShineNetform.COMTimer = timer;
            ShineNetform.COMChangeCount = change;
            ShineNetform.GraphStartYer = year;
            ShineNetform.pDatapath = DataPathBox.Text;
            sWriteSetFile();
            this.Close();
        }

        private void CancelButton1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void DataPathButton_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = DataPathBox.Text;
            if (dialog.ShowDialog(this) == DialogResult.OK) DataPathBox.Text = dialog.SelectedPath;
        }

        #endregion

        #region Network

        /// <summary>
        /// Line protocol: a client first sends its user name. The service then sends "?#NNN" and
        /// the client answers "count#serial#reading,reading,..." for its inverter NNN, or just
        /// "count##" when it has no inverter NNN.
        /// </summary>
        public static Boolean StartListen()
        {
            try
            {
                netListener = new TcpListener(IPAddress.Any, Int32.Parse(ShineNetform.LoacalNetPort));
                netListener.Start();
                netListenThread = new Thread(netListenFunc);
                netListenThread.IsBackground = true;
                netListenThread.Start(netListener);
                return true;
            }
            catch { return false; }
        }

        private static void netListenFunc(Object listener)
        {
            try
            {
                while (true)
                {
                    Thread serviceThread = new Thread(netServiceFunc);
                    serviceThread.IsBackground = true;
                    serviceThread.Start(((TcpListener)listener).AcceptTcpClient());
                }
            }
            catch { }
        }

        /// <summary>
        /// Serves one client PC. It takes the first free slot once the name has come; a client
        /// without a name or with all slots taken is closed. On leaving, the slot is freed.
        /// </summary>
        private static void netServiceFunc(Object obj)
        {
            TcpClient client = (TcpClient)obj;
            Int32 slot = -1;
            try
            {
                StreamReader reader = new StreamReader(client.GetStream());
                String name = reader.ReadLine();
                if (!String.IsNullOrEmpty(name))
                {
                    lock (netServiceClient)
                    {
                        slot = Array.IndexOf(netServiceClient, null);
                        if (slot >= 0) netServiceClient[slot] = client;
                    }
                }
                if (slot >= 0)
                {
                    // The name is set before the count grows, as netUpdateTree rebuilds on the count.
                    ShineNetform.netInvINVNUM[slot] = 0;
                    ShineNetform.netClientName[slot] = name;
                    Interlocked.Increment(ref ShineNetform.netClientNum);
                    String line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        ShineNetform.netInvINVNUM[slot] = Int32.Parse(line.Split('#')[0]);
                        ShineNetform.netStr = line;
                    }
                }
            }
            catch { }
            client.Close();
            if (slot >= 0)
            {
                ShineNetform.netClientName[slot] = "";
                Interlocked.Decrement(ref ShineNetform.netClientNum);
                lock (netServiceClient) netServiceClient[slot] = null;
            }
        }

        public static void SeviceSendFunc(Int32 client, String text)
        {
            try
            {
                Byte[] data = System.Text.Encoding.UTF8.GetBytes(text + "\n");
                netServiceClient[client].GetStream().Write(data, 0, data.Length);
            }
            catch { }
        }

        /// <summary>
        /// Connects to the service unless this PC is still connected, which also counts as success.
        /// </summary>
        public static Boolean ClientConnService()
        {
            if ((netClientThread != null) && netClientThread.IsAlive) return true;
            try
            {
                netClient = new TcpClient();
                netClient.Connect(ShineNetform.RemotNetIP, Int32.Parse(ShineNetform.RemotNetPort));
                netClientThread = new Thread(netClientFunc);
                netClientThread.IsBackground = true;
                netClientThread.Start(netClient);
                return true;
            }
            catch { return false; }
        }

        private static void netClientFunc(Object obj)
        {
            TcpClient client = (TcpClient)obj;
            try
            {
                StreamReader reader = new StreamReader(client.GetStream());
                StreamWriter writer = new StreamWriter(client.GetStream());
                writer.AutoFlush = true;
                writer.WriteLine(ShineNetform.userName);
                String line;
                while ((line = reader.ReadLine()) != null)
                {
                    Int32 n = Int32.Parse(line.Substring(2));
                    String answer = ShineNetform.INVNumAll.ToString() + "#";
                    if (n < ShineNetform.INVNumAll)
                    {
                        answer += ShineNetform.INVSerNO[n];
                        for (Int32 j = 0; j < ShineNetform.INVVAWattP.GetLength(1); j++)
                        {
                            answer += ((j == 0) ? "#" : ",") + ShineNetform.INVVAWattP[n, j].ToString(CultureInfo.InvariantCulture);
                        }
                    }
                    else answer += "#";
                    writer.WriteLine(answer);
                }
            }
            catch { }
            client.Close();
        }

        public static void netStopThred()
        {
            if (netListener != null) netListener.Stop();
            lock (netServiceClient)
            {
                for (Int32 i = 0; i < cNetNum; i++)
                {
                    if (netServiceClient[i] != null) netServiceClient[i].Close();
                }
            }
            if (netClient != null) netClient.Close();
            if (netListenThread != null) netListenThread.Join(1000);
            if (netClientThread != null) netClientThread.Join(1000);
        }

        #endregion
    }
}
