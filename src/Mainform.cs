using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShineNET
{
    /// <summary>
    /// Settings of the inverter ShineNetform.INVNumSel names when the form opens: its identity and
    /// INVSettP 0-7 in three groups. A group's Set button hands the group to the polling thread,
    /// which writes it with a 0x33 frame and reads the settings again.
    /// </summary>
    public class Mainform : Form
    {
        // Wire form of INVSettP 0-7: 0 for one byte, else the factor of a word sent high byte
        // first, the inverse of the 0x32 step 68 decoding in UpRx32.
        private static readonly Int32[] SetScale = { 0, 0, 10, 1, 10, 10, 100, 100 };
        // First setting and number of settings of each group. Group g goes out as 0x33 step 65+g.
        private static readonly Int32[] GroupFirst = { 0, 2, 4 };
        private static readonly Int32[] GroupCount = { 2, 2, 4 };

        private String[] FormTitle = { "Inverter Setting", "Serial NO:", "Model:", "Firmware:", "Manufacturer:",
             "LCD", "Start", "Grid", "LCD Language", "LCD Contrast", "StartPV(V)", "StartTime(S)",
             "VacMin(V)", "VacMax(V)", "FacMin(Hz)", "FacMax(Hz)", "Set" };

        private Int32 InvNum;
        private Double[] ShownSettP = new Double[8];

        private System.ComponentModel.IContainer components;
        private Timer RefreshTimer;
        private Label[] InfoLabel = new Label[4];
        private TextBox[] SetBox = new TextBox[8];
        private Button[] SetButton = new Button[3];

        public Mainform()
        {
            InvNum = ShineNetform.INVNumSel;
            ShineNetform.LoadFormTitle("Mainform", FormTitle.Length, ref FormTitle);
            InitializeComponent();
            // NaN differs from every value, so the first refresh fills all boxes.
            for (Int32 i = 0; i < 8; i++)
            {
                ShownSettP[i] = Double.NaN;
            }
            RefreshTimer_Tick(this, EventArgs.Empty);
        }

        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            InfoLabel[0].Text = ShineNetform.INVSerNO[InvNum];
            InfoLabel[1].Text = ShineNetform.GetModel(ShineNetform.INVVaNvKm[InvNum, 2]);
            InfoLabel[2].Text = ShineNetform.INVFwMf[InvNum, 0];
            InfoLabel[3].Text = ShineNetform.INVFwMf[InvNum, 1];
            // A box is rewritten only when a settings read brought another value, so an entry
            // being typed stays until then.
            for (Int32 i = 0; i < 8; i++)
            {
                if (ShineNetform.INVSettP[InvNum, i] != ShownSettP[i])
                {
                    ShownSettP[i] = ShineNetform.INVSettP[InvNum, i];
                    SetBox[i].Text = ShownSettP[i].ToString();
                }
            }
        }

        private void SetButton_Click(object sender, EventArgs e)
        {
            if (!SetGroup(Array.IndexOf(SetButton, sender)))
            {
                MessageBox.Show(ShineNetform.MessageTitle[2], ShineNetform.MessageTitle[7]);
            }
        }

        /// <summary>
        /// Puts group g in SINVSettP (byte count, then the bytes) and makes it pending as SetType
        /// 65+g for this form's inverter. For example VacMin 180, VacMax 270.5, FacMin 47.5 and
        /// FacMax 52 give 8, 07 08, 0A 91, 12 8E, 14 50 with step 67. Returns false, sending
        /// nothing, when a value isn't a number or doesn't fit its field after scaling.
        /// </summary>
        private Boolean SetGroup(Int32 g)
        {
            Byte[] setBytes = new Byte[9];
            Int32 n = 0;
            for (Int32 i = GroupFirst[g]; i < GroupFirst[g] + GroupCount[g]; i++)
            {
                Double v;
                if (!Double.TryParse(SetBox[i].Text, out v)) return false;
                v = Math.Round(v * Math.Max(SetScale[i], 1));
                if (!((v >= 0) && (v <= ((SetScale[i] == 0) ? 255 : 65535)))) return false;
                if (SetScale[i] > 0)
                {
                    setBytes[++n] = (Byte)((Int32)v / 256);
                }
                setBytes[++n] = (Byte)((Int32)v % 256);
            }
            setBytes[0] = (Byte)n;
            setBytes.CopyTo(ShineNetform.SINVSettP, 0);
            ShineNetform.INVNumSel = InvNum;
            ShineNetform.SetType = (Byte)(65 + g);
            return true;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.RefreshTimer = new Timer(this.components);
            this.SuspendLayout();
            for (Int32 i = 0; i < 4; i++)
            {
                Label caption = new Label();
                caption.Location = new Point(12, 12 + i * 22);
                caption.Size = new Size(110, 20);
                caption.Text = FormTitle[1 + i];
                this.Controls.Add(caption);
                InfoLabel[i] = new Label();
                InfoLabel[i].Location = new Point(125, 12 + i * 22);
                InfoLabel[i].Size = new Size(200, 20);
                this.Controls.Add(InfoLabel[i]);
            }
            Int32 top = 104;
            for (Int32 g = 0; g < 3; g++)
            {
                GroupBox group = new GroupBox();
                group.Location = new Point(12, top);
                group.Size = new Size(316, 28 + GroupCount[g] * 28);
                group.Text = FormTitle[5 + g];
                for (Int32 r = 0; r < GroupCount[g]; r++)
                {
                    Int32 i = GroupFirst[g] + r;
                    Label caption = new Label();
                    caption.Location = new Point(10, 22 + r * 28);
                    caption.Size = new Size(110, 20);
                    caption.Text = FormTitle[8 + i];
                    group.Controls.Add(caption);
                    SetBox[i] = new TextBox();
                    SetBox[i].Location = new Point(125, 20 + r * 28);
                    SetBox[i].Size = new Size(90, 20);
                    group.Controls.Add(SetBox[i]);
                }
                SetButton[g] = new Button();
                SetButton[g].Location = new Point(228, 18);
                SetButton[g].Size = new Size(75, 24);
                SetButton[g].Text = FormTitle[16];
                SetButton[g].Click += new EventHandler(this.SetButton_Click);
                group.Controls.Add(SetButton[g]);
                this.Controls.Add(group);
                top += group.Height + 8;
            }
            this.RefreshTimer.Interval = 1000;
            this.RefreshTimer.Tick += new EventHandler(this.RefreshTimer_Tick);
            this.RefreshTimer.Enabled = true;
            this.ClientSize = new Size(340, top + 4);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Text = FormTitle[0];
            this.ResumeLayout(false);
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
