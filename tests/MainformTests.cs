using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ShineNET.Tests
{
    public class MainformTests
    {
        // Mainform for inverter 0 showing the simulator's settings, as after a settings read.
        static Mainform Open()
        {
            Double[] settings = { 0, 5, 150, 60, 180, 270, 47.5, 52 };
            for (Int32 i = 0; i < 8; i++) ShineNetform.INVSettP[0, i] = settings[i];
            ShineNetform.INVNumSel = 0;
            ShineNetform.SetType = 0;
            Mainform form = new Mainform();
            form.Show();
            return form;
        }

        // The group's text boxes and its Set button, as the user sees them.
        static TextBox Box(Form form, Int32 group, Int32 row)
        {
            return form.Controls.OfType<GroupBox>().ElementAt(group).Controls.OfType<TextBox>().ElementAt(row);
        }

        static void ClickSet(Form form, Int32 group)
        {
            Button set = form.Controls.OfType<GroupBox>().ElementAt(group).Controls.OfType<Button>().First();
            App.Call(form, "SetButton_Click", set, EventArgs.Empty);
        }

        // Clicks Set and gives the text of the message box it shows, closing the box.
        static String MessageOfSet(Form form, Int32 group)
        {
            String text = null;
            Timer closer = new Timer();
            closer.Interval = 200;
            closer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == ShineNetform.MessageTitle[7]);
                if (box == null) return;
                text = (String)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                box.Close();
            };
            closer.Start();
            ClickSet(form, group);
            closer.Dispose();
            return text;
        }

        [Fact]
        public void SetSendsTheGroupInTheSettingsLayout()
        {
            Mainform form = Open();
            Box(form, 2, 1).Text = "270.5";
            ClickSet(form, 2);
            Assert.Equal(67, ShineNetform.SetType);
            Assert.Equal(new Byte[] { 8, 0x07, 0x08, 0x0A, 0x91, 0x12, 0x8E, 0x14, 0x50 }, ShineNetform.SINVSettP.Take(9));
            Box(form, 0, 1).Text = "7";
            ClickSet(form, 0);
            Assert.Equal(65, ShineNetform.SetType);
            Assert.Equal(new Byte[] { 2, 0, 7 }, ShineNetform.SINVSettP.Take(3));
            form.Close();
        }

        [Fact]
        public void EntryOutOfRangeIsNotSent()
        {
            Mainform form = Open();
            Box(form, 0, 1).Text = "256";
            Assert.Equal("Value Outrang !", MessageOfSet(form, 0));
            Box(form, 2, 3).Text = "5x";
            Assert.Equal("Value Outrang !", MessageOfSet(form, 2));
            Assert.Equal(0, ShineNetform.SetType);
            form.Close();
        }
    }
}
