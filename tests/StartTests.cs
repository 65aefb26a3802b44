using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ShineNET.Tests
{
    public class StartTests
    {
        [Fact]
        public void RegistrationRoundTrip()
        {
            App.NewWorkFolder();
            ShineNetform form = App.Start();
            Assert.True(form.IsMdiContainer);
            RigistForm rig = Application.OpenForms.OfType<RigistForm>().Single(f => f.Owner == form);

            Assert.Equal("Value Outrang !", PressOK(rig, ""));
            Assert.True(rig.Visible);
            Assert.True(form.IsMdiContainer);

            Assert.Equal("Regist Successful !", PressOK(rig, "Plant A"));
            Assert.False(rig.Visible);
            Assert.False(form.IsMdiContainer);
            Assert.Equal("ShineNet--Plant A", form.Text);
            Assert.Contains("Plant A", File.ReadAllText("ShineNETsys.ini"));
            form.Close();

            ShineNetform.userName = null;
            form = App.Start();
            Assert.DoesNotContain(Application.OpenForms.OfType<RigistForm>(), f => f.Owner == form);
            Assert.Equal("ShineNet--Plant A", form.Text);
            form.Close();
        }

        /// <summary>
        /// Types the name and presses OK through the form's handler. A timer reads and closes the
        /// modal message box; its text is returned.
        /// </summary>
        internal static string PressOK(RigistForm rig, string name)
        {
            BindingFlags priv = BindingFlags.Instance | BindingFlags.NonPublic;
            ((TextBox)typeof(RigistForm).GetField("NameBox", priv).GetValue(rig)).Text = name;
            string shown = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                timer.Stop();
                shown = (String)box.GetType().GetField("msgbox_text", priv).GetValue(box);
                box.Close();
            };
            timer.Start();
            App.Call(rig, "OKButton_Click", null, EventArgs.Empty);
            timer.Dispose();
            return shown;
        }
    }
}
