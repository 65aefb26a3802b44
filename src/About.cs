using System;
using System.Windows.Forms;

namespace ShineNET
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public partial class About : Form
    {
        private String[] FormTitle = { "About Software", "Version", "OK" };

        public About()
        {
            InitializeComponent();
            ShineNetform.LoadFormTitle("About", FormTitle.Length, ref FormTitle);
            this.Text = FormTitle[0];
            NameLabel.Text = Application.ProductName;
            VersionLabel.Text = FormTitle[1] + " " + Application.ProductVersion;
            OKButton.Text = FormTitle[2];
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
