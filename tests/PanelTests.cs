/*
 * Tests the main form's panels, the history search, the About dialog and the tray icon with exit.
 * Each test starts the form in a new work folder. The search test fills the static live arrays,
 * logs them with SaveAllData, then reads them back through the panel's search.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ShineNET.Tests
{
    public class PanelTests
    {
        [Fact]
        public void GraphButtonCyclesThePanels()
        {
            App.NewWorkFolder();
            ShineNetform form = App.Start();
            Assert.Equal(0, ShineNetform.PanelModel);
            PictureBox graph = (PictureBox)App.Field(form, "pictureBox2");
            Label plantName = ((Label[])App.Field(form, "eachLabel"))[0];
            // The button steps PanelModel 0 → 1 → 2 → 3 and back to 0; the graph box shows for 1
            // and 2, the plant label only for 3.
            foreach (byte next in new byte[] { 1, 2, 3, 0 })
            {
                App.Call(form, "WaveButton_Click", form, EventArgs.Empty);
                Assert.Equal(next, ShineNetform.PanelModel);
                Assert.Equal((next == 1) || (next == 2), graph.Visible);
                Assert.Equal(next == 3, plantName.Visible);
                if (next == 3)
                {
                    // A lifetime energy of 100 kWh.
                    ShineNetform.INVNumAll = 1;
                    ShineNetform.INVVAWattP[0, 13] = 100;
                    App.Call(form, "PainEachPower");
                    Assert.Equal("99 Kg", ((Label[])App.Field(form, "eachLabel"))[18].Text);
                    Assert.Equal("502 Km", ((Label[])App.Field(form, "eachLabel"))[20].Text);
                    ShineNetform.INVNumAll = 0;
                }
            }
            form.Close();
        }

        [Fact]
        public void SearchShowsTheLoggedHistory()
        {
            string dir = App.NewWorkFolder();
            ShineNetform form = App.Start();
            // The data path is set after Start, so SaveAllData writes into this test's folder.
            ShineNetform.pDatapath = dir;
            // A live read of a faulty inverter, logged as the polling logs it.
            ShineNetform.INVSerNO[0] = "AB12345678";
            // The last command 0x32 step 65 makes SaveAllData log a live read for inverter 0.
            ShineNetform.INVNumLast = 0;
            ShineNetform.CMDTypeLast = 0x32;
            ShineNetform.CMDStepLast = 65;
            // Status 3 with 30 in column 8 is what yields the "AC V Outrange" fault row checked
            // below.
            ShineNetform.INVVAWattP[0, 0] = 3;
            ShineNetform.INVVAWattP[0, 7] = 1500;
            ShineNetform.INVVAWattP[0, 8] = 30;
            App.Call(form, "SaveAllData");

            App.Call(form, "WaveButton_Click", form, EventArgs.Empty);
            ComboBox model = (ComboBox)App.Field(form, "WaveModelBox");
            DataGridView table = (DataGridView)App.Field(form, "dataGridView1");
            // Index 3 searches the logged rows, 4 the faults, and 2 the day chart.
            model.SelectedIndex = 3;
            Assert.Equal("AB12345678", ((ComboBox)App.Field(form, "WaveInverterBox")).Text);
            App.Call(form, "WaveSerch_Click", form, EventArgs.Empty);
            Assert.Equal("1500", ((DataTable)table.DataSource).Rows.Cast<DataRow>().Single()["Pac"].ToString());
            model.SelectedIndex = 4;
            App.Call(form, "WaveSerch_Click", form, EventArgs.Empty);
            Assert.Equal("AC V Outrange", ((DataTable)table.DataSource).Rows[0]["FaultType"]);
            model.SelectedIndex = 2;
            App.Call(form, "WaveSerch_Click", form, EventArgs.Empty);
            Assert.True(ShineNetform.LineType);
            // One point per 8 minutes so far today plus one; at 10:00 that is 600 / 8 + 1 = 76.
            Assert.Equal((DateTime.Now.Hour * 60 + DateTime.Now.Minute) / 8 + 1, ShineNetform.WaveNum);
            form.Close();
        }

        [Fact]
        public void AboutOpensAndCloses()
        {
            App.NewWorkFolder();
            ShineNetform form = App.Start();
            App.Call(form, "Menu31_Click", form, EventArgs.Empty);
            About about = Application.OpenForms.OfType<About>().Single();
            App.Call(about, "OKButton_Click", about, EventArgs.Empty);
            Assert.True(about.IsDisposed);
            form.Close();
        }

        [Fact]
        public void TrayClickHidesAndShowsAndExitStopsPolling()
        {
            App.NewWorkFolder();
            ShineNetform form = App.Start();
            App.Call(form, "notifyIcon1_Click", form, EventArgs.Empty);
            Assert.False(form.Visible);
            App.Call(form, "notifyIcon1_Click", form, EventArgs.Empty);
            Assert.True(form.Visible);
            // The polling thread is running right after Start, with no connect pressed.
            Thread polling = (Thread)App.Field(App.Field(form, "COMThredObj"), "rs232Thread");
            Assert.True(polling.IsAlive);
            // Exit both stops the thread and disposes the form, so no Close follows.
            App.Call(form, "exitToolStripMenuItem_Click", form, EventArgs.Empty);
            Assert.False(polling.IsAlive);
            Assert.True(form.IsDisposed);
        }
    }
}
