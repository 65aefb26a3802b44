/*
 * Drives the program's first start end to end. A fresh work folder gives an MDI main window with a
 * registration form it owns. An empty name is refused and the form stays open. A real name is
 * accepted, written to ShineNETsys.ini and shown in the title, and a second start reads it back
 * without asking again.
 */
using System;
using System.IO;
using System.Linq;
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

            // Cleared so the second start can only get the name from the saved ini, not from the
            // static value left by the first run.
            ShineNetform.userName = null;
            form = App.Start();
            Assert.DoesNotContain(Application.OpenForms.OfType<RigistForm>(), f => f.Owner == form);
            Assert.Equal("ShineNet--Plant A", form.Text);
            form.Close();
        }

        /// <summary>
        /// Types the name and presses OK through the form's handler; gives the message it shows.
        /// </summary>
        internal static string PressOK(RigistForm rig, string name)
        {
            ((TextBox)App.Field(rig, "NameBox")).Text = name;
            return App.Answer(() => App.Call(rig, "OKButton_Click", null, EventArgs.Empty)).Single();
        }
    }
}
