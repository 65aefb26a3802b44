using System.Windows.Forms;

namespace ShineNET
{
    partial class ShineNetform
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView InverterTree;
        private System.IO.Ports.SerialPort RS232COM1;
        private MainButton.MainButtons mainButtons1;
        private Glass.GlassButton Mainbt4;
        private Glass.GlassButton Mainbt3;
        private Glass.GlassButton Mainbt2;
        private Glass.GlassButton Mainbt1;
        private Glass.GlassButton WaveButton;
        private DataGridView dataGridView1;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private DateTimePicker dateTimePicker1;
        private ComboBox WaveInverterBox;
        private ComboBox WaveTypeBox;
        private ComboBox WaveModelBox;
        private Button WaveSerch;
        private ImageList imageList1;
        private MenuStrip Mainmenu;
        private ToolStripMenuItem Menu0;
        private ToolStripMenuItem Menu00;
        private ToolStripMenuItem Menu01;
        private ToolStripMenuItem Menu010;
        private ToolStripMenuItem Menu011;
        private ToolStripMenuItem Menu012;
        private ToolStripMenuItem Menu013;
        private ToolStripMenuItem Menu014;
        private ToolStripMenuItem Menu02;
        private ToolStripMenuItem Menu1;
        private ToolStripMenuItem Menu10;
        private ToolStripMenuItem Menu11;
        private ToolStripMenuItem Menu2;
        private ToolStripMenuItem Menu20;
        private ToolStripMenuItem Menu21;
        private ToolStripMenuItem Menu3;
        private ToolStripMenuItem Menu30;
        private ToolStripMenuItem Menu31;
        private ToolStripMenuItem Menu015;
        private Label label1;
        private AxBluetoothFrameworkX.AxBFBluetoothDiscoveryX axBFBluetoothDiscoveryX1;
        private AxBluetoothFrameworkX.AxBFSerialPortClientX axBFSerialPortClientX1;
        private NotifyIcon notifyIcon1;
        private AxBluetoothFrameworkX.AxBFSerialPortClientX axBFSerialPortClientX2;
        private AxBluetoothFrameworkX.AxBFSerialPortClientX axBFSerialPortClientX3;
        private AxBluetoothFrameworkX.AxBFSerialPortClientX axBFSerialPortClientX4;
        private AxBluetoothFrameworkX.AxBFSerialPortClientX axBFSerialPortClientX5;
        private AxBluetoothFrameworkX.AxBFSerialPortClientX axBFSerialPortClientX6;
        private AxBluetoothFrameworkX.AxBFSerialPortClientX axBFSerialPortClientX7;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShineNetform));
            this.InverterTree = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.RS232COM1 = new System.IO.Ports.SerialPort(this.components);
            this.Mainbt4 = new Glass.GlassButton();
            this.Mainbt3 = new Glass.GlassButton();
            this.Mainbt2 = new Glass.GlassButton();
            this.Mainbt1 = new Glass.GlassButton();
            this.WaveButton = new Glass.GlassButton();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.WaveInverterBox = new System.Windows.Forms.ComboBox();
            this.WaveTypeBox = new System.Windows.Forms.ComboBox();
            this.WaveModelBox = new System.Windows.Forms.ComboBox();
            this.WaveSerch = new System.Windows.Forms.Button();
            this.Mainmenu = new System.Windows.Forms.MenuStrip();
            this.Menu0 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu00 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu01 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu010 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu011 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu012 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu013 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu014 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu015 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu02 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu1 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu10 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu11 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu2 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu20 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu21 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu3 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu30 = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu31 = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.axBFBluetoothDiscoveryX1 = new AxBluetoothFrameworkX.AxBFBluetoothDiscoveryX();
            this.axBFSerialPortClientX1 = new AxBluetoothFrameworkX.AxBFSerialPortClientX();
            this.mainButtons1 = new MainButton.MainButtons();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.axBFSerialPortClientX2 = new AxBluetoothFrameworkX.AxBFSerialPortClientX();
            this.axBFSerialPortClientX3 = new AxBluetoothFrameworkX.AxBFSerialPortClientX();
            this.axBFSerialPortClientX4 = new AxBluetoothFrameworkX.AxBFSerialPortClientX();
            this.axBFSerialPortClientX5 = new AxBluetoothFrameworkX.AxBFSerialPortClientX();
            this.axBFSerialPortClientX6 = new AxBluetoothFrameworkX.AxBFSerialPortClientX();
            this.axBFSerialPortClientX7 = new AxBluetoothFrameworkX.AxBFSerialPortClientX();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.Mainmenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axBFBluetoothDiscoveryX1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX7)).BeginInit();
            this.SuspendLayout();
            // 
            // InverterTree
            // 
            this.InverterTree.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.InverterTree.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InverterTree.ImageIndex = 0;
            this.InverterTree.ImageList = this.imageList1;
            this.InverterTree.Location = new System.Drawing.Point(5, 84);
            this.InverterTree.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.InverterTree.Name = "InverterTree";
            this.InverterTree.SelectedImageIndex = 0;
            this.InverterTree.Size = new System.Drawing.Size(175, 322);
            this.InverterTree.TabIndex = 3;
            this.InverterTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.InverterTree_NodeMouseDoubleClick);
            this.InverterTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.InverterTree_NodeMouseClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "error.png");
            this.imageList1.Images.SetKeyName(1, "rs232.png");
            this.imageList1.Images.SetKeyName(2, "bt.png");
            this.imageList1.Images.SetKeyName(3, "internet.png");
            // 
            // Mainbt4
            // 
            this.Mainbt4.BackgroundImage = global::ShineNET.Properties.Resources.Inverter;
            this.Mainbt4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Mainbt4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Mainbt4.Location = new System.Drawing.Point(138, 34);
            this.Mainbt4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Mainbt4.Name = "Mainbt4";
            this.Mainbt4.Size = new System.Drawing.Size(37, 40);
            this.Mainbt4.TabIndex = 13;
            this.Mainbt4.Click += new System.EventHandler(this.Mainbt4_Click);
            // 
            // Mainbt3
            // 
            this.Mainbt3.BackgroundImage = global::ShineNET.Properties.Resources.KnobSmart;
            this.Mainbt3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Mainbt3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Mainbt3.Location = new System.Drawing.Point(93, 34);
            this.Mainbt3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Mainbt3.Name = "Mainbt3";
            this.Mainbt3.Size = new System.Drawing.Size(37, 40);
            this.Mainbt3.TabIndex = 12;
            this.Mainbt3.Click += new System.EventHandler(this.Menu00_Click);
            // 
            // Mainbt2
            // 
            this.Mainbt2.BackgroundImage = global::ShineNET.Properties.Resources.Set;
            this.Mainbt2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Mainbt2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Mainbt2.Location = new System.Drawing.Point(49, 34);
            this.Mainbt2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Mainbt2.Name = "Mainbt2";
            this.Mainbt2.Size = new System.Drawing.Size(37, 40);
            this.Mainbt2.TabIndex = 11;
            this.Mainbt2.Click += new System.EventHandler(this.Mainbt2_Click);
            // 
            // Mainbt1
            // 
            this.Mainbt1.BackgroundImage = global::ShineNET.Properties.Resources.Start;
            this.Mainbt1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Mainbt1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Mainbt1.Location = new System.Drawing.Point(5, 34);
            this.Mainbt1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Mainbt1.Name = "Mainbt1";
            this.Mainbt1.Size = new System.Drawing.Size(37, 40);
            this.Mainbt1.TabIndex = 10;
            this.Mainbt1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.Mainbt1.Click += new System.EventHandler(this.Mainbt1_Click);
            // 
            // WaveButton
            // 
            this.WaveButton.BackgroundImage = global::ShineNET.Properties.Resources.Graph;
            this.WaveButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.WaveButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WaveButton.Location = new System.Drawing.Point(181, 34);
            this.WaveButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.WaveButton.Name = "WaveButton";
            this.WaveButton.Size = new System.Drawing.Size(40, 40);
            this.WaveButton.TabIndex = 14;
            this.WaveButton.Click += new System.EventHandler(this.WaveButton_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(432, 394);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(178, 53);
            this.dataGridView1.TabIndex = 15;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ShineNET.Properties.Resources.h1;
            this.pictureBox1.Location = new System.Drawing.Point(199, 84);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(571, 100);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::ShineNET.Properties.Resources.h2;
            this.pictureBox2.Location = new System.Drawing.Point(199, 190);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(571, 119);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 17;
            this.pictureBox2.TabStop = false;
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CalendarMonthBackground = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.dateTimePicker1.CalendarTitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePicker1.Location = new System.Drawing.Point(595, 84);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(119, 21);
            this.dateTimePicker1.TabIndex = 19;
            // 
            // WaveInverterBox
            // 
            this.WaveInverterBox.BackColor = System.Drawing.Color.Silver;
            this.WaveInverterBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.WaveInverterBox.FormattingEnabled = true;
            this.WaveInverterBox.Location = new System.Drawing.Point(315, 84);
            this.WaveInverterBox.Name = "WaveInverterBox";
            this.WaveInverterBox.Size = new System.Drawing.Size(121, 23);
            this.WaveInverterBox.TabIndex = 20;
            this.WaveInverterBox.SelectedIndexChanged += new System.EventHandler(this.WaveInverterBox_SelectedIndexChanged);
            // 
            // WaveTypeBox
            // 
            this.WaveTypeBox.BackColor = System.Drawing.Color.Silver;
            this.WaveTypeBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.WaveTypeBox.FormattingEnabled = true;
            this.WaveTypeBox.Location = new System.Drawing.Point(442, 84);
            this.WaveTypeBox.Name = "WaveTypeBox";
            this.WaveTypeBox.Size = new System.Drawing.Size(147, 23);
            this.WaveTypeBox.TabIndex = 21;
            // 
            // WaveModelBox
            // 
            this.WaveModelBox.BackColor = System.Drawing.Color.Silver;
            this.WaveModelBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.WaveModelBox.FormattingEnabled = true;
            this.WaveModelBox.Location = new System.Drawing.Point(199, 84);
            this.WaveModelBox.Name = "WaveModelBox";
            this.WaveModelBox.Size = new System.Drawing.Size(121, 23);
            this.WaveModelBox.TabIndex = 22;
            this.WaveModelBox.SelectedIndexChanged += new System.EventHandler(this.WaveModelBox_SelectedIndexChanged);
            // 
            // WaveSerch
            // 
            this.WaveSerch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.WaveSerch.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.WaveSerch.FlatAppearance.BorderSize = 0;
            this.WaveSerch.Location = new System.Drawing.Point(707, 84);
            this.WaveSerch.Name = "WaveSerch";
            this.WaveSerch.Size = new System.Drawing.Size(75, 23);
            this.WaveSerch.TabIndex = 23;
            this.WaveSerch.Text = "Serch";
            this.WaveSerch.UseVisualStyleBackColor = false;
            this.WaveSerch.Click += new System.EventHandler(this.WaveSerch_Click);
            // 
            // Mainmenu
            // 
            this.Mainmenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.Mainmenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Mainmenu.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Mainmenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu0,
            this.Menu1,
            this.Menu2,
            this.Menu3});
            this.Mainmenu.Location = new System.Drawing.Point(0, 0);
            this.Mainmenu.Name = "Mainmenu";
            this.Mainmenu.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
            this.Mainmenu.Size = new System.Drawing.Size(830, 24);
            this.Mainmenu.TabIndex = 27;
            this.Mainmenu.Text = "menuStrip1";
            // 
            // Menu0
            // 
            this.Menu0.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu00,
            this.Menu01,
            this.Menu02});
            this.Menu0.Name = "Menu0";
            this.Menu0.Size = new System.Drawing.Size(77, 20);
            this.Menu0.Text = "SoftSysten";
            // 
            // Menu00
            // 
            this.Menu00.Name = "Menu00";
            this.Menu00.Size = new System.Drawing.Size(152, 22);
            this.Menu00.Text = "Communicate";
            this.Menu00.Click += new System.EventHandler(this.Menu00_Click);
            // 
            // Menu01
            // 
            this.Menu01.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu010,
            this.Menu011,
            this.Menu012,
            this.Menu013,
            this.Menu014,
            this.Menu015});
            this.Menu01.Name = "Menu01";
            this.Menu01.Size = new System.Drawing.Size(152, 22);
            this.Menu01.Text = "Language";
            // 
            // Menu010
            // 
            this.Menu010.CheckOnClick = true;
            this.Menu010.Name = "Menu010";
            this.Menu010.Size = new System.Drawing.Size(173, 22);
            this.Menu010.Text = "English";
            // 
            // Menu011
            // 
            this.Menu011.CheckOnClick = true;
            this.Menu011.Name = "Menu011";
            this.Menu011.Size = new System.Drawing.Size(173, 22);
            this.Menu011.Text = "简体中文";
            // 
            // Menu012
            // 
            this.Menu012.CheckOnClick = true;
            this.Menu012.Name = "Menu012";
            this.Menu012.Size = new System.Drawing.Size(173, 22);
            this.Menu012.Text = "Français";
            // 
            // Menu013
            // 
            this.Menu013.CheckOnClick = true;
            this.Menu013.Name = "Menu013";
            this.Menu013.Size = new System.Drawing.Size(173, 22);
            this.Menu013.Text = "Deutsch";
            // 
            // Menu014
            // 
            this.Menu014.CheckOnClick = true;
            this.Menu014.Name = "Menu014";
            this.Menu014.Size = new System.Drawing.Size(173, 22);
            this.Menu014.Text = "Español";
            // 
            // Menu015
            // 
            this.Menu015.CheckOnClick = true;
            this.Menu015.Name = "Menu015";
            this.Menu015.Size = new System.Drawing.Size(173, 22);
            this.Menu015.Text = "Language Italiano";
            // 
            // Menu02
            // 
            this.Menu02.Name = "Menu02";
            this.Menu02.Size = new System.Drawing.Size(152, 22);
            this.Menu02.Text = "Exit";
            this.Menu02.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // Menu1
            // 
            this.Menu1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu10,
            this.Menu11});
            this.Menu1.Name = "Menu1";
            this.Menu1.Size = new System.Drawing.Size(59, 20);
            this.Menu1.Text = "Inverter";
            // 
            // Menu10
            // 
            this.Menu10.Name = "Menu10";
            this.Menu10.Size = new System.Drawing.Size(142, 22);
            this.Menu10.Text = "Connect/Dis";
            this.Menu10.Click += new System.EventHandler(this.Mainbt1_Click);
            // 
            // Menu11
            // 
            this.Menu11.Name = "Menu11";
            this.Menu11.Size = new System.Drawing.Size(142, 22);
            this.Menu11.Text = "Setting";
            this.Menu11.Click += new System.EventHandler(this.Mainbt2_Click);
            // 
            // Menu2
            // 
            this.Menu2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu20,
            this.Menu21});
            this.Menu2.Name = "Menu2";
            this.Menu2.Size = new System.Drawing.Size(51, 20);
            this.Menu2.Text = "Panel";
            // 
            // Menu20
            // 
            this.Menu20.Name = "Menu20";
            this.Menu20.Size = new System.Drawing.Size(150, 22);
            this.Menu20.Text = "ChangePanel";
            this.Menu20.Click += new System.EventHandler(this.WaveButton_Click);
            // 
            // Menu21
            // 
            this.Menu21.Name = "Menu21";
            this.Menu21.Size = new System.Drawing.Size(150, 22);
            this.Menu21.Text = "PanelSet";
            this.Menu21.Click += new System.EventHandler(this.Mainbt4_Click);
            // 
            // Menu3
            // 
            this.Menu3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu30,
            this.Menu31});
            this.Menu3.Name = "Menu3";
            this.Menu3.Size = new System.Drawing.Size(45, 20);
            this.Menu3.Text = "Help";
            // 
            // Menu30
            // 
            this.Menu30.Name = "Menu30";
            this.Menu30.Size = new System.Drawing.Size(161, 22);
            this.Menu30.Text = "Regist Software";
            this.Menu30.Click += new System.EventHandler(this.Menu30_Click);
            // 
            // Menu31
            // 
            this.Menu31.Name = "Menu31";
            this.Menu31.Size = new System.Drawing.Size(161, 22);
            this.Menu31.Text = "About Software";
            this.Menu31.Click += new System.EventHandler(this.Menu31_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(756, 66);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 15);
            this.label1.TabIndex = 28;
            this.label1.Text = "label1";
            // 
            // axBFBluetoothDiscoveryX1
            // 
            this.axBFBluetoothDiscoveryX1.Enabled = true;
            this.axBFBluetoothDiscoveryX1.Location = new System.Drawing.Point(412, 257);
            this.axBFBluetoothDiscoveryX1.Name = "axBFBluetoothDiscoveryX1";
            this.axBFBluetoothDiscoveryX1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBFBluetoothDiscoveryX1.OcxState")));
            this.axBFBluetoothDiscoveryX1.Size = new System.Drawing.Size(24, 24);
            this.axBFBluetoothDiscoveryX1.TabIndex = 29;
            this.axBFBluetoothDiscoveryX1.Visible = false;
            // 
            // axBFSerialPortClientX1
            // 
            this.axBFSerialPortClientX1.Enabled = true;
            this.axBFSerialPortClientX1.Location = new System.Drawing.Point(432, 343);
            this.axBFSerialPortClientX1.Name = "axBFSerialPortClientX1";
            this.axBFSerialPortClientX1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBFSerialPortClientX1.OcxState")));
            this.axBFSerialPortClientX1.Size = new System.Drawing.Size(24, 24);
            this.axBFSerialPortClientX1.TabIndex = 30;
            this.axBFSerialPortClientX1.Visible = false;
            this.axBFSerialPortClientX1.OnData += new System.EventHandler(this.axBFSerialPortClientX1_OnData);
            // 
            // mainButtons1
            // 
            this.mainButtons1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.mainButtons1.Location = new System.Drawing.Point(5, 27);
            this.mainButtons1.Name = "mainButtons1";
            this.mainButtons1.Size = new System.Drawing.Size(782, 34);
            this.mainButtons1.TabIndex = 8;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipText = "ShineNET";
            this.notifyIcon1.BalloonTipTitle = "ShineNET";
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "ShineNET";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.Click += new System.EventHandler(this.notifyIcon1_Click);
            // 
            // axBFSerialPortClientX2
            // 
            this.axBFSerialPortClientX2.Enabled = true;
            this.axBFSerialPortClientX2.Location = new System.Drawing.Point(462, 344);
            this.axBFSerialPortClientX2.Name = "axBFSerialPortClientX2";
            this.axBFSerialPortClientX2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBFSerialPortClientX2.OcxState")));
            this.axBFSerialPortClientX2.Size = new System.Drawing.Size(24, 24);
            this.axBFSerialPortClientX2.TabIndex = 31;
            this.axBFSerialPortClientX2.Visible = false;
            this.axBFSerialPortClientX2.OnData += new System.EventHandler(this.axBFSerialPortClientX1_OnData);
            // 
            // axBFSerialPortClientX3
            // 
            this.axBFSerialPortClientX3.Enabled = true;
            this.axBFSerialPortClientX3.Location = new System.Drawing.Point(523, 344);
            this.axBFSerialPortClientX3.Name = "axBFSerialPortClientX3";
            this.axBFSerialPortClientX3.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBFSerialPortClientX3.OcxState")));
            this.axBFSerialPortClientX3.Size = new System.Drawing.Size(24, 24);
            this.axBFSerialPortClientX3.TabIndex = 32;
            this.axBFSerialPortClientX3.Visible = false;
            this.axBFSerialPortClientX3.OnData += new System.EventHandler(this.axBFSerialPortClientX1_OnData);
            // 
            // axBFSerialPortClientX4
            // 
            this.axBFSerialPortClientX4.Enabled = true;
            this.axBFSerialPortClientX4.Location = new System.Drawing.Point(553, 344);
            this.axBFSerialPortClientX4.Name = "axBFSerialPortClientX4";
            this.axBFSerialPortClientX4.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBFSerialPortClientX4.OcxState")));
            this.axBFSerialPortClientX4.Size = new System.Drawing.Size(24, 24);
            this.axBFSerialPortClientX4.TabIndex = 33;
            this.axBFSerialPortClientX4.Visible = false;
            this.axBFSerialPortClientX4.OnData += new System.EventHandler(this.axBFSerialPortClientX1_OnData);
            // 
            // axBFSerialPortClientX5
            // 
            this.axBFSerialPortClientX5.Enabled = true;
            this.axBFSerialPortClientX5.Location = new System.Drawing.Point(583, 344);
            this.axBFSerialPortClientX5.Name = "axBFSerialPortClientX5";
            this.axBFSerialPortClientX5.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBFSerialPortClientX5.OcxState")));
            this.axBFSerialPortClientX5.Size = new System.Drawing.Size(24, 24);
            this.axBFSerialPortClientX5.TabIndex = 34;
            this.axBFSerialPortClientX5.Visible = false;
            this.axBFSerialPortClientX5.OnData += new System.EventHandler(this.axBFSerialPortClientX1_OnData);
            // 
            // axBFSerialPortClientX6
            // 
            this.axBFSerialPortClientX6.Enabled = true;
            this.axBFSerialPortClientX6.Location = new System.Drawing.Point(613, 344);
            this.axBFSerialPortClientX6.Name = "axBFSerialPortClientX6";
            this.axBFSerialPortClientX6.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBFSerialPortClientX6.OcxState")));
            this.axBFSerialPortClientX6.Size = new System.Drawing.Size(24, 24);
            this.axBFSerialPortClientX6.TabIndex = 35;
            this.axBFSerialPortClientX6.Visible = false;
            this.axBFSerialPortClientX6.OnData += new System.EventHandler(this.axBFSerialPortClientX1_OnData);
            // 
            // axBFSerialPortClientX7
            // 
            this.axBFSerialPortClientX7.Enabled = true;
            this.axBFSerialPortClientX7.Location = new System.Drawing.Point(643, 344);
            this.axBFSerialPortClientX7.Name = "axBFSerialPortClientX7";
            this.axBFSerialPortClientX7.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axBFSerialPortClientX7.OcxState")));
            this.axBFSerialPortClientX7.Size = new System.Drawing.Size(24, 24);
            this.axBFSerialPortClientX7.TabIndex = 36;
            this.axBFSerialPortClientX7.Visible = false;
            this.axBFSerialPortClientX7.OnData += new System.EventHandler(this.axBFSerialPortClientX1_OnData);
            // 
            // ShineNetform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = global::ShineNET.Properties.Resources._1024768;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(830, 489);
            this.Controls.Add(this.axBFSerialPortClientX7);
            this.Controls.Add(this.axBFSerialPortClientX6);
            this.Controls.Add(this.axBFSerialPortClientX5);
            this.Controls.Add(this.axBFSerialPortClientX4);
            this.Controls.Add(this.axBFSerialPortClientX3);
            this.Controls.Add(this.axBFSerialPortClientX2);
            this.Controls.Add(this.axBFSerialPortClientX1);
            this.Controls.Add(this.axBFBluetoothDiscoveryX1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Mainmenu);
            this.Controls.Add(this.WaveSerch);
            this.Controls.Add(this.WaveModelBox);
            this.Controls.Add(this.WaveTypeBox);
            this.Controls.Add(this.WaveInverterBox);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.WaveButton);
            this.Controls.Add(this.Mainbt4);
            this.Controls.Add(this.Mainbt3);
            this.Controls.Add(this.Mainbt2);
            this.Controls.Add(this.Mainbt1);
            this.Controls.Add(this.mainButtons1);
            this.Controls.Add(this.InverterTree);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ShineNetform";
            this.Text = "ShineNET";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.ShineNetform_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ShineNetform_FormClosing);
            this.Resize += new System.EventHandler(this.ShineNetform_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.Mainmenu.ResumeLayout(false);
            this.Mainmenu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axBFBluetoothDiscoveryX1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axBFSerialPortClientX7)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
