/*
 * Checks the main window's tile view by writing inverter readings straight into ShineNetform's
 * static arrays and calling its private RefreshInterFace through App. StartWithInverter builds the
 * shared starting point, and each test changes it from there. Later steps raise INVNumAll and
 * CONectStep together, request a rebuild, or change the chosen readings through the InverterAll
 * dialog. Each change shows only after the next RefreshInterFace.
 */
using System;
using System.Linq;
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
            // These statics persist between tests, so the count is cleared before Start runs.
            ShineNetform.INVNumAll = 0;
            App.NewWorkFolder();
            ShineNetform form = App.Start();
            // Restores the default reading choices. TileShowsPolledInverter expects these to be
            // Vpv1, Vac, Pac and Eac_today, taken from indices 1, 4, 7 and 12.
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

        [Fact]
        public void TileShowsPolledInverter()
        {
            ShineNetform form = StartWithInverter();
            InverterCtr tile = form.Controls.OfType<InverterCtr>().Single();
            Assert.Equal("AB12345678", ((string[])App.Field(tile, "sValue"))[0]);
            Assert.Equal("Normal", App.Field(tile, "sState"));
            Assert.Equal(new[] { "Vpv1=250.5 V", "Vac=230.1 V", "Pac=1500 W", "Eac_today=7.5 KWh" },
                Enumerable.Range(0, 4).Select(i => (string)App.Call(tile, "ReadingLine", i)));
            // Slot in iWatt for the current time, one slot per 8 minutes of the day: at 14:30, (14
            // * 60 + 30) / 8 = 108.
            int x = (DateTime.Now.Hour * 60 + DateTime.Now.Minute) / 8;
            Assert.Equal(50, ((int[])App.Field(tile, "iWatt"))[x]);
            form.Close();
        }

        [Fact]
        public void TilesRebuildWithMoreThanNineInverters()
        {
            ShineNetform form = StartWithInverter();
            // Each pass adds one inverter. For example, n = 2 puts serial AB12345671 in slot 1 and
            // sets CONectStep to 0x82, keeping it at 0x80 plus the count as set for the first
            // inverter.
            for (byte n = 2; n <= 10; n++)
            {
                ShineNetform.INVNumAll = n;
                ShineNetform.INVSerNO[n - 1] = "AB1234567" + (n - 1);
                ShineNetform.CONectStep = (byte)(0x80 + n);
                App.Call(form, "RefreshInterFace");
            }
            // A language change asks for the tiles to be rebuilt.
            ((ToolStripMenuItem)App.Field(form, "Menu010")).PerformClick();
            App.Call(form, "RefreshInterFace");
            Assert.Equal(0, ShineNetform.NeedUpInvBoxVie);
            // Ten inverters are known, but the rebuilt view holds nine tiles, and the rebuild
            // request has been consumed.
            Assert.Equal(9, form.Controls.OfType<InverterCtr>().Count());
            form.Close();
        }

        [Fact]
        public void DoubleClickedTileTakesReadingsChosenInInverterAll()
        {
            ShineNetform form = StartWithInverter();
            InverterCtr tile = form.Controls.OfType<InverterCtr>().Single();
            App.Call(tile, "OnDoubleClick", EventArgs.Empty);
            InverterAll dialog = Application.OpenForms.OfType<InverterAll>().Single();
            Assert.Equal(3, ((ComboBox[])App.Field(dialog, "ParBox"))[1].SelectedIndex);
            ((ComboBox[])App.Field(dialog, "ParBox"))[0].SelectedIndex = 8;
            App.Call(dialog, "OKbt_Click", null, EventArgs.Empty);
            // Choice 8 in the first box is stored for the first reading slot and a text refresh is
            // flagged. The next refresh then shows the 35.5 stored at INVVAWattP[0, 9].
            Assert.Equal(8, ShineNetform.InvShowParIndex[0, 0]);
            Assert.Equal(1, ShineNetform.NeedUpInvBoxTex);

            App.Call(form, "RefreshInterFace");
            Assert.Equal("Temperature=35.5 ℃", App.Call(tile, "ReadingLine", 0));
            form.Close();
        }
    }
}
