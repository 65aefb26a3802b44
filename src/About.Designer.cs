using System.Windows.Forms;

namespace ShineNET
{
    partial class About
    {
        private Label NameLabel;
        private Label VersionLabel;
        private Button OKButton;

        private void InitializeComponent()
        {
            this.NameLabel = new Label();
            this.VersionLabel = new Label();
            this.OKButton = new Button();
            this.SuspendLayout();
            // 
            // NameLabel
            // 
            this.NameLabel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.NameLabel.Location = new System.Drawing.Point(20, 20);
            this.NameLabel.Size = new System.Drawing.Size(240, 30);
            // 
            // VersionLabel
            // 
            this.VersionLabel.Location = new System.Drawing.Point(20, 60);
            this.VersionLabel.Size = new System.Drawing.Size(240, 20);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(100, 95);
            this.OKButton.Size = new System.Drawing.Size(80, 26);
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // About
            // 
            this.AcceptButton = this.OKButton;
            this.ClientSize = new System.Drawing.Size(280, 135);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.VersionLabel);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
