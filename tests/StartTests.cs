using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ShineNET.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartShowsRegistration()
        {
            App.NewWorkFolder();
            ShineNetform form = App.Start();
            Assert.True(form.IsMdiContainer);
            Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is RigistForm);
            form.Close();
        }
    }
}
