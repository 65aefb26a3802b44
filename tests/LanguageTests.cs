using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ShineNET.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ChosenLanguageSwitchesTextsAndComesBack()
        {
            App.NewWorkFolder();
            ShineNetform form = App.Start();
            StartTests.PressOK(Application.OpenForms.OfType<RigistForm>().Single(f => f.Owner == form), "Plant A");

            Item(form, "Menu011").PerformClick();
            Assert.Equal("系统", Item(form, "Menu0").Text);
            Assert.Equal("注册成功！", ShineNetform.MessageTitle[3]);
            form.Close();

            ShineNetform.SFLanguage = 0;
            form = App.Start();
            Assert.True(Item(form, "Menu011").Checked);
            Assert.Equal("系统", Item(form, "Menu0").Text);

            Item(form, "Menu010").PerformClick();
            Assert.Equal("SoftSystem", Item(form, "Menu0").Text);
            Assert.Equal("Regist Successful !", ShineNetform.MessageTitle[3]);
            form.Close();
        }

        static ToolStripMenuItem Item(ShineNetform form, string name)
        {
            return (ToolStripMenuItem)typeof(ShineNetform).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }
    }
}
