using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using InverterView;
using Xunit;

namespace ShineNET.Tests
{
    public class TileTests
    {
        // Starts the program in tile view and leaves one inverter as a live read (0x32 step 65) does.
        private static ShineNetform StartWithInverter()
        {
            ShineNetform.INVNumAll = 0;
            App.NewWorkFolder();
            ShineNetform form = App.Start();
            App.Call(form, "ResetInvShowParIndex");
            ShineNetform.INVNumAll = 1;
            ShineNetform.INVSerNO[0] = "AB12345678";
            ShineNetform.CONectStep = 0x81;
            ShineNetform.INVNumLast = 0;
            ShineNetform.CMDTypeLast = 0x32;
            ShineNetform.CMDStepLast = 65;
            // One missed reply before: the read is shown but not logged (logging has its own test).
            ShineNetform.COMFaultCnt = 1;
            ShineNetform.INVVaNvKm[0, 0] = 3000;
            ShineNetform.INVVAWattP[0, 0] = 1;
            ShineNetform.INVVAWattP[0, 1] = 250.5;
            ShineNetform.INVVAWattP[0, 4] = 230.1;
            ShineNetform.INVVAWattP[0, 7] = 1500;
            ShineNetform.INVVAWattP[0, 12] = 7.5;
            ShineNetform.INVVAWattP[0, 9] = 35.5;
            App.Call(form, "RefreshInterFace");
            return form;
        }

        private static object Field(object tile, string name)
        {
            return tile.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tile);
        }

        [Fact]
        public void TileShowsPolledInverter()
        {
            ShineNetform form = StartWithInverter();
            InverterCtr tile = form.Controls.OfType<InverterCtr>().Single();
            Assert.Equal("AB12345678", ((string[])Field(tile, "sValue"))[0]);
            Assert.Equal("Normal", Field(tile, "sState"));
            Assert.Equal(new[] { "Vpv1=250.5 V", "Vac=230.1 V", "Pac=1500 W", "Eac_today=7.5 KWh" },
                Enumerable.Range(0, 4).Select(i => (string)App.Call(tile, "ReadingLine", i)));
            int x = (DateTime.Now.Hour * 60 + DateTime.Now.Minute) / 8;
            Assert.Equal(50, ((int[])Field(tile, "iWatt"))[x]);
            form.Close();
        }

        [Fact]
        public void DoubleClickedTileTakesReadingsChosenInInverterAll()
        {
            ShineNetform form = StartWithInverter();
            InverterCtr tile = form.Controls.OfType<InverterCtr>().Single();
            App.Call(tile, "OnDoubleClick", EventArgs.Empty);
            InverterAll dialog = Application.OpenForms.OfType<InverterAll>().Single();
            Assert.Equal(3, ((ComboBox[])Field(dialog, "ParBox"))[1].SelectedIndex);
            ((ComboBox[])Field(dialog, "ParBox"))[0].SelectedIndex = 8;
            App.Call(dialog, "OKbt_Click", null, EventArgs.Empty);
            Assert.Equal(8, ShineNetform.InvShowParIndex[0, 0]);
            Assert.Equal(1, ShineNetform.NeedUpInvBoxTex);

            App.Call(form, "RefreshInterFace");
            Assert.Equal("Temperature=35.5 ℃", App.Call(tile, "ReadingLine", 0));
            form.Close();
        }
    }
}
