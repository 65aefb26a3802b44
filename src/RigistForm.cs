using System;
using System.Windows.Forms;
using InvSystemSet;

namespace ShineNET
{
    /// <summary>
    /// Takes the user name, code and type. The main form has set IsMdiContainer before it opens
    /// this form, and gets its normal window and title back on OK. The code is stored as typed:
    /// there is no key to check it against.
    /// </summary>
    public partial class RigistForm : Form
    {
        private String[] FormTitle = { "Regist Software", "User Name", "User Code", "User Type", "OK" };

        public RigistForm(ShineNetform mainform)
        {
            InitializeComponent();
            this.Owner = mainform;

            ShineNetform.LoadFormTitle("RigistForm", FormTitle.Length, ref FormTitle);
            this.Text = FormTitle[0];
            NameLabel.Text = FormTitle[1];
            CodeLabel.Text = FormTitle[2];
            TypeLabel.Text = FormTitle[3];
            OKButton.Text = FormTitle[4];

            NameBox.Text = ShineNetform.userName;
            CodeBox.Text = ShineNetform.userCode;
            TypeBox.Text = ShineNetform.userType;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            if (NameBox.Text.Trim() == "")
            {
                MessageBox.Show(ShineNetform.MessageTitle[2], ShineNetform.MessageTitle[7]);
                return;
            }
            ShineNetform.userName = NameBox.Text.Trim();
            ShineNetform.userCode = CodeBox.Text;
            ShineNetform.userType = TypeBox.Text;
            SystemSet.sWriteSetFile();
            MessageBox.Show(ShineNetform.MessageTitle[3], ShineNetform.MessageTitle[7]);

            Owner.IsMdiContainer = false;
            Owner.Text = "ShineNet--" + ShineNetform.userName;
            this.Close();
        }
    }
}
