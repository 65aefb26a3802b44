/*
 * Polls solar inverters over RS-232, Bluetooth serial-port clients or a network service, and shows
 * their readings in one of four panel views. RS232Thread calls RS232RecvFuc on each tick. That
 * method checks the reply left in bRSRxBuff against a checksum, decodes it with the UpRx methods,
 * and picks the next command through UpInvNONow. It then builds and sends the next frame with the
 * UpTx methods and marshals RefreshInterFace onto the UI thread. Most protocol and per-inverter
 * state is public static, so other forms read and change it, and ResetState with the other Reset
 * methods must run before each new connection. PanelModel cycles 3→0→1→2→3 in WaveButton_Click and
 * selects what RefreshInterFace redraws; texts come from LanugageData.xml under the node picked by
 * SFLanguage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using InverterView;
using InvSystemSet;
using System.IO;
using System.Xml;
using System.Net; //for internet
using System.Net.Sockets;//for internet

namespace ShineNET
{
    public partial class ShineNetform : System.Windows.Forms.Form
    {
        /// <summary>
        /// Number of inverter boxes shown at once; InitialPanel lays them out three per row, so
        /// nine boxes fill a 3×3 grid.
        /// </summary>
        private const Int32 cInvBoxViewMax = 9;
        /// <summary>
        /// Number of inverters the per-inverter arrays can hold; it also sizes BoxIndexOfInv,
        /// DataDayLast, ErrorValue, InvLossCnt, btnetInitial and btConnectFail.
        /// </summary>
        private const Int32 cControlInvN = 64;
        /// <summary>
        /// Only handed out through GetInvPermentNum; nothing here uses it directly.
        /// </summary>
        private const Int32 cInvPermentNum = 16;
        private const Int32 cPLableNum = 8;
        /// <summary>
        /// Number of network client slots; together with cControlInvN it sizes COMParment and
        /// INVSerNO, and netReadData wraps its client counter at this value.
        /// </summary>
        private const Int32 cNetNum = 6;
        /// <summary>
        /// Number of Bluetooth serial-port client controls. A Bluetooth device index is mapped to a
        /// client by taking it modulo this value, so devices 0 and 7 share client 0.
        /// </summary>
        private const Int32 cbtSPNum = 7;

        /// <summary>
        /// Timer thread that raises RsThreadArrived. ThreadTime is rewritten on every poll to pace
        /// the link, and StartStop switches polling on and off.
        /// </summary>
        private RS232Thread COMThredObj;
        /// <summary>
        /// The nine inverter view controls, created once in InitialPanel and then added to or
        /// removed from the form as the panel mode and the inverter list change.
        /// </summary>
        private InverterCtr[] InvBox = new InverterCtr[cInvBoxViewMax];

        /// <summary>
        /// False until the first Resize event, so the resize raised while the form is still being
        /// built does not run ResetToolPosition before InitialPanel has created the labels it
        /// moves.
        /// </summary>
        private Boolean FormLoaded;

        private EventArgs sysEvent = new EventArgs();

        /// <summary>
        /// Signature used with Invoke to run RefreshInterFace on the UI thread from the polling
        /// thread or from a tree click.
        /// </summary>
        private delegate void RefreshForm();

        /// <summary>
        /// Top-left corner of the area that holds the inverter boxes and summary labels. X is
        /// computed in InitialPanel and Y in ResetToolPosition.
        /// </summary>
        public static Point ViewAear;
        private Size InvBoxSize;

        /// <summary>
        /// Default English captions, overwritten by sLoadLangData. Index 8 is the tree root text
        /// and doubles as the test for "root node selected". Index 7 is never placed on a control.
        /// </summary>
        private String[] MainMenuTitle = { "SoftSystem", "System Set", "Soft Language", "Exit", "Inverter",
                "Connect/Disconnect", "Setting", "","Inverter List","Interface","Change Interface","Interface Set","Help","Regist Software","About Software" };
        /// <summary>
        /// Captions for the data panel: 0–4 are the five view modes in WaveModelBox, 5 is the
        /// search button, 6 is the placeholder of WaveInverterBox, 7–10 are the history ranges in
        /// WaveTypeBox, and 11–18 caption the eight PLabel pairs.
        /// </summary>
        private String[] Panel2Tile = { "RealTimeWave", "RealTimeData", "HistoryWave", "HistoryData", "ErrorData", "Serch", "Select Inverter",
             "Timely In Day", "Dayly In Month", "Monthly In Year", "Yearly In Lifetime",  "Status",  "Status Information", 
             "Today's Energe(kWh)", "Lifetime Energe(kWh)", "All CO2 Reductions(kg)", "Temperature(℃)","FW Version","Module Type" };

        /// <summary>
        /// Indexed directly by the inverter state byte (0, 1, 3) and by 2, which RefreshInterFace
        /// also assigns when an inverter stops answering. Index 4 is the prefix put in front of a
        /// power value.
        /// </summary>
        private String[] StateTitle = { "Waiting", "Normal", "Alarm", "Fault", "Power:" };
        /// <summary>
        /// Name and unit for each value the boxes can show. Row r describes column r+1 of
        /// INVVAWattP, so row 6 ("Pac") is shown from column 7, the power column.
        /// </summary>
        public static String[,] InverterTitle = new String[14, 2] 
            {{"Vpv1",  "V" }, 
             {"Vpv2",  "V" },  
             {"Ppv",   "W" }, 
             {"Vac",   "V" },
             {"Iac",   "A" },
             {"Fac",   "HZ"},
             {"Pac",   "W" },
             {"FaultType",""}, 
             {"Temperature","℃"}, 
             {"Epv_today", "KWh"},
             {"Epv_total", "KWh"},
             {"Eac_today", "KWh"},
             {"Eac_total", "KWh"},
             {"T_total",   "h"}}; 

        /// <summary>
        /// Index 0 is a prefix used with numeric codes below 24; codes from 24 up select entry
        /// code-23, so code 24 gives index 1 and code 32 the last entry.
        /// </summary>
        private String[] ErrorTitle = { "Error:", "Auto Test Failed", "No AC Connection", "PV Isolation Low", 
             "Residual I High", "Output High DCI", "PV Voltage High","AC V Outrange","AC F Outrange", "Module Hot" };

        /// <summary>
        /// Message box texts, always shown with index 7 as the caption.
        /// </summary>
        public static String[] MessageTitle = { "Set OK !", "Set Failed !", "Value Outrang !", "Regist Successful !", 
             "COMM Port Open Failed !!","No Communicate Device !","Initial Communication Device Failed !!", "Alarm" }; 
        public static String pSetpath;

        /// <summary>
        /// Day of month of the last saved live sample per inverter; 0 means nothing has been saved
        /// since the connect, which SaveAllData treats as a first day rather than a day change.
        /// </summary>
        private Byte[] DataDayLast = new Byte[cControlInvN];
        /// <summary>
        /// Receive frame: byte 2 is the replying address, 4 the step echo, 5 the payload length,
        /// the payload starts at 6, and two checksum bytes follow it. Serial reads fill it
        /// directly, and Bluetooth fills it in the OnData handler.
        /// </summary>
        private Byte[] bRSRxBuff = new Byte[70];
        /// <summary>
        /// Transmit frame with the same layout, limited to 20 payload bytes so that header, payload
        /// and checksum fit in 30 bytes.
        /// </summary>
        private Byte[] bRSTxBuff = new Byte[30];
        /// <summary>
        /// Serial number taken from a search reply at step 65 and sent back in the registration
        /// frame at step 66.
        /// </summary>
        private Char[] charInvSerNO = new Char[10];
        /// <summary>
        /// Last fault code logged per inverter, so SaveAllData writes an error row only when the
        /// code changes.
        /// </summary>
        private Byte[] ErrorValue = new Byte[cControlInvN];
        /// <summary>
        /// Consecutive live-data polls without an answer, capped at 200. Above 8 the inverter is
        /// drawn as lost and its power as 0.
        /// </summary>
        private Byte[] InvLossCnt = new Byte[cControlInvN];

        /// <summary>
        /// Per inverter, four InverterTitle rows that its box displays. ResetInvShowParIndex sets
        /// the defaults, and other forms can change them.
        /// </summary>
        public static Byte[,] InvShowParIndex = new Byte[cControlInvN, 4];
        public static Byte InvctrolClickI;
        /// <summary>
        /// One-based inverter index whose box captions must be rewritten on the next refresh; 0
        /// means none.
        /// </summary>
        public static Byte NeedUpInvBoxTex;
        /// <summary>
        /// Box number to inverter index; 0xff marks an unused box.
        /// </summary>
        public static Byte[] InvIndexOfBox = new Byte[cInvBoxViewMax];
        /// <summary>
        /// Inverter index to box number; 0xff, or any value of nine or more, means the inverter has
        /// no box.
        /// </summary>
        public static Byte[] BoxIndexOfInv = new Byte[cControlInvN];
        /// <summary>
        /// 1 asks RefreshInterFace to rebuild every box. 2 also clears the inverter list in the
        /// tree and sets the poll interval back to 2.
        /// </summary>
        public static Byte NeedUpInvBoxVie;

        public static String userName;
        public static String userCode;
        public static String userType;

        public static String pDatapath;
        /// <summary>
        /// Language number 0–5. It selects one of the six language menu items and the XML node "L"
        /// followed by this number.
        /// </summary>
        public static Byte SFLanguage;
        /// <summary>
        /// 0 shows inverter boxes, 1 the graph and data panel, 2 a drawn overview of the whole
        /// system, and 3 the large summary labels.
        /// </summary>
        public static Byte PanelModel;

        /// <summary>
        /// Poll interval used once at least one inverter is known; its unit is whatever
        /// RS232Thread.ThreadTime uses.
        /// </summary>
        public static Int32  COMTimer;
        /// <summary>
        /// Number of live reads of the same inverter in a row once SerchAll has reached 0.
        /// </summary>
        public static Int32 COMChangeCount;
        public static Int32  GraphStartYer;

        /// <summary>
        /// The Enable flags come from the settings; the matching Active flags further down become
        /// true only after that link has been opened in Mainbt1_Click.
        /// </summary>
        public static Boolean COMEnable_232;
        public static Boolean COMEnable_BT;
        public static Boolean COMEnable_NET;
        public static Boolean BTSerchFast;
        public static String sCOMName;
        public static String LoacalBTAddr;
        public static String BTFiltName;
        public static String BTFiltName2;
        public static String BTPairCode;
        public static String LoacalNetPort;
        public static String RemotNetIP;
        public static String RemotNetPort;
        public static Boolean NetServiceEnable;
        public static Boolean NetClientEnable;
        public static Boolean COMActive_232;
        public static Boolean COMActive_BT;
        public static Boolean COMActive_NET;

        /// <summary>
        /// Command of the frame about to be sent: 0x31 searches and registers, 0x32 reads, 0x33
        /// writes settings, and anything else goes through the 0x34 handlers. CMDStep selects the
        /// sub-command, 65–71.
        /// </summary>
        public static Byte CMDType;
        public static Byte CMDStep;
        /// <summary>
        /// The command and step of the frame just answered, copied before the next ones are chosen,
        /// so a reply is always decoded against what was sent.
        /// </summary>
        public static Byte CMDTypeLast;
        public static Byte CMDStepLast;
        /// <summary>
        /// Set to the inverter count plus 128 when a new inverter registers; RefreshInterFace sees
        /// a value above 0x80, adds the tree node and clears it.
        /// </summary>
        public static Byte CONectStep;
        /// <summary>
        /// Retry counter for the current command; its meaning depends on the command: a duplicate
        /// serial flag in 0x31 step 65, a count of refused acknowledgements in 0x33, and otherwise
        /// a count of unanswered frames.
        /// </summary>
        public static Byte CONstepCnt;
        /// <summary>
        /// Unanswered or broken frames in a row. 0 lets a reading be saved, and above 50
        /// RefreshInterFace reconnects everything.
        /// </summary>
        public static Byte COMFaultCnt;
        /// <summary>
        /// How many search broadcasts are sent in a row, plus one, before polling starts again from
        /// the first inverter. It drops by one after each such run, from 6 down to 0.
        /// </summary>
        public static Byte SerchAll = 6;
        public static Byte SerchCnt;
        /// <summary>
        /// The inverter, counted from 1, that gets a full read starting at step 68 on the current
        /// pass; it advances by one each time polling reaches the last inverter.
        /// </summary>
        public static Byte SerchFast;
        /// <summary>
        /// Bluetooth device index that the round-robin in UpInvNONow last chose to connect to.
        /// </summary>
        public static Byte btSerchCnt;
        /// <summary>
        /// Number of boxes in use, which is also the next free box number.
        /// </summary>
        public static Byte bInvBoxNow;
        /// <summary>
        /// Count of registered inverters. INVNumNow is the one-based address being polled (0 before
        /// the first inverter), and INVNumLast is the zero-based array index of the inverter whose
        /// reply is being decoded.
        /// </summary>
        public static Int32 INVNumAll;
        public static Int32 INVNumSel;
        public static Int32 INVNumNow;
        public static Int32 INVNumLast;
        /// <summary>
        /// Per inverter: [0] the link it was found on (1 serial, 2 Bluetooth) and [1] the Bluetooth
        /// device index, used to route frames back to it.
        /// </summary>
        public static Byte[,] COMParment = new Byte[cControlInvN * cNetNum, 2];
        public static Byte COMDeviceAdd;
        public static Byte COMDeviceType;
        public static Byte COMSerchType;
        /// <summary>
        /// Bluetooth device the next frame goes to. 253, 254 and 255 are set after a failed or
        /// skipped connect, and all three are at least 64, the length of btnetInitial, so those
        /// checks treat them as no device.
        /// </summary>
        public static Byte btCOMDevice;
        /// <summary>
        /// Live reads of the current inverter so far, compared with COMChangeCount.
        /// </summary>
        public static Byte btReadCnt;

        /// <summary>
        /// Ten-character serial number per registered inverter; an empty string marks a free slot
        /// after ResetBoxIndexOfInv.
        /// </summary>
        public static String[] INVSerNO = new String[cControlInvN * cNetNum];
        /// <summary>
        /// Per inverter, ten setting values decoded from step 68 replies.
        /// </summary>
        public static Double[,] INVSettP = new Double[cControlInvN, 10];
        /// <summary>
        /// Per inverter live values: column 0 state, 1–7 the readings named by InverterTitle rows
        /// 0–6, 8 the fault code, then further readings and energy totals from step 66.
        /// </summary>
        public static Double[,] INVVAWattP = new Double[cControlInvN, 20];
        /// <summary>
        /// Per inverter: [0] a rating used as the 100 % mark of the load bar, [1] a further word
        /// from step 67, and [2] the model code decoded by GetModel.
        /// </summary>
        public static UInt32[,] INVVaNvKm = new UInt32[cControlInvN, 3];
        /// <summary>
        /// Per inverter firmware text [0] and a 16-character text [1] from step 67.
        /// </summary>
        public static String[,] INVFwMf = new String[cControlInvN, 2];
        /// <summary>
        /// Filled just before Data_SaveError: [0] time, [1] serial, [2] error text, [3] FaultValue.
        /// </summary>
        public static String[] ErrorString = new String[4];
        public static Int32 FaultValue;
        
        /// <summary>
        /// Per box, whether today's stored graph has already been drawn into it.
        /// </summary>
        public static Boolean[] Panel0Ini = new Boolean[cInvBoxViewMax];

        private UInt16 rxTemp;
        
        /// <summary>
        /// Nonzero asks RS232RecvFuc to send a 0x33 write with this value as the step to inverter
        /// INVNumSel. SINVSettP[0] is the count of value bytes that follow it.
        /// </summary>
        public static Byte SetType;
        public static Byte[] SINVSettP = new Byte[30];
        /// <summary>
        /// Index chosen in WaveModelBox, 0–4; 0 and 1 follow live data, 2–4 read stored history.
        /// </summary>
        private Byte bWaveModel;
        private Byte bWaveInverter;
        private Byte bWaveType;
        public static Int32 WaveNum;
        public static Boolean LineType = true;
        private Char[] INVManifactur = new Char[16];
        private Char[] INVFware = new Char[5];
        /// <summary>
        /// Shared bitmap. pictureBox2 is given it after the Wave_Class graph calls and after
        /// PainTotalPower draws into it.
        /// </summary>
        public static Bitmap gBMP = Properties.Resources.h2;
        private DateTime WaveDateTime;
        private DateTime mySystemTime;
        /// <summary>
        /// Totals from GetSystemPower: [0] waiting, [1] normal and [2] faulted inverter counts, [3]
        /// AC power and [6] PV power in tens of watts, [4] today's and [5] lifetime energy in
        /// tenths of kWh.
        /// </summary>
        private UInt32[] TotleInfo = new UInt32[7];
        /// <summary>
        /// Day graph samples. UpInvBoxValu writes slot (hour×60+minute)/8, which runs from 0 to
        /// 179, so 182 slots cover one day.
        /// </summary>
        private Int32[] GraphData = new Int32[182];
        /// <summary>
        /// Eight caption/value pairs on pictureBox1: [i,0] caption and [i,1] value.
        /// </summary>
        private Label[,] PLabel = new Label[cPLableNum, 2];
        /// <summary>
        /// Summary labels for panel 3: 0 is the title, odd numbers are captions, and each even
        /// number holds the value for the caption before it.
        /// </summary>
        private Label[] eachLabel = new Label[21];

        //For Bluethood
        public static BluetoothFrameworkX.BFBluetoothRadioX btRadio = null;
        public static BluetoothFrameworkX.BFBluetoothRadiosX btRadios = null;
        public static BluetoothFrameworkX.BFBluetoothDeviceX btDevice = null;
        public static BluetoothFrameworkX.BFBluetoothDeviceX[] btDeviceBuf = new BluetoothFrameworkX.BFBluetoothDeviceX[cControlInvN];
        /// <summary>
        /// Number of devices found by the last Bluetooth discovery; device indices below it are
        /// valid.
        /// </summary>
        public static Int32 btOKDeviceNum;

        /// <summary>
        /// Bytes received over Bluetooth for the current frame, cleared before every send.
        /// </summary>
        public static Int32 wbtRxCnt;
        /// <summary>
        /// Per Bluetooth device, whether the 0x31 step 68 frame has been sent on it since the
        /// connect.
        /// </summary>
        public static Boolean[] btnetInitial = new Boolean[cControlInvN];
        /// <summary>
        /// The seven designer Bluetooth clients, collected in ShineNetform_Load so they can be
        /// indexed.
        /// </summary>
        private AxBluetoothFrameworkX.AxBFSerialPortClientX[] btSPClienX = new AxBluetoothFrameworkX.AxBFSerialPortClientX[cbtSPNum];
        /// <summary>
        /// Bluetooth device each client is connected to; 255 means none.
        /// </summary>
        private Byte[] btBTIndexOfSP = new Byte[cbtSPNum];
        /// <summary>
        /// Per Bluetooth device: [0] calls since it was last chosen and [1] the count it must pass
        /// before it is chosen again. Failed connects raise [1], so a failing device is tried less
        /// often.
        /// </summary>
        private Byte[,] btConnectFail = new Byte[cControlInvN, 2];
        //For Internet
        public static Int32 netClientNum;
        public static Int32 netClientUpCnt;
        public static Int32 netClientCnt;
        public static Int32 netInvCnt;
        public static Int32 netClientTryCnt;
        /// <summary>
        /// Names of the connected network clients; an empty string marks a free slot.
        /// </summary>
        public static String[] netClientName = new String[cNetNum];
        public static Boolean netServiceStarted;
        public static Boolean netClientConned;
        /// <summary>
        /// Number of inverters each network client reports, used by netReadData to know when to
        /// move to the next client.
        /// </summary>
        public static Int32[] netInvINVNUM = new Int32[cNetNum];
        public static Int32[,] netInvINVIndex = new Int32[cNetNum,cControlInvN];
        /// <summary>
        /// Cleared at the end of every refresh.
        /// </summary>
        public static String netStr;
        //---------------------------------------------------------------------------------    

        public ShineNetform()
        {
            // Builds the designer controls and wires the designer event handlers.
            InitializeComponent();
            // Keeps the first Resize event from laying out controls that do not exist yet.
            FormLoaded = false;
        }

        /// <summary>
        /// Settings load first because InitialPanel reads SFLanguage and PanelModel from them. The
        /// Bluetooth client array is filled next, and only then is the polling thread created, so
        /// its first tick finds every control in place.
        /// </summary>
        private void ShineNetform_Load(object sender, EventArgs e)
        {
            pSetpath = Directory.GetCurrentDirectory();
            // False is handled below as unregistered or missing settings.
            Boolean SetFile = SystemSet.sLoadSetFile();
            LoadLnugList();
            InitialPanel();

            netServiceStarted = false;
            netClientConned = false;
            btSPClienX[0] = axBFSerialPortClientX1;
            btSPClienX[1] = axBFSerialPortClientX2;
            btSPClienX[2] = axBFSerialPortClientX3;
            btSPClienX[3] = axBFSerialPortClientX4;
            btSPClienX[4] = axBFSerialPortClientX5;
            btSPClienX[5] = axBFSerialPortClientX6;
            btSPClienX[6] = axBFSerialPortClientX7;

            COMThredObj = new RS232Thread();
            COMThredObj.RsThreadArrived += new RSThreadHandler(this.RS232RecvFuc);
            // The thread is created and connected here, but it does not poll until Mainbt1_Click
            // sets StartStop.
            COMThredObj.Connect();
            COMThredObj.ThreadTime = 2;

            // Without usable settings, the settings file is deleted and the registration form is
            // shown inside this form.
            if (!SetFile)
            {
                if (File.Exists(pSetpath + "\\ShineNETsys.ini"))
                {
                    File.Delete(pSetpath + "\\ShineNETsys.ini");
                }
                // Set to 3 so WaveButton_Click moves to panel 0.
                PanelModel = 3;
                WaveButton_Click(this, sysEvent);

                IsMdiContainer = true;
                RigistForm RigFm = new RigistForm(this);
                RigFm.Show();
            }
            else
            {
                // Registered start: the user name goes into the title, and the form background
                // becomes transparent.
                IsMdiContainer = false;
                this.Text = "ShineNet--" + userName;
                this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                this.BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Picks the Bluetooth radio whose address matches LoacalBTAddr, falls back to the first
        /// radio and stores its address, so the choice sticks on later connects. Any exception
        /// leaves btRadio null, which Mainbt1_Click treats as no Bluetooth.
        /// </summary>
        private void sGetPCbtRadio()
        {
            try
            {
                btRadio = null;
                btRadios = CBluetooth.sBTenumRadios(axBFBluetoothDiscoveryX1);
                if (btRadios != null)
                {
                    for (Int32 i = 0; i < btRadios.Count; i++)
                    {
                        if (btRadios.get_Radio(i).Address == LoacalBTAddr)
                        {
                            btRadio = btRadios.get_Radio(i);
                            break;
                        }
                    }
                    if (btRadio == null)
                    {
                        btRadio = btRadios.get_Radio(0);
                        LoacalBTAddr = btRadio.Address;
                    }
                }
            }
            catch { }
        }

        #region Initial Interface

        /// <summary>
        /// Copies up to six language names from the children of LanguageList into the six language
        /// menu items in order. A shorter list leaves the remaining items with their designer text,
        /// and any read error leaves all of them as they are.
        /// </summary>
        private void LoadLnugList()
        {
            try
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.Load(pSetpath + "\\LanugageData.xml");
                XmlNode RootNode = xmlDoc.DocumentElement;
                RootNode = RootNode.SelectSingleNode("LanguageList");
                // Without child nodes, the text of LanguageList itself becomes the first name.
                if (RootNode.HasChildNodes) RootNode = RootNode.FirstChild;
                Menu010.Text = RootNode.InnerText;
                if (RootNode.NextSibling != null)
                {
                    RootNode = RootNode.NextSibling;
                    Menu011.Text = RootNode.InnerText;
                }
                if (RootNode.NextSibling != null)
                {
                    RootNode = RootNode.NextSibling;
                    Menu012.Text = RootNode.InnerText;
                }
                if (RootNode.NextSibling != null)
                {
                    RootNode = RootNode.NextSibling;
                    Menu013.Text = RootNode.InnerText;
                }
                if (RootNode.NextSibling != null)
                {
                    RootNode = RootNode.NextSibling;
                    Menu014.Text = RootNode.InnerText;
                }
                 if (RootNode.NextSibling != null)
                 {
                     RootNode = RootNode.NextSibling;
                     Menu015.Text = RootNode.InnerText;
                 }
            }
            catch { }
        }

        /// <summary>
        /// Builds the runtime labels, the tree root and the nine inverter boxes. It sizes the boxes
        /// from the form width, loads the language, and finally shows the saved panel mode through
        /// WaveButton_Click.
        /// </summary>
        private void InitialPanel()
        {
            for (Int32 i = 0; i < cPLableNum; i++)
            {
                PLabel[i, 0] = new Label();
                PLabel[i, 0].AutoSize = true;
                PLabel[i, 0].Font = new Font("Arial", 9, FontStyle.Regular);
                PLabel[i, 0].ForeColor = Color.WhiteSmoke;
                pictureBox1.Controls.Add(PLabel[i, 0]);

                PLabel[i, 1] = new Label();
                PLabel[i, 1].AutoSize = true;
                PLabel[i, 1].Font = new Font("Arial", 13, FontStyle.Regular);
                PLabel[i, 1].ForeColor = Color.Navy;
                PLabel[i, 1].Text = "";
                pictureBox1.Controls.Add(PLabel[i, 1]);
            }

            eachLabel[0] = new Label();
            eachLabel[0].AutoSize = true;
            eachLabel[0].Font = new Font("Arial", 36, FontStyle.Regular);
            eachLabel[0].ForeColor = Color.Red;
            eachLabel[0].Text = this.Text;
            this.Controls.Add(eachLabel[0]);

            // Labels 1–20 use a smaller font than the title label 0.
            for (Int32 i = 1; i < 21; i++)
            {
                eachLabel[i] = new Label();
                eachLabel[i].Font = new Font("Arial", 16, FontStyle.Regular);
                eachLabel[i].ForeColor = Color.Red;
                eachLabel[i].Text = "";
                eachLabel[i].AutoSize = true;
                this.Controls.Add(eachLabel[i]);
            }
            // This text is set before ResetEachPst runs, because that method offsets every value
            // column by this label's width.
            eachLabel[17].Text =  "Reduction CO2 :";

            InverterTree.BeginUpdate();
            InverterTree.Nodes.Clear();
            // The root holds every registered inverter as a child, in registration order.
            InverterTree.Nodes.Add(MainMenuTitle[8]);
            InverterTree.SelectedNode = InverterTree.Nodes[0];
            InverterTree.SelectedNode.ExpandAll();
            InverterTree.EndUpdate();

            // All six language items share one handler, which finds the new language from their
            // Checked states.
            Menu010.Click += new EventHandler(sSetLangugeSF);
            Menu011.Click += new EventHandler(sSetLangugeSF);
            Menu012.Click += new EventHandler(sSetLangugeSF);
            Menu013.Click += new EventHandler(sSetLangugeSF);
            Menu014.Click += new EventHandler(sSetLangugeSF);
            Menu015.Click += new EventHandler(sSetLangugeSF);

            // A quarter of the width right of the tree, clamped to 150–600, with a height of two
            // thirds of the width. Example: form width 1034 and tree width 175 give
            // (1034−175−10)/4 = 212, so the boxes are 212×141.
            InvBoxSize.Width = (this.Width - InverterTree.Width - 10) / 4;
            if (InvBoxSize.Width < 150)
            {
                InvBoxSize.Width = 150;
            }
            else
            {
                if (InvBoxSize.Width > 600)
                {
                    InvBoxSize.Width = 600;
                }
            }
            InvBoxSize.Height = InvBoxSize.Width * 2 / 3;
            // Starts the box area right of the five tool buttons plus a quarter box. Example with
            // 37-pixel buttons and 212-pixel boxes: 38×4 + 10 + 53 = 215.
            ViewAear.X = (Mainbt1.Width+1) * 4 + 10 + InvBoxSize.Width / 4;

            // The wave controls are moved into pictureBox1 and the grid into pictureBox2, so the
            // locations below are relative to those pictures and the controls hide with them.
            pictureBox1.SendToBack();
            WaveModelBox.Parent = pictureBox1;
            WaveInverterBox.Parent = pictureBox1;
            WaveTypeBox.Parent = pictureBox1;
            dateTimePicker1.Parent = pictureBox1;
            WaveSerch.Parent = pictureBox1;
            dataGridView1.Parent = pictureBox2;

            // The five controls sit in one row, each 5 pixels right of the one before.
            WaveModelBox.Location = new Point(1, 1);
            WaveInverterBox.Location = new Point(WaveModelBox.Width + 5, 1);
            WaveTypeBox.Location = new Point(WaveInverterBox.Location.X + WaveInverterBox.Width + 5, 1);
            dateTimePicker1.Location = new Point(WaveTypeBox.Location.X + WaveTypeBox.Width + 5, 2);
            WaveSerch.Location = new Point(dateTimePicker1.Location.X + dateTimePicker1.Width + 5, 1);
            dataGridView1.Location = new Point(0, 0);
            dataGridView1.Size = pictureBox2.Size;
            dataGridView1.Visible = false;

            // Sets ViewAear.Y, which the box locations below need.
            ResetToolPosition();
            for (Byte i = 0; i < cInvBoxViewMax; i++)
            {
                InvBox[i] = new InverterView.InverterCtr();
                InvBox[i].Bindex = i;
                InvBox[i].Size = InvBoxSize;
                // Column i%3 is spaced at 5/4 of a box width and row i/3 at the box height plus
                // 15. Example: box 4 sits one column right and one row down from ViewAear.
                InvBox[i].Location = new Point(ViewAear.X + i % 3 * (InvBox[0].Size.Width * 5 / 4),
                    ViewAear.Y + i / 3 * (InvBox[0].Size.Height + 15));
                InvBox[i].DoubleClick += new EventHandler(this.inverterCtr1_DoubleClick);
            }
            // Loads the texts and refills the two combo boxes, so the SelectedIndex assignments
            // below find items to select.
            sSetLanguageMenu();
            InverterTree.Nodes[0].Name = MainMenuTitle[8];
            WaveInverterBox.Items.Clear();
            // Selecting index 0 fires WaveModelBox_SelectedIndexChanged, which sets up the
            // inverter list for live mode.
            WaveModelBox.SelectedIndex = bWaveModel = 0;
            WaveTypeBox.SelectedIndex = 0;
            WaveTypeBox.Enabled = false;
            dateTimePicker1.Enabled = false;
            WaveSerch.Enabled = true;
            ResetPanel();
            // Steps the saved mode back by one, because WaveButton_Click advances it. Example:
            // saved 2 becomes 1 and is shown as 2; saved 0 wraps through 3 back to 0.
            if (PanelModel == 0)
            {
                PanelModel = 3;
            }
            else
            {
                PanelModel--;
            }
            WaveButton_Click(this, sysEvent);
        }

        /// <summary>
        /// Lays the menu, tool buttons, tree and the two pictures out from the current form size.
        /// It runs at start and on every later Resize, and it ends by moving the summary labels.
        /// </summary>
        private void ResetToolPosition()
        {
            Mainmenu.Location = new Point(0, 0);
            Mainmenu.Width = this.Width - 20;

            mainButtons1.Location = new Point(0, Mainmenu.Height + 1);
            mainButtons1.Width = this.Width - 10;

            // Button k sits at 10 + k×(button width + 1), so the five buttons touch with a 1-pixel
            // gap.
            Mainbt1.Location = new Point(10, Mainmenu.Height + 1);
            Mainbt2.Location = new Point(Mainbt1.Width + 1 + 10, Mainmenu.Height + 1);
            Mainbt3.Location = new Point((Mainbt1.Width + 1) * 2 + 10, Mainmenu.Height + 1);
            Mainbt4.Location = new Point((Mainbt1.Width + 1) * 3 + 10, Mainmenu.Height + 1);
            WaveButton.Location = new Point((Mainbt1.Width + 1) * 4 + 10, Mainmenu.Height + 1);
            mainButtons1.Height = Mainbt1.Height;

            // Height of the band taken by the menu and the button row.
            Int32 AllHight = Mainmenu.Height + mainButtons1.Height + 5;

            InverterTree.Location = new Point(10, AllHight+10);
            InverterTree.Width = (Mainbt1.Width + 1) * 5 ;
            // The tree fills the form height below that band, less one more button height and 20
            // pixels.
            InverterTree.Height = this.Height - AllHight - mainButtons1.Height - 20;

            ViewAear.Y =  AllHight + 10;

            // AllHight is reused here as the x position just right of the tree.
            AllHight = InverterTree.Location.X + InverterTree.Width + 10;
            
            pictureBox1.Location = new Point(AllHight, ViewAear.Y);
            pictureBox1.Width = this.Width - pictureBox1.Location.X - 20;
            pictureBox2.Location = new Point(AllHight, ViewAear.Y + pictureBox1.Height);
            pictureBox2.Width = pictureBox1.Width;
            // pictureBox2 takes what is left of the tree height below pictureBox1, and the grid
            // inside it is resized to match.
            pictureBox2.Height = InverterTree.Height-pictureBox1.Height;
            dataGridView1.Size = pictureBox2.Size;

            // Clearing the image first makes the second assignment a real change, so the stretched
            // background is redrawn at the new size.
            this.BackgroundImage = null;
            this.BackgroundImage = Properties.Resources._1024768;

            ResetEachPst();

            label1.Text = "";
            label1.Location = new Point(this.Width * 8 / 10, 3);
        }


        /// <summary>
        /// Puts each value label above its caption on pictureBox1. The first five columns follow
        /// the combo boxes, the date picker and the button; the last three are chained after one
        /// another by label width plus 8.
        /// </summary>
        private void ResetPanel()
        {
            PLabel[0, 1].Location = new Point(0, WaveModelBox.Height + 12);
            PLabel[0, 0].Location = new Point(0, WaveModelBox.Height + PLabel[0, 1].Height + 16);
            PLabel[1, 1].Location = new Point(WaveInverterBox.Location.X - WaveInverterBox.Width/3, WaveModelBox.Height + 12);
            PLabel[1, 0].Location = new Point(WaveInverterBox.Location.X - WaveInverterBox.Width / 3, WaveModelBox.Height + PLabel[0, 1].Height + 16);
            PLabel[2, 1].Location = new Point(WaveTypeBox.Location.X, WaveModelBox.Height + 12);
            PLabel[2, 0].Location = new Point(WaveTypeBox.Location.X, WaveModelBox.Height + PLabel[0, 1].Height + 16);
            PLabel[3, 1].Location = new Point(dateTimePicker1.Location.X, WaveModelBox.Height + 12);
            PLabel[3, 0].Location = new Point(dateTimePicker1.Location.X, WaveModelBox.Height + PLabel[0, 1].Height + 16);
            PLabel[4, 1].Location = new Point(WaveSerch.Location.X + 24, WaveModelBox.Height + 12);
            PLabel[4, 0].Location = new Point(WaveSerch.Location.X + 24, WaveModelBox.Height + PLabel[0, 1].Height + 16);
            PLabel[5, 1].Location = new Point(WaveSerch.Location.X + PLabel[4, 0].Width+26, WaveModelBox.Height + 12);
            PLabel[5, 0].Location = new Point(WaveSerch.Location.X + PLabel[4, 0].Width+26, WaveModelBox.Height + PLabel[0, 1].Height + 16);
            PLabel[6, 1].Location = new Point(PLabel[5, 0].Location.X + PLabel[5, 0].Width+8, WaveModelBox.Height + 12);
            PLabel[6, 0].Location = new Point(PLabel[5, 0].Location.X + PLabel[5, 0].Width+8, WaveModelBox.Height + PLabel[0, 1].Height + 16);
            PLabel[7, 1].Location = new Point(PLabel[6, 0].Location.X + PLabel[6, 0].Width+8, WaveModelBox.Height + 12);
            PLabel[7, 0].Location = new Point(PLabel[6, 0].Location.X + PLabel[6, 0].Width+8, WaveModelBox.Height + PLabel[0, 1].Height + 16);
        }

        /// <summary>
        /// Odd labels form the caption column. Each even label is shifted right by the width of
        /// label 17 plus 5, since (i+1)%2 is 1 only for even i. Rows advance every two labels, with
        /// one extra row after every eight. Example: label 10 lands in the value column, 4+1 = 5
        /// rows down.
        /// </summary>
        private void ResetEachPst()
        {
            Int32 EachWidth = (this.Width - ViewAear.X) / 3;
            eachLabel[0].Location = new Point(this.Width/2-80, ViewAear.Y);
            for (Int32 i = 1; i < 21; i++)
            {
                eachLabel[i].Location = new Point(
                    ViewAear.X + EachWidth * 5 / 3 + (eachLabel[17].Width+5)*((i+1)%2), this.Height / 3 - 20 +
                    (eachLabel[1].Font.Height + 3) * ((i-1) / 2 + (i-1) / 8));
            }
        }
        
        /// <summary>
        /// Puts the current language strings on the menu, the tree root, the captions and the two
        /// combo boxes.
        /// </summary>
        private void sLoadLanguagePanel()
        {
            Menu0.Text = MainMenuTitle[0];
            Menu00.Text = MainMenuTitle[1];
            Menu01.Text = MainMenuTitle[2];
            Menu02.Text = MainMenuTitle[3];
            Menu1.Text = MainMenuTitle[4];
            Menu10.Text = MainMenuTitle[5];
            Menu11.Text = MainMenuTitle[6];
            Menu2.Text = MainMenuTitle[9];
            Menu20.Text = MainMenuTitle[10];
            Menu21.Text = MainMenuTitle[11];
            Menu3.Text = MainMenuTitle[12];
            Menu30.Text = MainMenuTitle[13];
            Menu31.Text = MainMenuTitle[14];
            InverterTree.Nodes[0].Text = MainMenuTitle[8];

            for (Int32 i = 0; i < cPLableNum; i++)
            {
                PLabel[i, 0].Text = Panel2Tile[11+i];
            }

            // Clearing Items drops the selection, so the index is saved here and put back after
            // the refill.
            Int32 selidx = WaveModelBox.SelectedIndex;
            WaveModelBox.Items.Clear();
            for (Int32 i = 0; i < 5; i++)
            {
                WaveModelBox.Items.Add(Panel2Tile[i]);
            }
            WaveModelBox.SelectedIndex = selidx;

            selidx = WaveTypeBox.SelectedIndex;
            WaveTypeBox.Items.Clear();
            for (Int32 i = 7; i < 11; i++)
            {
                WaveTypeBox.Items.Add(Panel2Tile[i]);
            }
            WaveTypeBox.SelectedIndex = selidx;

            WaveSerch.Text = Panel2Tile[5];
        }

        /// <summary>
        /// Reads each section's children in order into the string tables. When a section has fewer
        /// children than entries, its last child fills the rest. An exception stops the load part
        /// way, keeping the sections already read.
        /// </summary>
        private void sLoadLangData()
        {
            try
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.Load(pSetpath + "\\LanugageData.xml");
                XmlNode RootNode = xmlDoc.DocumentElement;
                RootNode = RootNode.SelectSingleNode("L" + SFLanguage.ToString());

                XmlNode myNode = RootNode.SelectSingleNode("MainMenuTitle");
                if (myNode.HasChildNodes) myNode = myNode.FirstChild;
                for (Int32 i = 0; i < 15; i++)
                {
                    MainMenuTitle[i] = myNode.InnerText;
                    if (myNode.NextSibling != null) myNode = myNode.NextSibling;
                }

                myNode = RootNode.SelectSingleNode("Panel2Tile");
                if (myNode.HasChildNodes) myNode = myNode.FirstChild;
                for (Int32 i = 0; i < 19; i++)
                {
                    Panel2Tile[i] = myNode.InnerText;
                    if (myNode.NextSibling != null) myNode = myNode.NextSibling;
                }

                myNode = RootNode.SelectSingleNode("STile");
                if (myNode.HasChildNodes) myNode = myNode.FirstChild;
                for (Int32 i = 0; i < 5; i++)
                {
                    StateTitle[i] = myNode.InnerText;
                    if (myNode.NextSibling != null) myNode = myNode.NextSibling;
                }

                myNode = RootNode.SelectSingleNode("InvTitle");
                if (myNode.HasChildNodes) myNode = myNode.FirstChild;
                // InvTitle alternates name and unit nodes, so 28 children fill the 14 rows.
                for (Int32 i = 0; i < 14; i++)
                {
                    InverterTitle[i, 0] = myNode.InnerText;
                    if (myNode.NextSibling != null) myNode = myNode.NextSibling;
                    InverterTitle[i, 1] = myNode.InnerText;
                    if (myNode.NextSibling != null) myNode = myNode.NextSibling;
                }

                myNode = RootNode.SelectSingleNode("ErrorTitle");
                if (myNode.HasChildNodes) myNode = myNode.FirstChild;
                for (Int32 i = 0; i < 10; i++)
                {
                    ErrorTitle[i] = myNode.InnerText;
                    if (myNode.NextSibling != null) myNode = myNode.NextSibling;
                }

                myNode = RootNode.SelectSingleNode("MessageTitle");
                if (myNode.HasChildNodes) myNode = myNode.FirstChild;
                for (Int32 i = 0; i < 8; i++)
                {
                    MessageTitle[i] = myNode.InnerText;
                    if (myNode.NextSibling != null) myNode = myNode.NextSibling;
                }
            }
            catch { }
        }

        /// <summary>
        /// Same lookup for other forms: fills tlength entries of tstring from node formname under
        /// the current language. It returns false on any error, including a missing node or tlength
        /// larger than the array, and entries filled before the error keep their new text.
        /// </summary>
        public static Boolean LoadFormTitle(String formname, Int32 tlength, ref String[] tstring)
        {
            try
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.Load(pSetpath + "\\LanugageData.xml");
                XmlNode RootNode = xmlDoc.DocumentElement;
                RootNode = RootNode.SelectSingleNode("L" + SFLanguage.ToString());

                XmlNode myNode = RootNode.SelectSingleNode(formname);
                if (myNode.HasChildNodes) myNode = myNode.FirstChild;
                for (Int32 i = 0; i < tlength; i++)
                {
                    tstring[i] = myNode.InnerText;
                    if (myNode.NextSibling != null) myNode = myNode.NextSibling;
                }
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// CheckOnClick has already toggled the clicked item. Unchecking the old language's item
        /// first leaves the clicked one as the only checked item. Example: language 0, click the
        /// fourth item; the first item is unchecked, the fourth is checked, so SFLanguage becomes
        /// 3. Clicking the current item unchecks it, SFLanguage stays, and sSetLanguageMenu checks
        /// it again.
        /// </summary>
        private void sSetLangugeSF(object sender, EventArgs e)
        {
            if (SFLanguage == 0) Menu010.Checked = false;
            else if (SFLanguage == 1) Menu011.Checked = false;
            else if (SFLanguage == 2) Menu012.Checked = false;
            else if (SFLanguage == 3) Menu013.Checked = false;
            else if (SFLanguage == 4) Menu014.Checked = false;
            else if (SFLanguage == 5) Menu015.Checked = false;

            if (Menu010.Checked) SFLanguage = 0;
            else if (Menu011.Checked) SFLanguage = 1;
            else if (Menu012.Checked) SFLanguage = 2;
            else if (Menu013.Checked) SFLanguage = 3;
            else if (Menu014.Checked) SFLanguage = 4;
            else if (Menu015.Checked) SFLanguage = 5;

            // Texts reload, the boxes are rebuilt on the next refresh so they pick up the new
            // names, and the choice is saved.
            sSetLanguageMenu();
            NeedUpInvBoxVie = 1;
            SystemSet.sWriteSetFile();
        }

        /// <summary>
        /// Any value other than 1–5 falls to the default branch and shows English checked, then
        /// reloads every text for SFLanguage.
        /// </summary>
        private void sSetLanguageMenu()
        {
            Menu010.Checked = false;
            Menu011.Checked = false;
            Menu012.Checked = false;
            Menu013.Checked = false;
            Menu014.Checked = false;
            Menu015.Checked = false;
            switch (SFLanguage)
            {
                case 1:
                    Menu011.Checked = true;
                    break;
                case 2:
                    Menu012.Checked = true;
                    break;
                case 3:
                    Menu013.Checked = true;
                    break;
                case 4:
                    Menu014.Checked = true;
                    break;
                 case 5:
                     Menu015.Checked = true;
                     break;
                default:
                    Menu010.Checked = true;
                    break;
            }
            sLoadLangData();
            sLoadLanguagePanel();
        }
        
        #endregion

        #region  Event Function
        
        /// <summary>
        /// Skips the first call; see FormLoaded.
        /// </summary>
        private void ShineNetform_Resize(object sender, EventArgs e)
        {
            if (FormLoaded)
            {
                ResetToolPosition();
            }
            FormLoaded = true;
        }

        #region Close

        /// <summary>
        /// The tray icon toggles the window; a minimized window comes back maximized.
        /// </summary>
        private void notifyIcon1_Click(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.WindowState = FormWindowState.Maximized;
                }
                this.Visible = true;
            }
            else
            {
                this.Visible = false;
            }
        }

        /// <summary>
        /// When the owner form is closing, nothing is torn down here.
        /// </summary>
        private void ShineNetform_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.FormOwnerClosing)
            {
                return;
            }
            close_btn_Click(sender, e);
        }

        /// <summary>
        /// Stops the network thread, disconnects the polling thread and closes every port.
        /// Exceptions are swallowed so the form still closes.
        /// </summary>
        private void close_btn_Click(object sender, EventArgs e)
        {
            try
            {
                SystemSet.netStopThred();
                COMThredObj.Disconnect();
                sCloseConnect();
            }
            catch
            {}
        }
        #endregion

        #region Mainform Tool Button
        /// <summary>
        /// COMDeviceType 0 means idle, so a click connects; any other value means connected, so a
        /// click disconnects. The Connect/Dis menu item runs the same code.
        /// </summary>
        private void Mainbt1_Click(object sender, EventArgs e)
        {
            if (COMDeviceType == 0)
            {
                for (Int32 i = 0; i < cInvBoxViewMax; i++)
                {
                    this.Controls.Remove(InvBox[i]);
                }
                try
                {
                    // Clears every counter, mapping and list before links are opened.
                    ResetConnect();
                    COMThredObj.ThreadTime = 2;
                    // Links open in the order network, Bluetooth, serial, and each success
                    // overwrites COMDeviceType, so serial wins as the first link to poll when more
                    // than one opens.
                    if (COMEnable_NET)
                    {
                        COMActive_NET = true;
                        COMDeviceType = 3;
                        netTryStart();
                    }
                    if (COMEnable_BT)
                    {
                        sGetPCbtRadio();
                        if (btRadio != null)
                        {
                            axBFSerialPortClientX1.BeginInit();
                            axBFSerialPortClientX1.EndInit();
                            // The device number is 0 while discovery runs and 255 afterwards, so
                            // no frame goes to a Bluetooth device until UpInvNONow connects one.
                            btCOMDevice = 0;
                            btOKDeviceNum = CBluetooth.sBTfindDevices(axBFBluetoothDiscoveryX1, btRadio,BTSerchFast);
                            btCOMDevice = 255;
                            COMActive_BT = true;
                            COMDeviceType = 2;
                        }
                    }

                    if (COMEnable_232)
                    {
                        try
                        {
                            RS232COM1.PortName = sCOMName;
                            RS232COM1.BaudRate = 9600;
                            RS232COM1.DataBits = 8;
                            RS232COM1.StopBits = System.IO.Ports.StopBits.One;
                            RS232COM1.Parity = System.IO.Ports.Parity.None;
                            RS232COM1.Open();
                            RS232COM1.DiscardOutBuffer();
                            COMActive_232 = true;
                            COMDeviceType = 1;
                        }
                        catch
                        {
                            // The port error appears only when no other link opened before it.
                            if (COMDeviceType == 0)
                            {
                                MessageBox.Show(this, MessageTitle[4], MessageTitle[7]);
                            }
                        }
                    }

                    // With no open link and no radio, polling never starts and the button keeps
                    // its Start image.
                    if ((COMDeviceType == 0)&&(btRadio==null))
                    {
                        MessageBox.Show(this, MessageTitle[5], MessageTitle[7]);
                        return;
                    }
                    // UpInvNONow switches between the serial and Bluetooth links starting from
                    // this value.
                    COMSerchType = COMDeviceType;
                    
                    mySystemTime = System.DateTime.Now;
                    Mainbt1.BackgroundImage = global::ShineNET.Properties.Resources.End;
                        // From here the thread calls RS232RecvFuc on each tick.
                        COMThredObj.StartStop = true;
                }
                catch
                {
                    // A failure while opening links shows a message and leaves the form idle.
                    COMDeviceType = 0;
                    MessageBox.Show(this, MessageTitle[6], MessageTitle[7]);
                    Mainbt1.BackgroundImage = global::ShineNET.Properties.Resources.Start;
                }
            }
            else
            {
                // Disconnect: COMDeviceType 0 marks idle, polling stops, and every port is closed.
                COMDeviceType = 0;
                COMThredObj.StartStop = false;
                sCloseConnect();
                Mainbt1.BackgroundImage = global::ShineNET.Properties.Resources.Start;
            }
        }

        /// <summary>
        /// Each Bluetooth client is closed in its own try, so one failure does not leave the others
        /// open.
        /// </summary>
        private void sCloseConnect()
        {
            try
            {
                if (RS232COM1.IsOpen) RS232COM1.Close();
            }
            catch { }

            for (Byte i = 0; i < btSPClienX.Length; i++)
            {
                try
                {
                    
                    CBluetooth.sBTSPPClose(ref btSPClienX[i]);                    
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens the settings form for the selected inverter. The root and its first child both
        /// have Index 0, so the root is told apart by its text.
        /// </summary>
        private void Mainbt2_Click(object sender, EventArgs e)
        {
            Byte treeIdx = (Byte)(InverterTree.SelectedNode.Index);
            if ((treeIdx == 0) && (InverterTree.SelectedNode.Text == MainMenuTitle[8])) return; 
            
            INVNumSel = treeIdx;
            Mainform MainForm = new Mainform();
            MainForm.Show();
        }

        private void Mainbt3_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only acts while the inverter boxes are shown.
        /// </summary>
        private void Mainbt4_Click(object sender, EventArgs e)
        {
            if (PanelModel == 0)
            {
                InverterAll InverAll = new InverterAll();
                InverAll.Show();
            }
        }

        private void Menu00_Click(object sender, EventArgs e)
        {
            SystemSet MySet = new SystemSet();
            MySet.Show();
        }

        private void Menu21_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets mode 2 so WaveButton_Click moves to mode 3, then shows the registration form inside
        /// this one.
        /// </summary>
        private void Menu30_Click(object sender, EventArgs e)
        {
            PanelModel = 2;
            WaveButton_Click(this, sysEvent);
            IsMdiContainer = true;
            RigistForm RigFm = new RigistForm(this);
            RigFm.Show();
        }

        private void Menu31_Click(object sender, EventArgs e)
        {
            About AboutForm = new About();
            AboutForm.Show();
        }
        #endregion

        /// <summary>
        /// Bindex was set to the inverter index in AddInvBoxInitinal, so the opened form learns
        /// which inverter to show.
        /// </summary>
        private void inverterCtr1_DoubleClick(object sender, EventArgs e)
        {
            InverterView.InverterCtr myInvCtr = (InverterView.InverterCtr)sender;
            InvctrolClickI = myInvCtr.Bindex;

            InverterAll InverAll = new InverterAll();
            InverAll.Show();
        }

        /// <summary>
        /// In summary mode a click selects an inverter and refreshes at once. Index 0, which is the
        /// root or the first child, returns without a change.
        /// </summary>
        private void InverterTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (PanelModel == 3)
            {
                Byte treeIdx = (Byte)(InverterTree.SelectedNode.Index);
                if (treeIdx == 0)
                {
                    return;
                }
                INVNumSel = treeIdx;
                try
                {
                    RefreshForm myrefhForm = new RefreshForm(this.RefreshInterFace);
                    this.Invoke(myrefhForm);
                }
                catch { }
            }
        }

        /// <summary>
        /// A double-click on the root opens the system settings; on an inverter node it opens that
        /// inverter's form.
        /// </summary>
        private void InverterTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            Byte treeIdx = (Byte)(InverterTree.SelectedNode.Index);
            if ((treeIdx == 0) && (InverterTree.SelectedNode.Text == MainMenuTitle[8]))
            {
                SystemSet MySet = new SystemSet();
                MySet.Show();
                return;
            }

            INVNumSel = treeIdx;
            Mainform MainForm = new Mainform();
            MainForm.Show();
        }

        #endregion

        #region Rs232 communties

        /// <summary>
        /// One poll cycle. It reads the reply to the previous frame, decodes it and moves the
        /// command state, switches to a pending write if one is set, builds and sends the next
        /// frame, clears the receive header, then refreshes the screen.
        /// </summary>
        public void RS232RecvFuc()
        {
            
            // Held false until the end of the cycle and set true again there.
            COMThredObj.SetState = false;
            
            try
            {
                // Serial replies are read here, up to 50 bytes at offset 0; Bluetooth replies
                // arrive through the OnData handler into the same buffer.
                if ((COMActive_232)&&(COMDeviceType == 1)&&(RS232COM1.BytesToRead>0))
                    {
                        RS232COM1.Read(bRSRxBuff, 0, 50);
                    }
            }

            catch { }
            
            try
            {
                Boolean RxHandled = false;

                // The reply belongs to the frame sent last cycle, so the command and step are
                // copied before this cycle chooses new ones.
                CMDTypeLast = CMDType;
                CMDStepLast = CMDStep;
                    // INVNumNow is one-based; an address of 0 maps to array index 0.
                    if (INVNumNow == 0)
                    {
                        INVNumLast = 0;
                    }
                    else
                    {
                        INVNumLast = INVNumNow - 1;
                    }

                    // A length above 50 is treated as 0, so the checksum position stays inside the
                    // 70-byte buffer. Example: length 20 puts the checksum in bytes 26 and 27.
                    if (bRSRxBuff[5] > 50) bRSRxBuff[5] = 0;
                    rxTemp = (UInt16)(bRSRxBuff[bRSRxBuff[5] + 6] * 256 +
                        bRSRxBuff[bRSRxBuff[5] + 7]);

                    // A reply is accepted only if its checksum matches, it comes from the polled
                    // address (any address for 0x31, where new inverters answer), it echoes the
                    // step, and, while a write is pending, it answers a 0x33.
                    if (CallRxSum(true, (Byte)(bRSRxBuff[5] + 6)) == rxTemp)
                    {
                        if ((bRSRxBuff[2] == (INVNumLast + 1))||(CMDTypeLast == 0x31))
                        {
                            if (bRSRxBuff[4] == CMDStepLast)
                            {
                                if ((SetType == 0) ||
                                    ((SetType > 0) && (CMDTypeLast == 0x33)))
                                {
                                    COMFaultCnt = 0;
                                    RxHandled = true;
                                    switch (CMDTypeLast)
                                    {
                                        // After a search reply, UpRx31 sets CONstepCnt to 1 for a
                                        // serial that is already known, and the search repeats. A
                                        // new serial moves on to registration at step 66 with a
                                        // slower interval.
                                        case 0x31:
                                            UpRx31();
                                            if (CMDStepLast == 65)
                                            {
                                                if (CONstepCnt > 0)
                                                {
                                                    CONstepCnt = 0;
                                                    CMDStep = 65;
                                                }
                                                else
                                                {
                                                    CMDStep = 66;
                                                    COMThredObj.ThreadTime = 3;
                                                }
                                            }
                                            else if (CMDStepLast == 66)
                                            {
                                                if (CONstepCnt == 0)
                                                {
                                                    CMDType = 0x32;
                                                    CMDStep = 68;
                                                    SerchFast = 0;
                                                }
                                                else if (CONstepCnt > 1)
                                                {
                                                    CONstepCnt = 0;
                                                    INVNumNow = INVNumAll;
                                                    CMDStep = 67;
                                                }
                                            }
                                            else
                                            {
                                                CMDStep = 65;
                                                CONstepCnt = 0;
                                            }
                                            break;
                                        // Each read reply moves one step down: 68 settings, 67
                                        // model and firmware, 66 energy, 65 live values. So a new
                                        // inverter gets all four reads before plain live polling
                                        // starts.
                                        case 0x32:
                                            UpRx32();
                                            if (CMDStepLast == 65)
                                            {
                                                // Once SerchAll is 0, the same inverter gets
                                                // COMChangeCount live reads in a row; before that,
                                                // every live read moves on to the next inverter.
                                                btReadCnt++;
                                                if ((SerchAll == 0) &&
                                                    (btReadCnt < COMChangeCount))
                                                {
                                                    CMDStep = 65;
                                                    COMThredObj.ThreadTime = COMTimer;
                                                }
                                                else
                                                {
                                                    UpInvNONow();
                                                    btReadCnt = 0;
                                                }
                                            }
                                            else if (CMDStepLast == 66)
                                            {
                                                CMDStep = 65;
                                            }
                                            else if (CMDStepLast == 67)
                                            {
                                                CMDStep = 66;
                                            }
                                            else if (CMDStepLast == 68)
                                            {
                                                CMDStep = 67;
                                            }
                                            CONstepCnt = 0;
                                            break;
                                        // UpRx33 clears CONstepCnt on an acknowledgement and
                                        // counts refusals. More than five refusals report failure;
                                        // a cleared count reports success.
                                        case 0x33:
                                            UpRx33();
                                            if (CONstepCnt > 5)
                                            {
                                                CONstepCnt = 0;
                                                MessageBox.Show(MessageTitle[1], MessageTitle[7]);
                                                SetType = 0;
                                                if (INVNumNow > 0)
                                                {
                                                    // Stepping INVNumNow back makes UpInvNONow's
                                                    // increment land on the same inverter, and step 68
                                                    // then reads its settings back.
                                                    INVNumNow--;
                                                }
                                                UpInvNONow();
                                            }
                                            else if (CONstepCnt == 0)
                                            {
                                                MessageBox.Show(MessageTitle[0], MessageTitle[7]);
                                                SetType = 0;
                                                if (INVNumNow > 0)
                                                {
                                                    INVNumNow--;
                                                }
                                                UpInvNONow();
                                                CMDStep = 68;
                                                // The next live read then logs them as a new row of table "0".
                                                DataDayLast[INVNumSel] = 0;
                                            }
                                            break;
                                        default:
                                            UpRx34();
                                            CONstepCnt = 0;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    // An unusable reply counts as a fault. A pending write gives up with a message
                    // after seven failed frames.
                    if (!RxHandled)
                    {
                    COMFaultCnt++;
                    CONstepCnt++;
                    if (CMDTypeLast == 0x33)
                    {
                        if (CONstepCnt > 6)
                        {
                            MessageBox.Show(MessageTitle[1], MessageTitle[7]);
                            SetType = 0;
                            CONstepCnt = 0;
                            CMDType = 0x32;
                            CMDStep = 68;
                            UpInvNONow();

                        }
                    }
                    else
                    {
                        // A read moves to the next inverter after two unanswered frames in a row.
                        // An unanswered search broadcast moves on at once, because silence there
                        // only means no new inverter.
                        if (((CONstepCnt > 1) && (COMFaultCnt > 1))
                            || ((CMDTypeLast == 0x31) && (CMDStepLast == 65)))
                        {
                            UpInvNONow();
                            CONstepCnt = 0;
                        }
                    }
                    }

                // A pending write takes over the next frame and targets the selected inverter. For
                // a Bluetooth inverter, its device is connected first; COMDeviceType, which is 2
                // here, counts down as the try budget, so at most two connects are tried.
                if (SetType >0)
                {
                    CMDType = 0x33;
                    CMDStep = SetType;

                    INVNumNow = INVNumSel + 1;
                    if (COMParment[INVNumSel, 0] == 2)
                    {
                        COMDeviceType = 2;
                        btCOMDevice = COMParment[INVNumSel, 1];

                        while (COMDeviceType>0)
                        {
                            if (CBluetooth.sBTSPPChange(btCOMDevice, btOKDeviceNum, ref btSPClienX[btCOMDevice % cbtSPNum]))
                            {
                                btBTIndexOfSP[btCOMDevice % cbtSPNum] = btCOMDevice;
                                break;
                            }
                            btBTIndexOfSP[btCOMDevice % cbtSPNum] = 255;
                            COMDeviceType--;
                        }
                        // The write goes ahead only if the client ended on the inverter's own
                        // device; otherwise it is dropped with a failure message and polling
                        // resumes at step 68.
                        if (btBTIndexOfSP[btCOMDevice % cbtSPNum] == COMParment[INVNumSel, 1])
                        {
                            COMDeviceType = COMParment[INVNumSel, 0];
                        }
                        else
                        {
                            btCOMDevice = 255;
                            MessageBox.Show(MessageTitle[1], MessageTitle[7]);
                            SetType = 0;
                            CONstepCnt = 0;
                            CMDType = 0x32;
                            CMDStep = 68;
                            UpInvNONow();
                        }
                    }
                }

                    // Two fixed start bytes, then address, command and step. The UpTx method may
                    // overwrite the address and step, and it sets the length in byte 5 and the
                    // payload.
                    bRSTxBuff[0] = 0x3F;
                    bRSTxBuff[1] = 0x23;
                    bRSTxBuff[2] = (Byte)INVNumNow;
                    bRSTxBuff[3] = CMDType;
                    bRSTxBuff[4] = CMDStep;

                    switch (CMDType)
                    {
                        case 0x31:
                            UpTx31();
                            break;
                        case 0x32:
                            UpTx32();
                            break;
                        case 0x33:
                            UpTx33();
                            break;
                        default:
                            UpTx34();
                            break;
                    }

                    // A length above 20 is cut to 0, so checksum and frame stay inside the 30-byte
                    // buffer; 20 + 8 = 28 bytes at most.
                    if (bRSTxBuff[5] > 20) bRSTxBuff[5] = 0;
                    // The checksum covers header and payload and is appended high byte first, so a
                    // frame is its length plus 8 bytes.
                    rxTemp = CallRxSum(false, (Byte)(bRSTxBuff[5] + 6));
                    bRSTxBuff[bRSTxBuff[5] + 6] = (Byte)(rxTemp / 256);
                    bRSTxBuff[bRSTxBuff[5] + 7] = (Byte)(rxTemp % 256);

                   try
                   {
                        // The frame goes out on the link recorded for the target. A Bluetooth
                        // frame is sent only when btCOMDevice is a found device, so the 253–255
                        // markers send nothing.
                        if (COMDeviceType == 1)
                        {
                            RS232COM1.Write(bRSTxBuff, 0, bRSTxBuff[5] + 8);
                        }
                        else if ((COMDeviceType == 2) && (btCOMDevice < btOKDeviceNum))
                        {
                            CBluetooth.sBTSPPWrite(ref btSPClienX[btCOMDevice % cbtSPNum], bRSTxBuff, bRSTxBuff[5] + 8);
                        }
                    }
                    catch { }

                    // The length and checksum bytes are zeroed. CallRxSum never returns 0, so if
                    // no reply arrives the stale buffer fails the check on the next cycle.
                    wbtRxCnt = 0;
                    bRSRxBuff[4] = 0;
                    bRSRxBuff[5] = 0;
                    bRSRxBuff[6] = 0;
                    bRSRxBuff[7] = 0;
            }
            catch
            {
                // An exception counts as an unanswered frame, up to 120.
                if (COMFaultCnt < 120)
                {
                    COMFaultCnt++;
                    CONstepCnt++;
                }
            }
            if (COMActive_NET)
            {
                netThredTread();
            }
            // The refresh is marshalled only when this runs off the UI thread; a call already on
            // the UI thread skips it.
            if (mainButtons1.InvokeRequired)
            {
                try
                {
                    RefreshForm myrefhForm = new RefreshForm(this.RefreshInterFace);
                    this.Invoke(myrefhForm);
                }
                catch { }
            }
            COMThredObj.SetState = true;

        }

        /// <summary>
        /// Fills the search and registration frames. Step 65 is a broadcast to address 0 with no
        /// payload. Step 66 sends the ten serial characters plus the new address INVNumAll+1 to
        /// address 0. Step 67 addresses the current inverter. Step 68 goes to address 0x7E. Step 71
        /// re-sends a known inverter's serial and address with the step byte set to 0x42, which
        /// equals 66.
        /// </summary>
        private void UpTx31()
        {
            Byte CI;
            switch (CMDStep)
            {
                case 65:
                    bRSTxBuff[2] = 0x00;
                    bRSTxBuff[5] = 0;
                    break;
                case 66:
                    bRSTxBuff[2] = 0x00;
                    bRSTxBuff[5] = 11;
                    for (CI = 0; CI < 10; CI++)
                    {
                        bRSTxBuff[6 + CI] = (Byte)charInvSerNO[CI];
                    }
                    bRSTxBuff[16] = (Byte)(INVNumAll + 1);
                    break;
                case 67:
                    bRSTxBuff[2] = (Byte)INVNumNow;
                    bRSTxBuff[5] = 0;
                    break;
                case 68:
                    bRSTxBuff[2] = 0x7E;
                    bRSTxBuff[5] = 0;
                    break;
                case 69:
                case 70:
                    break;
                case 71:
                    bRSTxBuff[2] = 0x00;
                    bRSTxBuff[4] = 0x42;
                    bRSTxBuff[5] = 11;
                    if (INVNumNow == 0) break;
                    // Takes exactly ten characters, so the stored serial must have at least ten.
                    Char[] charTmp = INVSerNO[INVNumNow - 1].ToCharArray(0, 10);
                    for (CI = 0; CI < 10; CI++)
                    {
                        bRSTxBuff[6 + CI] = (Byte)charTmp[CI];
                    }
                    bRSTxBuff[16] = (Byte)INVNumNow;
                    break;
                default:
                    break;
            }
        }
        private void UpTx32()
        {
            bRSTxBuff[5] = 0;
        }
        /// <summary>
        /// The write goes to the selected inverter. The payload is a count byte followed by that
        /// many value bytes. Example: SINVSettP = {2, a, b} gives length 3, then 2, a, b.
        /// </summary>
        private void UpTx33()
        {
            bRSTxBuff[2] = (Byte)(INVNumSel + 1);            
            switch (CMDStep)
            {
                case 65:
                case 66:
                case 67:
                    bRSTxBuff[5] = (Byte)(SINVSettP[0] + 1);
                    bRSTxBuff[6] = SINVSettP[0];
                    for (Byte Di = 0; Di < SINVSettP[0]; Di++)
                    {
                        bRSTxBuff[7 + Di] = SINVSettP[1 + Di];
                    }
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// None of its steps changes the frame.
        /// </summary>
        private void UpTx34()
        {
            switch (CMDStep)
            {
                case 65:
                    break;
                case 66:
                    break;
                case 67:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Step 65 stores the ten serial bytes from the reply and sets CONstepCnt to 1 when any
        /// registered inverter already has that serial. Step 66 accepts the registration only if
        /// the reply comes from the new address with 0x4F as its first payload byte. It then
        /// records serial, link and Bluetooth device, counts the inverter, and flags CONectStep for
        /// the tree.
        /// </summary>
        private void UpRx31()
        {
            Byte CI;
            String strInvNO;
            switch (CMDStepLast)
            {
                case 65:
                    for (CI = 0; CI < 10; CI++)
                    {
                        charInvSerNO[CI] = (Char)bRSRxBuff[6 + CI];
                    }

                    strInvNO = new String(charInvSerNO);
                    foreach(String one in INVSerNO)
                    {
                        if(strInvNO==one)
                        {
                            CONstepCnt = 1;
                            break;
                        }
                    }
                    break;
                case 66:
                    if ((bRSRxBuff[2] == (INVNumAll + 1))&&(bRSRxBuff[6]==0x4F))
                    {
                        INVSerNO[INVNumAll] = new String(charInvSerNO);
                        COMParment[INVNumAll, 0] = COMDeviceType;
                        if (COMDeviceType == 1)
                        {
                            COMParment[INVNumAll, 1] = 0;
                        }
                        else if(COMDeviceType==2)
                        {
                            COMParment[INVNumAll, 1] = btCOMDevice;
                            btnetInitial[btCOMDevice] = true;
                        }
                        // The new inverter becomes the polled one, so its first reads go to the
                        // address it just received.
                        INVNumAll++;
                        CONectStep = (Byte)(INVNumAll + 128);
                        INVNumNow = INVNumAll;
                        CONstepCnt = 0;
                    }
                    else
                    {
                        CONstepCnt++;
                        break;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Decodes read replies into the row of the inverter that answered. Most values are
        /// big-endian words divided by 10.
        /// </summary>
        private void UpRx32()
        {
            switch (CMDStepLast)
            {
                case 65:
                    INVVAWattP[INVNumLast, 0] = bRSRxBuff[6];//state
                    // Columns 1–7 come from the byte pairs 7/8 to 19/20. Example: column 3 uses
                    // bytes 11 and 12, and raw 2305 becomes 230.5.
                    for (Byte cI = 1; cI < 8; cI++)
                    {
                        INVVAWattP[INVNumLast, cI] = (bRSRxBuff[cI * 2 + 5] * 256 + bRSRxBuff[cI * 2 + 6]) / 10.0;
                    }
                    // Column 6 is divided once more, so it holds hundredths.
                    INVVAWattP[INVNumLast, 6] = INVVAWattP[INVNumLast, 6] / 10.0;
                    INVVAWattP[INVNumLast, 8] = bRSRxBuff[35] * 256 + bRSRxBuff[36];//err value
                    INVVAWattP[INVNumLast, 9] = (Double)(bRSRxBuff[37] * 256 + bRSRxBuff[38]) / 10; //fac  
                    // For fault codes 0x1a–0x20 a 16-bit detail value is taken from bytes
                    // code×2−31 and the next one; code 0x1a reads bytes 21 and 22, code 0x20 bytes
                    // 33 and 34.
                    if ((INVVAWattP[INVNumLast, 8] >= 0x1a) &&
                        (INVVAWattP[INVNumLast, 8] <= 0x20))
                    {
                        Int32 I = (int)(INVVAWattP[INVNumLast, 8]);
                        FaultValue =
                            bRSRxBuff[I*2-31] * 256 + bRSRxBuff[I*2-30];
                    }
                    else
                    {
                        FaultValue = 0;
                    }
                    break;
                case 66:
                    INVVAWattP[INVNumLast, 10] = (Double)(bRSRxBuff[7] * 256 + bRSRxBuff[8]) / 10;
                    // The 32-bit totals join two words as high×65536 + low, then divide by 10.
                    // Example: bytes 9–12 = 0,1,0,0 give 65536/10 = 6553.6.
                    INVVAWattP[INVNumLast, 11] = ((bRSRxBuff[9] * 256.0 + bRSRxBuff[10]) * 65536
                        + (bRSRxBuff[11] * 256 + bRSRxBuff[12])) / 10;


                    INVVAWattP[INVNumLast, 12] = (Double)(bRSRxBuff[13] * 256 + bRSRxBuff[14]) / 10;
                    INVVAWattP[INVNumLast, 13] = ((bRSRxBuff[15] *256.0+ bRSRxBuff[16]) * 65536
                        + bRSRxBuff[17] *256 + bRSRxBuff[18]) / 10;

                    INVVAWattP[INVNumLast, 14] = ((bRSRxBuff[19] * 256.0 + bRSRxBuff[20]) * 65536
                        + bRSRxBuff[21] * 256 + bRSRxBuff[22]) / 10;

                    INVVAWattP[INVNumLast, 15] = (Double)(bRSRxBuff[23] * 256 + bRSRxBuff[24]) / 10;
                    break;
                case 67:
                    // Word [0] is 32 bits in tenths and serves as the 100 % rating in
                    // GetLoadPercent. [2] is the model code shown through GetModel.
                    INVVaNvKm[INVNumLast, 0] = (UInt32)((bRSRxBuff[7] * 256 + bRSRxBuff[8]) * 65536 + (bRSRxBuff[9] * 256 + bRSRxBuff[10])) / 10;//PUMS
                    INVVaNvKm[INVNumLast, 1] = (UInt32)(bRSRxBuff[11] * 256 + bRSRxBuff[12]);//win
                    INVVaNvKm[INVNumLast, 2] = (UInt32)(bRSRxBuff[13] * 256 + bRSRxBuff[14]);//km
                    // Firmware is read from bytes 15–19 and the 16-character text from bytes
                    // 20–35.
                    for (Byte Ci = 0; Ci < 5; Ci++)
                    {
                        INVFware[Ci] = (Char)bRSRxBuff[15+Ci];
                    }
                    INVFwMf[INVNumLast, 0] = new String(INVFware);
                    for (Byte Ci = 0; Ci < 16; Ci++)
                    {
                        INVManifactur[Ci] = (Char)bRSRxBuff[20 + Ci];
                    }
                    INVFwMf[INVNumLast, 1] = new String(INVManifactur);
                    break;
                // Columns 0 and 1 are raw bytes. Columns 2–9 are words divided by 10, after which
                // 3 and 8 are scaled back to the raw word and 6 and 7 are divided again into
                // hundredths.
                case 68:
                    INVSettP[INVNumLast, 0] = bRSRxBuff[7];
                    INVSettP[INVNumLast, 1] = bRSRxBuff[8];
                    for (Byte Ci = 0; Ci < 8; Ci++)
                    {
                        INVSettP[INVNumLast, Ci + 2] = (Double)(bRSRxBuff[Ci * 2 + 9] * 256 + bRSRxBuff[Ci * 2 + 10]) / 10;
                    }
                    INVSettP[INVNumLast, 3] = INVSettP[INVNumLast, 3] * 10;
                    INVSettP[INVNumLast, 8] = INVSettP[INVNumLast, 8] * 10;
                    INVSettP[INVNumLast, 6] = INVSettP[INVNumLast, 6] / 10;
                    INVSettP[INVNumLast, 7] = INVSettP[INVNumLast, 7] / 10;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Only the acknowledgement byte matters: 0x4F clears the counter, anything else adds one
        /// refusal.
        /// </summary>
        private void UpRx33()
        {
            switch (CMDStepLast)
            {
                case 65:
                case 66:
                case 67:
                    if (bRSRxBuff[6] == 0x4F)
                    {
                        CONstepCnt = 0;
                    }
                    else
                    {
                        CONstepCnt++;
                    }
                    break;
                default:
                    break;
            }
        }
        
        private void UpRx34()
        {
            switch (CMDStepLast)
            {
                case 65:
                    break;
                case 66:
                    break;
                case 67:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Chooses the next command and target after each handled or abandoned frame. It
        /// re-registers after faults, runs search rounds when the list is exhausted, rotates links
        /// and Bluetooth devices, sets the poll interval, and otherwise advances to the next
        /// reachable inverter.
        /// </summary>
        private void UpInvNONow()
        {
            // While known inverters are being read, repeated faults switch to 0x31 step 71, which
            // gives the current inverter its serial and address again.
            if ((COMFaultCnt > 1) && (INVNumAll > 0) &&
                (INVNumNow > 0) && (CMDType == 0x32))
            {
                CMDType = 0x31;
                CMDStep = 71;
                return;
            }
            // Past the last inverter, a search broadcast is sent. Only after SerchAll+1 searches
            // in a row does polling restart at inverter 1, and each restart shortens the next run.
            // Example: SerchAll 6 gives seven searches, then five gives six, down to one.
            if (INVNumNow >= INVNumAll)
            {
                SerchCnt++;
                if (SerchCnt > SerchAll)
                {
                    if (SerchAll > 0) SerchAll--;
                    SerchCnt = 0;
                    INVNumNow = 0;
                }
                CMDType = 0x31;
                CMDStep = 65;
                if (SetType == 0)
                {
                    // Between rounds the link alternates between serial and Bluetooth when both
                    // are active, unless a write is pending.
                    ChgCOMType();
                    COMSerchType = COMDeviceType;
                    if ((COMDeviceType == 2) && (btOKDeviceNum > 0))
                    {
                        // Each pass advances to the next device and bumps its counter. The device
                        // is chosen only when its counter passes that device's threshold.
                        // Otherwise the loop stops, unless the counter has reached 10, and the
                        // previous device stays chosen.
                        Byte idx = btSerchCnt;
                        do
                        {
                            idx++;
                            if (idx >= btOKDeviceNum) idx = 0;

                            if (++btConnectFail[idx, 0] > btConnectFail[idx, 1])
                            {
                                btConnectFail[idx, 0] = 0;
                                btSerchCnt = idx;
                                break;
                            }
                        }while (btConnectFail[idx, 0] >= 10);

                        // A connect is tried only when the chosen device has no active client. A
                        // success resets the threshold to 5. A failure adds 2 and an exception
                        // adds 5, both only while the threshold is below 210, so bad devices are
                        // chosen more and more rarely.
                        if ((btBTIndexOfSP[btSerchCnt % cbtSPNum] != btSerchCnt) ||
                            (btSPClienX[btSerchCnt % cbtSPNum].Active == false))
                        {
                            try
                            {
                                if (btConnectFail[btSerchCnt, 0] < 3)
                                {
                                    COMThredObj.ThreadTime = 6;
                                    if (CBluetooth.sBTSPPChange(btSerchCnt, btOKDeviceNum, ref btSPClienX[btSerchCnt % cbtSPNum]))
                                    {
                                        btConnectFail[btSerchCnt, 1] = 5;
                                        btCOMDevice = btSerchCnt;
                                        btBTIndexOfSP[btSerchCnt % cbtSPNum] = btSerchCnt;
                                    }
                                    else
                                    {
                                        if (btConnectFail[btSerchCnt, 1] < 210)
                                        {
                                            btConnectFail[btSerchCnt, 1] += 2;
                                        }
                                        btCOMDevice = 254;
                                        btBTIndexOfSP[btSerchCnt % cbtSPNum] = 255;
                                    }
                                    btConnectFail[btSerchCnt, 0]++;
                                }
                                else
                                {
                                    btCOMDevice = 255;
                                    btBTIndexOfSP[btSerchCnt % cbtSPNum] = 255;
                                }
                            }
                            catch
                            {
                                if (btConnectFail[btSerchCnt, 1] < 210)
                                {
                                    btConnectFail[btSerchCnt, 1] += 5;
                                }
                                btCOMDevice = 253;
                                btBTIndexOfSP[btSerchCnt % cbtSPNum] = 255;
                            }
                        }
                        else
                        {
                            btCOMDevice = btSerchCnt;
                        }
                        // The first time a device becomes active, it gets one 0x31 step 68
                        // broadcast.
                        if ((btCOMDevice < btnetInitial.Length) && (COMDeviceType == 2) && (btnetInitial[btCOMDevice] == false))
                        {
                            CMDType = 0x31;
                            CMDStep = 68;
                            btnetInitial[btCOMDevice] = true;                        
                        }            
                    }
                }
                // With known inverters the configured interval applies. With none, serial uses 3
                // and Bluetooth 3 or 6. After 20 faults the interval grows as
                // (faults−18)×(faults/4): 20 gives 10, and 40 gives 22×10 = 220.
                if (INVNumAll > 0) COMThredObj.ThreadTime = COMTimer;
                else
                {
                    if (COMDeviceType == 1) COMThredObj.ThreadTime = 3;
                    else
                    {
                        if (COMFaultCnt < 20)
                        {
                            if (btCOMDevice < btnetInitial.Length) COMThredObj.ThreadTime = 3;
                            else COMThredObj.ThreadTime = 6;
                        }
                        else
                        {
                            COMThredObj.ThreadTime = (COMFaultCnt - 18) * (COMFaultCnt / 4);
                        }
                    }
                }
            }
            else
            {
                // Advances to the next inverter whose link can be used: serial always, Bluetooth
                // only when its client is active and connected to that inverter's device. Any
                // other link type is passed over. Running past the end turns the frame into a
                // search.
                CMDType = 0x32;
                Byte btCOMD = 0xFF;
                while (true)
                {
                    INVNumNow++;
                    if (INVNumNow > INVNumAll)
                    {
                        INVNumNow = INVNumAll;
                        CMDType = 0x31;
                        CMDStep = 65;
                        break;
                    }
                    COMDeviceType = COMParment[INVNumNow - 1, 0];
                    if (COMDeviceType == 1)
                    {
                        break;
                    }
                    else if (COMDeviceType == 2)
                    {
                        btCOMD = COMParment[INVNumNow - 1, 1];
                        if ((btBTIndexOfSP[btCOMD % cbtSPNum] == btCOMD) &&
                            (btSPClienX[btCOMD % cbtSPNum].Active == true))
                        {
                            btCOMDevice = btCOMD;
                            break;
                        }
                    }
                }
                // Each time the last inverter is reached, SerchFast moves on, wrapping from
                // INVNumAll back to 1. Once searching has stopped, the inverter it names gets the
                // full read chain from step 68 instead of a live read.
                if (INVNumNow >= INVNumAll)
                {
                    SerchFast++;
                    if (SerchFast > INVNumAll) SerchFast = 1;
                }
                if ((SerchFast == INVNumNow) && (SerchAll == 0)&&(CMDType==0x32)) CMDStep=68;
                else CMDStep=65;
                COMThredObj.ThreadTime = 2;
            }            
        }

        /// <summary>
        /// Swaps serial for Bluetooth, or the reverse, only when the other link is active, and for
        /// Bluetooth only when devices were found.
        /// </summary>
        private void ChgCOMType()
        {
            if (COMSerchType == 1)
            {
                if ((COMActive_BT) && (btOKDeviceNum > 0))
                {
                    COMDeviceType = 2;
                }
            }
            else if (COMSerchType == 2)
            {
                if (COMActive_232) COMDeviceType = 1;
            }
        }
        
        /// <summary>
        /// Sums each byte XORed with its position, keeping the low 8 bits of each XOR. Example:
        /// bytes 01 01 give (1^0)+(1^1) = 1. A sum of 0 is returned as 65535, and a count larger
        /// than the buffer returns 0.
        /// </summary>
        private UInt16 CallRxSum(Boolean Rxsum, Byte bNByt)
        {
            UInt32 SumResult = 0;
            if (Rxsum)
            {
                if (bNByt > bRSRxBuff.Length) return 0;
                for (Byte i = 0; i < bNByt; i++)
                {
                    SumResult += (Byte)(bRSRxBuff[i] ^ i);
                }
            }
            else
            {
                if (bNByt > bRSTxBuff.Length) return 0;
                for (Byte i = 0; i < bNByt; i++)
                {
                    SumResult += (Byte)(bRSTxBuff[i] ^ i);
                }
            }
            if ((SumResult > 65535) || (SumResult == 0))
                SumResult = 65535;
            return (UInt16)SumResult;
        }
        #endregion
        #region Refresh user interface
        /// <summary>
        /// Runs on the UI thread after each poll. It adds a newly registered inverter to the tree
        /// and the views, saves or ages readings based on COMFaultCnt, redraws the view for the
        /// current PanelModel, and writes a status line.
        /// </summary>
        private void RefreshInterFace()
        {
            mySystemTime = System.DateTime.Now;
            Byte i;
            if (CONectStep > 0x80)
            {
                if (INVNumAll > 0)
                {
                    CONectStep = 0;
                    {
                        InverterTree.Nodes[0].Nodes.Insert(INVNumAll - 1, INVSerNO[INVNumAll - 1]);
                        // The node icon follows the link: imageList1 holds serial at 1, Bluetooth
                        // at 2 and network at 3.
                        InverterTree.Nodes[0].Nodes[INVNumAll - 1].ImageIndex = COMDeviceType;
                        InverterTree.SelectedNode = InverterTree.Nodes[0];
                        InverterTree.SelectedNode.ExpandAll();
                    }


                    if (PanelModel == 0)
                    {
                        // The new inverter takes the next free box; from the tenth inverter on,
                        // AddInvBoxInitinal only records the box number and shows nothing.
                        AddInvBoxInitinal(bInvBoxNow++, (Byte)(INVNumAll - 1));
                    }
                    else if (PanelModel == 1)
                    {
                        if ((bWaveModel == 0) || (bWaveModel == 1))
                        {
                            WaveInverterBox.Items.Clear();
                            for (i = 0; i < INVNumAll; i++)
                            {
                                WaveInverterBox.Items.Insert(i, INVSerNO[i]);
                            }
                            if (WaveInverterBox.SelectedIndex == -1)
                            {
                                WaveInverterBox.SelectedIndex = bWaveInverter = 0;
                            }
                        }
                    }
                }
            }
            if (COMActive_NET)
            {
                netReflashPanel();
            }
            // A clean reply lets the sample be saved and clears the loss count of the inverter
            // that answered.
            if (COMFaultCnt == 0)
            {
                SaveAllData();
                if (CMDTypeLast == 0x32)
                {
                    InvLossCnt[INVNumLast] = 0;
                }
            }
            else if (COMFaultCnt > 50)
            {
                // After more than 50 faults in a row, the first call disconnects and the second
                // reconnects, so the whole search starts again from a reset state.
                Mainbt1_Click(this, sysEvent);
                Mainbt1_Click(this, sysEvent);
            }
            else if (CMDTypeLast == 0x32)
            {
                // Nine missed reads mark the inverter with state 2 and zero power until it answers
                // again.
                if (InvLossCnt[INVNumLast] < 200) InvLossCnt[INVNumLast]++;
                if (InvLossCnt[INVNumLast] > 8)
                {
                    INVVAWattP[INVNumLast, 0] = 2;
                    INVVAWattP[INVNumLast, 7] = 0;
                }
            }
            if (PanelModel == 0)
            {
                InvBoxChanged();
                if (NeedUpInvBoxTex > 0)
                {
                    UpInvBoxText(this, (Byte)(NeedUpInvBoxTex - 1));
                    NeedUpInvBoxTex = 0;
                }
                if (CMDTypeLast == 0x32)
                {
                    UpInvBoxValu((Byte)INVNumLast);
                }
            }
            else if (PanelModel == 1)
            {
                if ((CMDTypeLast == 0x32) && (INVNumLast == bWaveInverter) &&
                    ((bWaveModel == 0) || (bWaveModel == 1)))
                {
                    UpPanelModel1();
                }
            }
            else if (PanelModel == 2)
            {
                PainTotalPower();
            }
            else if (PanelModel == 3)
            {
                PainEachPower();
            }

            // Status line: polled address, link, command and step shown as characters, Bluetooth
            // device and search position, device count, and fault count.
            label1.Text = INVNumNow.ToString() + ":" + COMDeviceType.ToString() + "," + ((Char)CMDType) + ((Char)CMDStep)+","+
            btCOMDevice.ToString() + ":" + btSerchCnt.ToString()+btOKDeviceNum.ToString()+","+
                COMFaultCnt.ToString()+";";
            netStr = "";
        }
        /// <summary>
        /// Fills the eight value labels for the inverter picked in WaveInverterBox. The graph or
        /// grid is redrawn only after a live read at step 65.
        /// </summary>
        private void UpPanelModel1()
        {
            // State 2 is the lost marker, so "???" is shown instead of its title.
            if (INVVAWattP[bWaveInverter, 0] == 2)
            {
                PLabel[0, 1].Text = "???";
            }
            else
            {
                PLabel[0, 1].Text = StateTitle[(Int32)INVVAWattP[bWaveInverter, 0]];
            }
            if (INVVAWattP[bWaveInverter, 0] == 1)
            {
                PLabel[1, 1].Text = StateTitle[4] + INVVAWattP[bWaveInverter, 7].ToString() + " W";
            }
            else if (INVVAWattP[bWaveInverter, 0] == 3)
            {
                PLabel[1, 1].Text = sGetErrorstring();
            }
            else
            {
                PLabel[1, 1].Text = "";
            }
            PLabel[2, 1].Text = INVVAWattP[bWaveInverter, 12].ToString();
            PLabel[3, 1].Text = INVVAWattP[bWaveInverter, 13].ToString();
            // Lifetime energy times 0.99, the same factor used for the CO2 figure in
            // PainEachPower.
            PLabel[4, 1].Text = (INVVAWattP[bWaveInverter, 13] * 0.99 ).ToString();
            PLabel[5, 1].Text = INVVAWattP[bWaveInverter, 9].ToString();
            PLabel[7, 1].Text = GetModel(INVVaNvKm[bWaveInverter, 2]);
            PLabel[6, 1].Text = INVFwMf[bWaveInverter, 0];
            if (CMDStepLast == 65)
            {
                if (bWaveModel == 0)
                {
                    Wave_Class.Graph_RealTimeWave(pDatapath, (Int32)INVVAWattP[bWaveInverter, 7], ref GraphData,pictureBox2);
                    pictureBox2.Image = gBMP;
                }
                else if (bWaveModel == 1)
                {
                    dataGridView1.DataSource = Data_Class.Data_ReadData(pDatapath, INVSerNO[bWaveInverter], DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Draws the system overview: the user's system name on the top picture and, on the lower
        /// one, status counts, total power and energy, and one load bar per inverter.
        /// </summary>
        private void PainTotalPower()
        {
            GetSystemPower();
            
            Pen pen;
            pen = new Pen(Color.FromArgb(0,124,236), 3);
            Font fontx;
            gBMP = Properties.Resources.h1;
           
            Int32 drawWidthAll = gBMP.Width;
            Graphics Gimg = Graphics.FromImage(gBMP);
            fontx = new Font("Arial", 40);
            Gimg.DrawString(userName + " PV System", fontx, Brushes.DarkBlue, new PointF(drawWidthAll/3,25));
           
            Graphics Gp;
            pictureBox1.Image = gBMP;

            gBMP = Properties.Resources.h3;
            Gp = Graphics.FromImage(gBMP);

            drawWidthAll = gBMP.Width;
          
            Int32 smallSpace;
            Int32 drawHeightAll = gBMP.Height;
          
            fontx = new Font("Arial",12);
            // Starts the value column 0.7×14 font heights + 20 pixels in, so it clears the caption
            // texts.
            smallSpace = fontx.Height*14*5/10+20;
            Gp.DrawString(StateTitle[2], fontx, Brushes.DarkBlue, new PointF(20,5));
            Gp.DrawString(": "+INVNumAll.ToString(), fontx, Brushes.DarkBlue, new PointF(smallSpace, 5));

            Gp.DrawString(StateTitle[0], fontx, Brushes.Purple, new PointF(20, fontx.Height+10));
            Gp.DrawString(": "+TotleInfo[0].ToString(), fontx, Brushes.Purple, new PointF(smallSpace, fontx.Height+10));
            Gp.DrawString(StateTitle[1], fontx, Brushes.LimeGreen, new PointF(20, fontx.Height * 2+13));
            Gp.DrawString(": "+TotleInfo[1].ToString(), fontx, Brushes.LimeGreen, new PointF(smallSpace, fontx.Height * 2+13));
            Gp.DrawString(StateTitle[3], fontx, Brushes.Red, new PointF(20, fontx.Height * 3+16));
            Gp.DrawString(": "+TotleInfo[2].ToString(), fontx, Brushes.Red, new PointF(smallSpace, fontx.Height * 3+16));
            

            fontx = new Font("Arial", 30);
            // TotleInfo[3] is in tens of watts, so dividing by 100 gives kW. Example: 1234 W total
            // is stored as 123 and shown as 1.23 KW.
            Gp.DrawString(StateTitle[4] + " " + ((Single)TotleInfo[3] / 100.0).ToString() + " KW", 
                fontx, Brushes.YellowGreen, new PointF(drawWidthAll/4, 20));
            fontx = new Font("Arial", 20);
            Gp.DrawString(InverterTitle[11, 0] + " : " + ((Single)TotleInfo[4] / 10.0).ToString() + " KWh", 
                fontx, Brushes.YellowGreen, new PointF(drawWidthAll * 3 / 5, 10));
            Gp.DrawString(InverterTitle[12, 0] + " : " + ((Single)TotleInfo[5] / 10.0).ToString() + " KWh", 
                fontx, Brushes.YellowGreen, new PointF(drawWidthAll * 3 / 5, fontx.Height + 15));

            fontx = new Font("Arial",12);
            Brush ColorA;
            Rectangle rect;
            rect = new Rectangle();
            rect.Width = drawWidthAll/10;
            Int32 Colnum;
            Byte i;
            for (i = 0; i < INVNumAll; i++)
            {
                // Sixteen inverters fill one band of four columns with four rows each; i/16 picks
                // the band. Example: inverter 21 has i%16 = 5, so column 1, band 2, second row.
                rect.X = drawWidthAll * (i % 16 / 4) / 4 + 8;
                rect.Y = drawHeightAll * (i / 16 + 1) / 5 +
                    (fontx.Height + 2) * (i % 4) + 5;

                rect.Width = drawWidthAll / 4 - 16;
                rect.Height = fontx.Height;
                // A red background marks a faulted inverter; the green bar drawn over it shows the
                // load.
                if (INVVAWattP[i, 0] == 3)
                {
                    Gp.FillRectangle(Brushes.Red, rect);
                }
                else
                {
                    Gp.FillRectangle(Brushes.MediumSlateBlue, rect);
                }
                Colnum = GetLoadPercent(i);
                rect.X += 1;
                rect.Y += 1;
                rect.Height -= 2;
                // Below 100 % the bar is scaled to the percentage; from 100 % up it fills the
                // cell. The shown number is capped at 120.
                if (Colnum > 120)
                {
                    Colnum = 120;
                }
                else if (Colnum < 100)
                {
                    rect.Width=rect.Width * Colnum / 100;
                }

                if (rect.Width > 2) rect.Width -= 2;
                Gp.FillRectangle(Brushes.LimeGreen, rect);

                if (i % 2 == 0)
                {
                    ColorA = Brushes.White;
                }
                else
                {
                    ColorA = Brushes.Black;
                }
                Gp.DrawString(INVSerNO[i], fontx, ColorA,
                    new PointF(rect.X, rect.Y));
                Gp.DrawString(((Int32)INVVAWattP[i, 7]).ToString() + "w", fontx, ColorA,
                    new PointF(rect.X + drawWidthAll / 8, rect.Y));
                Gp.DrawString(Colnum.ToString() + "%", fontx, ColorA,
                    new PointF(rect.X + drawWidthAll * 3 / 16,rect.Y));
            }

            pen.Dispose();
            Gp.Dispose();
            pictureBox2.Image = gBMP;
        }

        /// <summary>
        /// Fills the value labels of the summary view from the totals. Powers are in tens of watts
        /// and are shown in kW; energies are in tenths of kWh.
        /// </summary>
        private void PainEachPower()
        {
            GetSystemPower();
                    
            eachLabel[2].Text = SameLength(INVNumAll.ToString(),"");
            eachLabel[4].Text = SameLength(TotleInfo[0].ToString(), "");
            eachLabel[6].Text = SameLength(TotleInfo[1].ToString(), "");
            eachLabel[8].Text = SameLength(TotleInfo[2].ToString(), "");
            eachLabel[10].Text = SameLength(((Single)TotleInfo[6] / 100).ToString(), "KW");
            eachLabel[12].Text = SameLength(((Single)TotleInfo[3] / 100).ToString(), "KW");
            eachLabel[14].Text = SameLength(((Single)TotleInfo[4] / 10).ToString(), "KWh");
            eachLabel[16].Text = SameLength(((Single)TotleInfo[5] / 10).ToString(), "KWh");
            // Both figures are derived from TotleInfo[5], the lifetime total in tenths of kWh, as
            // kWh with the fixed factors 0.99 and 5.02.
            eachLabel[18].Text = SameLength((TotleInfo[5] / 10.0 * 0.99).ToString(), "Kg");
            eachLabel[20].Text = SameLength((TotleInfo[5] / 10.0 * 5.02).ToString(), "Km");
        }

        /// <summary>
        /// Joins the value and unit with a space.
        /// </summary>
        String SameLength(String s1,String s2)
        {
            return (s1+" "+s2);
        }

        /// <summary>
        /// Counts inverters by state and sums power and energy into TotleInfo. PV power is raised
        /// to at least AC power ×100/98 before both are rounded to tens of watts. Example: 1234 W
        /// AC with 1200 W PV gives PV 1259, stored as 126 and 123.
        /// </summary>
        private void GetSystemPower()
        {
            for (Byte i = 0; i < 7; i++)
            {
                TotleInfo[i] = 0;
            }
            for (Byte i = 0; i < INVNumAll; i++)
            {
                if (INVVAWattP[i, 0] == 0)
                {
                    TotleInfo[0] ++;
                }
                else if (INVVAWattP[i, 0] == 1)
                {
                    TotleInfo[1] ++;
                    TotleInfo[3] += (UInt32)INVVAWattP[i, 7];
                    TotleInfo[6] += (UInt32)INVVAWattP[i, 3];
                }
                else if (INVVAWattP[i, 0] == 3)
                {
                    TotleInfo[2] ++;
                }
                // Energy columns are multiplied by 10 before truncation, so the sums keep tenths
                // of kWh.
                TotleInfo[4] += (UInt32)(INVVAWattP[i, 12] * 10);
                TotleInfo[5] += (UInt32)(INVVAWattP[i, 13] * 10);
            }

            if (TotleInfo[6] < (TotleInfo[3] * 100/98))
            {
                TotleInfo[6] = (TotleInfo[3] * 100/98);
            }
            TotleInfo[3] = (TotleInfo[3]+5) / 10;
            TotleInfo[6] = (TotleInfo[6] + 5) / 10;
        }        

        
            
        /// <summary>
        /// Turns the low 16 bits into four labeled hexadecimal digits. Example: 0x12AB gives
        /// "P1U2MASB".
        /// </summary>
        public static String GetModel(UInt32 PUMS)
        {
            String ShowModel = "";
            Byte Cbyte = (Byte)((PUMS & 0xF000) >> 12);
            if (Cbyte < 10)
                ShowModel += "P" + (Char)(Cbyte + '0');
            else
                ShowModel += "P" + (Char)(Cbyte + 'A' - 10);

            Cbyte = (Byte)((PUMS & 0x0F00) >> 8);
            if (Cbyte < 10)
                ShowModel += "U" + (Char)(Cbyte + '0');
            else
                ShowModel += "U" + (Char)(Cbyte + 'A' - 10);

            Cbyte = (Byte)((PUMS & 0x00F0) >> 4);
            if (Cbyte < 10)
                ShowModel += "M" + (Char)(Cbyte + '0');
            else
                ShowModel += "M" + (Char)(Cbyte + 'A' - 10);

            Cbyte = (Byte)((PUMS & 0x000F));
            if (Cbyte < 10)
                ShowModel += "S" + (Char)(Cbyte + '0');
            else
                ShowModel += "S" + (Char)(Cbyte + 'A' - 10);

            return ShowModel;
        }

        /// <summary>
        /// Power as a percentage of the rating, rounded: 1500 W on a rating of 3000 gives 500, then
        /// (500+5)/10 = 50. A rating of 0 counts as 100 %.
        /// </summary>
        private Int32 GetLoadPercent(Byte Idex)
        {
            Int32 ColInt;
            if (INVVaNvKm[Idex, 0] > 0)
            {
                ColInt = (Int32)INVVAWattP[Idex, 7] * 1000 /
                    (Int32)INVVaNvKm[Idex, 0];
            }
            else
            {
                ColInt = 1000;
            }
            
            ColInt =(ColInt+5) /10;
            return ColInt;
        }

        /// <summary>
        /// When a rebuild is flagged, every box is removed and each mapped box is filled again.
        /// Flag 2 also empties the inverter list in the tree.
        /// </summary>
        private void InvBoxChanged()
        {
            if (NeedUpInvBoxVie > 0)
            {
                for (Byte i = 0; i < cInvBoxViewMax; i++)
                {
                    this.Controls.Remove(InvBox[i]);
                }

                for (Byte i = 0; (i < bInvBoxNow) && (i < cInvBoxViewMax); i++)
                {
                    if (InvIndexOfBox[i] < cControlInvN)
                    {
                        AddInvBoxInitinal(i, InvIndexOfBox[i]);
                    }
                }
                if (NeedUpInvBoxVie == 2)
                {
                    {
                        InverterTree.Nodes[0].Nodes.Clear();
                    }
                    COMThredObj.ThreadTime = 2;
                }
                NeedUpInvBoxVie = 0;
            }
        }

        /// <summary>
        /// Links box and inverter both ways and resets the box to the serial, the lost state and an
        /// empty graph. The cleared Panel0Ini makes the next live read load today's stored graph
        /// into it.
        /// </summary>
        private void AddInvBoxInitinal(Byte boxI, Byte bIndex)
        {
            BoxIndexOfInv[bIndex] = boxI;
            if (boxI < cInvBoxViewMax)
            {
                InvIndexOfBox[boxI] = bIndex;
                InvBox[boxI].Bindex = bIndex;
                InvBox[boxI].UpInvV(0,INVSerNO[bIndex]);
                InvBox[boxI].UpState(2, "");
                UpInvBoxText(this, bIndex);
                InvBox[boxI].InitalWatt();
                this.Controls.Add(InvBox[boxI]);
                Panel0Ini[boxI] = false;
            }
        }

        /// <summary>
        /// Sends the four caption/unit pairs chosen for this inverter to its box. Indices up to 13
        /// are InverterTitle rows, and anything higher shows blank.
        /// </summary>
        public void UpInvBoxText(object sender,Byte bidx)
        {
            if (BoxIndexOfInv[bidx] < cInvBoxViewMax)
            {
                String[,] infor = new String[4, 2];
                for (Byte i = 0; i < 4; i++)
                {
                    if (InvShowParIndex[bidx, i] + 2 < 16)
                    {
                        infor[i, 0] = InverterTitle[InvShowParIndex[bidx, i], 0] + "=";
                        infor[i, 1] = InverterTitle[InvShowParIndex[bidx, i], 1];
                    }
                    else
                    {
                        infor[i, 0] = "";
                        infor[i, 1] = "";
                    }
                    InvBox[BoxIndexOfInv[bidx]].ShowPText(infor);
                }
            }
        }
        
        /// <summary>
        /// Updates one inverter's box after a read. On the first live read it replays today's
        /// stored samples into the graph, then sets the state, the four values and the graph point
        /// for the current time.
        /// </summary>
        private void UpInvBoxValu(Byte bidex)
        {
            if (BoxIndexOfInv[bidex] < cInvBoxViewMax)
            {
                if ((Panel0Ini[BoxIndexOfInv[bidex]] == false) && (CMDStepLast == 65))
                {
                    Panel0Ini[BoxIndexOfInv[bidex]] = true;
                    InitinalWaveArry();
                    Wave_Class.Graph_TimelyWave(pDatapath, INVSerNO[bidex], DateTime.Now, ref GraphData,pictureBox2);
                    Double RealPower = INVVAWattP[bidex, 7];
                    // Each stored sample is placed in the power column for a moment so
                    // GetLoadPercent scales it, and the real power is put back afterwards.
                    for (Int32 i = 0; i < GraphData.Length; i++)
                    {
                        INVVAWattP[bidex, 7] = GraphData[i] / 10;
                        InvBox[BoxIndexOfInv[bidex]].GraphWatt(i, GetLoadPercent(bidex));
                    }
                    INVVAWattP[bidex, 7] = RealPower;
                }
                if (InvLossCnt[bidex] < 8)
                {
                    InvBox[BoxIndexOfInv[bidex]].UpState((Byte)INVVAWattP[bidex, 0],
                                StateTitle[(Byte)INVVAWattP[bidex, 0]]);
                }
                else
                {
                    InvBox[BoxIndexOfInv[bidex]].UpState(2, "");
                }
                for (Int32 i = 0; i < 4; i++)
                {
                    // Row 7 shows the fault code as text: below 24 as prefix plus code+99,
                    // otherwise ErrorTitle[code−23]. Example: code 25 shows entry 2.
                    if (InvShowParIndex[bidex, i] == 7)
                    {
                        if (INVVAWattP[bidex, 8] < 24)
                        {
                            InvBox[BoxIndexOfInv[bidex]].UpInvV(i + 1,
                                ErrorTitle[0]+(INVVAWattP[bidex, 8] + 99).ToString());
                        }
                        else
                        {
                            InvBox[BoxIndexOfInv[bidex]].UpInvV(i + 1,
                                ErrorTitle[(Int32)INVVAWattP[bidex, 8] - 23]);
                        }
                    }
                    else if (InvShowParIndex[bidex, i] + 2 < 16)
                    {
                        // Other rows show column row+1 of the live values, matching the
                        // InverterTitle layout.
                        InvBox[BoxIndexOfInv[bidex]].UpInvV(i + 1,
                            INVVAWattP[bidex, InvShowParIndex[bidex, i] + 1].ToString());
                    }
                }                
                if (mySystemTime.Hour < 24)
                {
                    // Slot (hour×60+minute)/8: 13:30 gives 810/8 = 101.
                    InvBox[BoxIndexOfInv[bidex]].GraphWatt((mySystemTime.Hour * 60 +
                           mySystemTime.Minute) / 8, GetLoadPercent(bidex));
                }
            }
        }
        /// <summary>
        /// Same mapping of ErrorValue to text as for the box values: codes below 24 as prefix plus
        /// code+99, higher codes by table.
        /// </summary>
        private String sGetErrorstring()
        {
            String errS;
            if (ErrorValue[INVNumLast] < 24)
            {
                errS= ErrorTitle[0]+
                    (99 + ErrorValue[INVNumLast]).ToString();
            }
            else
            {
                errS= ErrorTitle[ErrorValue[INVNumLast] - 23];
            }
            return errS;
        }
        /// <summary>
        /// Stores a sample only after a live read at step 65. On a new day of month it creates that
        /// day's store. When a previous day existed, it also clears the graph and rebuilds the
        /// boxes. Errors are logged only when the fault code changes, and code 0 resets the last
        /// logged code.
        /// </summary>
        private void SaveAllData()
        {
            if ((CMDTypeLast != 0x32) || (CMDStepLast != 65))
                return;
            if (DataDayLast[INVNumLast] != System.DateTime.Now.Day)
            {
                if (DataDayLast[INVNumLast] != 0)
                {
                    InitinalWaveArry();
                    NeedUpInvBoxVie = 1;
                }
                DataDayLast[INVNumLast] =(Byte)System.DateTime.Now.Day;
                Data_Class.Data_CheckCreateDataBase(pDatapath, INVSerNO[INVNumLast], (Byte)INVNumLast);
            }
            // Rows go to the table named by the day of month as a number.
            Data_Class.Data_SaveData(pDatapath, INVSerNO[INVNumLast], DataDayLast[INVNumLast].ToString(),
                (Byte)INVNumLast);
            if (INVVAWattP[INVNumLast, 8] == 0)
            {
                ErrorValue[INVNumLast] = 0;
                return;
            }
            if (ErrorValue[INVNumLast] != (Byte)INVVAWattP[INVNumLast, 8])
            {
                ErrorValue[INVNumLast] = (Byte)INVVAWattP[INVNumLast, 8];

                ErrorString[1] = INVSerNO[INVNumLast];
                ErrorString[0] = System.DateTime.Now.ToString();
                ErrorString[2] = sGetErrorstring();
                ErrorString[3] = FaultValue.ToString();
                Data_Class.Data_SaveError(pDatapath, INVSerNO[INVNumLast], (Byte)INVNumLast);
            }
        } 
        
        /// <summary>
        /// Resets the protocol state, every mapping and the per-inverter data, then empties the
        /// tree list, the inverter combo box and the value labels before a new connect.
        /// </summary>
        private void ResetConnect()
        {
            ResetState();
            ResetInvIndexOfBox();
            ResetBoxIndexOfInv();
            ResetInvShowParIndex();
            {
                InverterTree.Nodes[0].Nodes.Clear();
            }
            if (PanelModel == 0)
            {
                if ((bWaveModel == 0) || (bWaveModel == 1))
                {
                    WaveInverterBox.Items.Clear();
                    WaveInverterBox.Text = Panel2Tile[6];
                }
            }

            for (Int32 i = 0; i < cPLableNum; i++)
            {
                PLabel[i, 1].Text = "";
            }
        }

        /// <summary>
        /// Polling starts with 0x31 step 68 broadcast to address 0x7E. Flag 2 also clears the tree
        /// list on the first refresh.
        /// </summary>
        public static void ResetState()
        {
            CMDType = 0x31;
            CMDStep = 68;
            CMDTypeLast = 0;
            CMDStepLast = 0;
            INVNumNow = 0;
            INVNumLast = 0;
            INVNumSel = 0;
            INVNumAll = 0;
            CONectStep = 0;
            CONstepCnt = 0;
            COMFaultCnt = 0;
            SerchAll = 6;
            SerchCnt = 0;
            SerchFast = 0;
            btSerchCnt = 0;
            btReadCnt = 0;
            SetType = 0;
            InvctrolClickI = 0;
            NeedUpInvBoxVie = 2;
            FaultValue = 0;
            bInvBoxNow = 0;
            COMActive_232 = false;
            COMActive_BT = false;
            COMActive_NET = false;
            COMDeviceAdd = 0;
            btCOMDevice = 0;
            // Each connect looks for its Bluetooth radio again.
            btRadio = null;
        }

        /// <summary>
        /// The limits are handed to other forms as bytes; all three fit.
        /// </summary>
        public static Byte GetInvBoxViewMax()
        {
            return cInvBoxViewMax;
        }

        public static Byte GetControlInvN()
        {
            return cControlInvN;
        }

        public static Byte GetInvPermentNum()
        {
            return cInvPermentNum;
        }

        /// <summary>
        /// Marks every box unused and makes each one load its stored graph again when next mapped.
        /// </summary>
        public static void ResetInvIndexOfBox()
        {
            for (Byte i = 0; i < cInvBoxViewMax; i++)
            {
                InvIndexOfBox[i] = 0xff;
                Panel0Ini[i] = false;
            }
        }

        /// <summary>
        /// Clears every per-inverter slot and the Bluetooth state, and sets each device's retry
        /// threshold to 5.
        /// </summary>
        private void ResetBoxIndexOfInv()
        {
            for (Byte i = 0; i < cControlInvN; i++)
            {
                BoxIndexOfInv[i] = 0xff;
                INVSerNO[i] = "";
                DataDayLast[i] = 0;
                INVVAWattP[i, 0] = 0;
                INVVAWattP[i, 8] = 0;
                ErrorValue[i] = 0;
                InvLossCnt[i] = 0;
                btnetInitial[i] = false;
                btConnectFail[i, 0] = 0;
                btConnectFail[i, 1] = 5;
            }

            for (Byte i = 0; i < btBTIndexOfSP.Length; i++)
            {
                btBTIndexOfSP[i] = 255;
            }
            NeedUpInvBoxVie = 1;
        }

        /// <summary>
        /// By default each box shows InverterTitle rows 0, 3, 6 and 11: Vpv1, Vac, Pac and
        /// Eac_today.
        /// </summary>
        private void ResetInvShowParIndex()
        {
            for (Byte i = 0; i < cControlInvN; i++)
            {
                InvShowParIndex[i, 0] = 0;
                InvShowParIndex[i, 1] = 3;
                InvShowParIndex[i, 2] = 6;
                InvShowParIndex[i, 3] = 11;
            }
        }
        #endregion

        /// <summary>
        /// Moves to the next view, 3→0→1→2→3, shows or hides the matching controls, and saves the
        /// new mode unless the registration form is hosted.
        /// </summary>
        private void WaveButton_Click(object sender, EventArgs e)
        {
            if (PanelModel == 3)
            {
                PanelModel = 0;
                pictureBox1.Visible = false;
                pictureBox2.Visible = false;
                bInvBoxNow = 0;
                // Boxes 0–8 are mapped to the first inverters in order, up to the number
                // registered.
                for (Byte i = 0; i < cInvBoxViewMax; i++)
                {
                    Panel0Ini[i] = false;
                    if (i < INVNumAll)
                    {
                        InvIndexOfBox[i] = i;
                        BoxIndexOfInv[i] = i;
                        bInvBoxNow++;
                    }
                }
                NeedUpInvBoxVie = 1;
                InvBoxChanged();
            }
            else if (PanelModel == 0)
            {
                PanelModel = 1;
                for (Int32 i = 0; i < cInvBoxViewMax; i++)
                {
                    this.Controls.Remove(InvBox[i]);
                }
                pictureBox1.Image = global::ShineNET.Properties.Resources.h1;
                pictureBox2.Image = global::ShineNET.Properties.Resources.h2;
                pictureBox1.Visible = true;
                pictureBox2.Visible = true;
                foreach (Control xx in pictureBox1.Controls)
                {
                    xx.Visible = true;
                }
                pictureBox2.Image = global::ShineNET.Properties.Resources.h2;
                // Live modes take the inverter list from the connected inverters and leave the
                // history controls disabled.
                if ((bWaveModel == 0) || (bWaveModel == 1))
                {
                    WaveTypeBox.Enabled = false;
                    dateTimePicker1.Enabled = false;
                    WaveSerch.Enabled = false;
                    WaveInverterBox.Items.Clear();
                    for (Int32 i = 0; i < INVNumAll; i++)
                    {
                        WaveInverterBox.Items.Add(INVSerNO[i]);
                    }
                    if (WaveInverterBox.Items.Count > 0)
                    {
                        WaveInverterBox.SelectedIndex = 0;
                    }
                }
                else
                {
                    dateTimePicker1.Enabled = true;
                    WaveSerch.Enabled = true;
                }
            }
            else if (PanelModel == 1)
            {
                PanelModel = 2;
                pictureBox1.Visible = true;
                pictureBox2.Visible = true;
                dataGridView1.Visible = false;
                foreach (Control xx in pictureBox1.Controls)
                {
                    xx.Visible = false;
                }             
                PainTotalPower();
            }
            else if (PanelModel == 2)
            {
                PanelModel = 3;
                pictureBox1.Visible = false;
                pictureBox2.Visible = false;
                bInvBoxNow = 0;
                gBMP = Properties.Resources._1024768;
                this.BackgroundImage = gBMP;
            }

            if (PanelModel == 3)
            {
                for (Byte i = 0; i < 21; i++)
                {
                    eachLabel[i].Visible = true;
                }
                eachLabel[0].Text = userName + " PV System";
                eachLabel[1].Text = StateTitle[2] + " :";
                eachLabel[3].Text = StateTitle[0] + " :";
                eachLabel[5].Text = StateTitle[1] + " :";
                eachLabel[7].Text = StateTitle[3] + " :";
                eachLabel[9].Text = InverterTitle[2, 0] + " :";
                eachLabel[11].Text = InverterTitle[6, 0] + " :";
                eachLabel[13].Text = InverterTitle[11, 0] + " :";
                eachLabel[15].Text = InverterTitle[12, 0] + " :";
                eachLabel[17].Text = "Reduction CO2 :";
                eachLabel[19].Text = "For Car Run :";
            }
            else
            {
                for (Byte i = 0; i < 21; i++)
                {
                    eachLabel[i].Visible = false;
                }
            }

            // While this form hosts the registration form, the mode is not saved.
            if (IsMdiContainer == false)
            {
                SystemSet.sWriteSetFile();
            }
        }

        /// <summary>
        /// Sets up the panel for the chosen mode. Modes 1, 3 and 4 show the grid. Live modes 0 and
        /// 1 list the connected inverters. History modes 2–4 list folders under InverterData whose
        /// names are ten characters long, the serial length, and only mode 2 enables the range
        /// choice.
        /// </summary>
        private void WaveModelBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            bWaveModel = (Byte)WaveModelBox.SelectedIndex;
            WaveInverterBox.Items.Clear();
            WaveInverterBox.Text = Panel2Tile[6];
            if ((bWaveModel == 1) || (bWaveModel == 3) || (bWaveModel == 4))
            {
                dataGridView1.Visible = true;
                dataGridView1.DataSource =null ;
            }
            else dataGridView1.Visible = false;
            if ((bWaveModel == 0) || (bWaveModel == 1))
            {                
                WaveTypeBox.Enabled = false;
                dateTimePicker1.Enabled = false;
                WaveSerch.Enabled = true;
                for (Int32 i = 0; i < INVNumAll; i++)
                {
                    WaveInverterBox.Items.Insert(i, INVSerNO[i]);
                }
            }
            else
            {
                if (bWaveModel == 2)
                {
                    WaveTypeBox.Enabled = true;
                }
                else
                {
                    WaveTypeBox.Enabled = false;
                }
                dateTimePicker1.Enabled = true;
                WaveSerch.Enabled = true;
                DirectoryInfo di = new DirectoryInfo(pDatapath+ "\\InverterData");
                try
                {
                    DirectoryInfo[] dfs = di.GetDirectories();
                    foreach (DirectoryInfo p in dfs)
                    {
                        if (p.Name.Length == 10)
                        {
                            WaveInverterBox.Items.Add(p.Name.ToString());
                        }
                    }
                }
                catch { }
            }
            if (WaveInverterBox.Items.Count > 0)
            {
                WaveInverterBox.SelectedIndex = 0;
            }
        }

        private void InitinalWaveArry()
        {
            for (Int32 i = 0; i < GraphData.Length; i++)
            {
                GraphData[i] = 0;
            }
        }

        /// <summary>
        /// In live modes, a new choice reloads today's graph and labels; in history modes the value
        /// labels are cleared until Search is pressed.
        /// </summary>
        private void WaveInverterBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (WaveInverterBox.SelectedIndex >= 0)
            {
                bWaveInverter = (Byte)WaveInverterBox.SelectedIndex;
                if (bWaveModel <= 1)
                {
                    InitinalWaveArry();
                    Wave_Class.Graph_TimelyWave(pDatapath, WaveInverterBox.Text, DateTime.Now, ref GraphData,pictureBox2);
                    UpPanelModel1();
                }
                else 
                {
                    for (Int32 i = 0; i < cPLableNum; i++)
                    {
                        PLabel[i, 1].Text = "";
                    }
                }
            }
            else
            {
                bWaveInverter = 0;
                for (Int32 i = 0; i < cPLableNum; i++)
                {
                    PLabel[i, 1].Text = "";
                }
            }
        }

        /// <summary>
        /// Reads the chosen mode, inverter, range and date and draws or loads the matching graph or
        /// table. Live modes use today's date; history modes use the picker date.
        /// </summary>
        private void WaveSerch_Click(object sender, EventArgs e)
        {
            bWaveModel = (Byte)WaveModelBox.SelectedIndex;
            if (WaveInverterBox.SelectedIndex >= 0)
            {
                bWaveInverter = (Byte)WaveInverterBox.SelectedIndex;
            }
            else
            {
                bWaveInverter = 0;
            }
            bWaveType = (Byte)WaveTypeBox.SelectedIndex;
            WaveDateTime = dateTimePicker1.Value;
            InitinalWaveArry();
            if (bWaveModel == 0)
            {
                Wave_Class.Graph_TimelyWave(pDatapath, WaveInverterBox.Text, DateTime.Now, ref GraphData,
                    pictureBox2);
                pictureBox2.Image = gBMP;
            }
            else if (bWaveModel == 1)
            {
                dataGridView1.DataSource= Data_Class.Data_ReadData(pDatapath, WaveInverterBox.Text, DateTime.Now);
            }
            else if (bWaveModel == 2)
            {
                switch (bWaveType)
                {
                    case 0:
                        Wave_Class.Graph_TimelyWave(pDatapath, WaveInverterBox.Text, WaveDateTime, ref GraphData,
                            pictureBox2);
                        break;
                    case 1:
                        Wave_Class.Graph_DaylyWave(pDatapath, WaveInverterBox.Text, WaveDateTime, ref GraphData,
                            pictureBox2);
                        break;
                    case 2:
                        Wave_Class.Graph_MonthlyWave(pDatapath, WaveInverterBox.Text, WaveDateTime, ref GraphData,
                            pictureBox2);
                        break;
                    case 3:
                        Wave_Class.Graph_YearlyWave(pDatapath, WaveInverterBox.Text, WaveDateTime, ref GraphData,
                            pictureBox2);
                        break;
                    default:
                        break;
                }
                pictureBox2.Image = gBMP;
            }
            else if (bWaveModel == 3)
            {
                dataGridView1.DataSource = Data_Class.Data_ReadData(pDatapath,
                        WaveInverterBox.Text, WaveDateTime);
            }
            else if (bWaveModel == 4)
            {
                dataGridView1.DataSource = Data_Class.Data_ReadErrrordata(pDatapath,
                        WaveInverterBox.Text, WaveDateTime);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

       

        /// <summary>
        /// All seven clients share this handler, and it always reads from the client serving the
        /// current device, whichever client raised the event.
        /// </summary>
        private void axBFSerialPortClientX1_OnData(object sender, EventArgs e)
        {
            if (btCOMDevice < btOKDeviceNum)
            {
                CBluetooth.sBTSPPRead(ref btSPClienX[btCOMDevice % cbtSPNum],
                    ref bRSRxBuff,ref wbtRxCnt);
            }
        }

        /// <summary>
        /// Network work runs once per poll cycle: connect if needed, then request data when clients
        /// are present.
        /// </summary>
        private void netThredTread()
        {
            netTryStart();
            if (netServiceStarted)
            {
                if (netClientNum > 0)
                {
                    netReadData();
                }
            }
        }

        private void netReflashPanel()
        {
            netUpdateTree();
        }

        /// <summary>
        /// The service starts once and stays started. The client connect is retried every 21st
        /// cycle.
        /// </summary>
        private void netTryStart()
        {
            if (COMActive_NET)
            {
                if ((NetServiceEnable) && (netServiceStarted == false))
                {
                    netServiceStarted =SystemSet.StartListen();
                }
                if (NetClientEnable)
                {
                    netClientTryCnt++;
                    if (netClientTryCnt > 20)
                    {
                        netClientConned = SystemSet.ClientConnService();
                        netClientTryCnt = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Sends one request to the current client, with the inverter counter padded to three
        /// digits after a fixed prefix. Example: counter 7 sends "007". After the client's inverter
        /// count has been passed, the counter restarts and the next named client slot is chosen.
        /// </summary>
        private void netReadData()
        {
            SystemSet.SeviceSendFunc(netClientCnt, "?#" + netInvCnt.ToString().PadLeft(3, '0'));
            netInvCnt++;
            if (netInvCnt > netInvINVNUM[netClientCnt])
            {
                netInvCnt = 0;
                do
                {
                    netClientCnt++;
                    if (netClientCnt >= cNetNum)
                    {
                        netClientCnt = 0;
                    }
                }
                while (netClientName[netClientCnt] == "");
            }
        }

        /// <summary>
        /// When the number of network clients changes, tree nodes beyond the registered inverters
        /// are removed, and one node is added for each named client.
        /// </summary>
        private void netUpdateTree()
        {
            if (netClientUpCnt != netClientNum)
            {
                while (InverterTree.Nodes[0].Nodes.Count > INVNumAll)
                {
                    InverterTree.Nodes[0].Nodes[InverterTree.Nodes[0].Nodes.Count - 1].Remove();
                }
                for (Int32 i = 0; i < cNetNum; i++)
                {
                    if (netClientName[i] != "")
                    {
                        InverterTree.Nodes[0].Nodes.Add(netClientName[i]);
                        InverterTree.Nodes[0].Nodes[InverterTree.Nodes[0].Nodes.Count - 1].ImageIndex = COMDeviceType;
                    }
                }
                InverterTree.SelectedNode = InverterTree.Nodes[0];
                InverterTree.SelectedNode.ExpandAll();
                netClientUpCnt = netClientNum;
            }

        }
    }
}
