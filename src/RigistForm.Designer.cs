using System.Windows.Forms;

namespace ShineNET
{
    partial class RigistForm
    {
        private Label NameLabel;
        private Label CodeLabel;
        private Label TypeLabel;
        private TextBox NameBox;
        private TextBox CodeBox;
        private TextBox TypeBox;
        private Button OKButton;

        private void InitializeComponent()
        {
            this.NameLabel = new Label();
            this.CodeLabel = new Label();
            this.TypeLabel = new Label();
            this.NameBox = new TextBox();
            this.CodeBox = new TextBox();
            this.TypeBox = new TextBox();
            this.OKButton = new Button();
            this.SuspendLayout();
            // 
            // NameLabel, CodeLabel, TypeLabel
            // 
            this.NameLabel.Location = new System.Drawing.Point(15, 20);
            this.NameLabel.Size = new System.Drawing.Size(110, 20);
            this.CodeLabel.Location = new System.Drawing.Point(15, 55);
            this.CodeLabel.Size = new System.Drawing.Size(110, 20);
            this.TypeLabel.Location = new System.Drawing.Point(15, 90);
            this.TypeLabel.Size = new System.Drawing.Size(110, 20);
            // 
            // NameBox, CodeBox, TypeBox
            // 
            this.NameBox.Location = new System.Drawing.Point(130, 17);
            this.NameBox.Size = new System.Drawing.Size(170, 20);
            this.CodeBox.Location = new System.Drawing.Point(130, 52);
            this.CodeBox.Size = new System.Drawing.Size(170, 20);
            this.TypeBox.Location = new System.Drawing.Point(130, 87);
            this.TypeBox.Size = new System.Drawing.Size(170, 20);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(120, 125);
            this.OKButton.Size = new System.Drawing.Size(80, 26);
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // RigistForm
            // 
            this.AcceptButton = this.OKButton;
            this.ClientSize = new System.Drawing.Size(320, 165);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.CodeLabel);
            this.Controls.Add(this.TypeLabel);
            this.Controls.Add(this.NameBox);
            this.Controls.Add(this.CodeBox);
            this.Controls.Add(this.TypeBox);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
