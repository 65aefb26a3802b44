/*
 * Tests logging to monthly .MDB files and the history charts computed from them. Run calls the
 * program's internal Data_Class and Wave_Class statics by reflection. Reading sets inverter 0's
 * static live values, which the save and insert calls then log. The first test saves two reads and
 * a fault and reads them back. The second writes day tables directly and checks the day, daily,
 * monthly and yearly chart arrays.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ShineNET.Tests
{
    public class DatabaseTests
    {
        // Data_Class and Wave_Class are internal to the program.
        static object Run(string cls, string method, params object[] args)
        {
            // GetMethod with no flags finds only public methods, and the null target means only
            // static ones can be invoked.
            return typeof(ShineNetform).Assembly.GetType("ShineNET." + cls).GetMethod(method).Invoke(null, args);
        }

        // Leaves inverter 0's live values as a 0x32 step 65 read would: Pac (column 8) and Eac_total (column 14).
        static void Reading(string serial, double pac, double eacTotal)
        {
            ShineNetform.INVSerNO[0] = serial;
            ShineNetform.INVVAWattP[0, 0] = 1;
            ShineNetform.INVVAWattP[0, 7] = pac;
            ShineNetform.INVVAWattP[0, 13] = eacTotal;
        }

        [Fact]
        public void LiveReadsAndFaultsAreLoggedAndReadBackNewestFirst()
        {
            string data = App.NewWorkFolder();
            DateTime now = DateTime.Now;
            Reading("A123456789", 1500, 812.5);
            ShineNetform.INVSettP[0, 2] = 150;
            // Creates this month's file for the serial before anything is saved into it.
            Assert.True((bool)Run("Data_Class", "Data_CheckCreateDataBase", data, "A123456789", (byte)0));
            Assert.True((bool)Run("Data_Class", "Data_SaveData", data, "A123456789", now.Day.ToString(), (byte)0));
            Reading("A123456789", 1620, 812.7);
            // A long time with a two-digit hour and AM/PM takes 11 characters.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The finally below restores the culture, so only the second save sees the
            // 11-character time.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US") { DateTimeFormat = { LongTimePattern = "hh:mm:ss tt" } };
            try
            {
                Assert.True((bool)Run("Data_Class", "Data_SaveData", data, "A123456789", now.Day.ToString(), (byte)0));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // Fields in order: time, serial, fault type and fault value, as read back at
            // FaultType.
            ShineNetform.ErrorString = new string[] { now.ToString(), "A123456789", "Isolation Fault", "27" };
            Assert.True((bool)Run("Data_Class", "Data_SaveError", data, "A123456789", (byte)0));

            // Year and month are joined unpadded, so March 2020 gives 20203.
            string file = data + "\\InverterData\\A123456789\\A123456789_" + now.Year + now.Month + ".MDB";
            Assert.True(File.Exists(Path.Combine(data, "InverterData", "A123456789", "A123456789_" + now.Year + now.Month + ".MDB")));
            // Table "0" holds the settings; StartPV reads back as the text "150" set in
            // INVSettP[0, 2].
            Assert.Equal("150", Access_Inverter.MDB_ReadDataByColumns(file, "0", new string[] { "StartPV" }).Rows[0][0]);
            DataTable day = (DataTable)Run("Data_Class", "Data_ReadData", data, "A123456789", now);
            // Rows come back newest first, so the second read's 1620 precedes 1500.
            Assert.Equal(new object[] { 1620.0, 1500.0 }, new object[] { day.Rows[0]["Pac"], day.Rows[1]["Pac"] });
            Assert.Equal(812.7, day.Rows[0]["Eac_total"]);
            DataTable faults = (DataTable)Run("Data_Class", "Data_ReadErrrordata", data, "A123456789", now);
            Assert.Equal("Isolation Fault", faults.Rows[0]["FaultType"]);

            // A month without a file reads as empty and, as with Jet, the file is not made.
            Assert.Equal(0, ((DataTable)Run("Data_Class", "Data_ReadData", data, "A123456789", now.AddYears(-1))).Rows.Count);
            // Only this month's file exists after reading a year earlier.
            Assert.Single(Directory.GetFiles(Path.Combine(data, "InverterData", "A123456789")));
        }

        [Fact]
        public void HistoryChartsComputeEnergyFromTheMonthFiles()
        {
            string data = App.NewWorkFolder();
            string dir = data + "\\InverterData\\B123456789\\B123456789_";
            // Day tables with Eac_total as logged: March 2020 days 1 and 2, November 2020 day 5, June 2021 day 10.
            object[,] log = { { "20203", "1", 100.0 }, { "20203", "1", 102.5 }, { "20203", "2", 102.5 }, { "20203", "2", 110.0 },
                { "202011", "5", 200.0 }, { "202011", "5", 203.0 }, { "20216", "10", 300.0 }, { "20216", "10", 304.5 } };
            for (int i = 0; i < log.GetLength(0); i++)
            {
                string file = dir + log[i, 0] + ".MDB";
                Directory.CreateDirectory(Path.GetDirectoryName(file.Replace('\\', '/')));
                if (!File.Exists(file)) Assert.True(Access_Inverter.MDB_CreateMDBDataBase(file));
                if (!Access_Inverter.MDB_TableIsThere(file, (string)log[i, 1])) Access_Inverter.MDB_CreateMDBTable(file, (string)log[i, 1], 0, 16);
                // Pac alternates 100 and 300 by row; Eac_total comes from the log's third column.
                Reading("B123456789", 100 + 200 * (i % 2), (double)log[i, 2]);
                Assert.True(Access_Inverter.MDB_InsertData(file, (string)log[i, 1], 0, 16, 0));
            }

            int[] day = new int[182], days = new int[32], months = new int[32], years = new int[32];
            PictureBox box = new PictureBox();
            DateTime march = new DateTime(2020, 3, 1);
            Run("Wave_Class", "Graph_TimelyWave", data, "B123456789", march, day, box);
            // One slot per 8 minutes of the day; at 13:20 this gives 800 / 8 = 100.
            int slot = (DateTime.Now.Hour * 60 + DateTime.Now.Minute) / 8;
            Assert.Equal(2000, day[slot]);
            Run("Wave_Class", "Graph_DaylyWave", data, "B123456789", march, days, box);
            // Per day as tenths of kWh: day 1 is 102.5 − 100 = 2.5 → 25, day 2 is 110 − 102.5 =
            // 7.5 → 75, and day 3 has no table → 0.
            Assert.Equal(new int[] { 25, 75, 0 }, new int[] { days[0], days[1], days[2] });
            Run("Wave_Class", "Graph_MonthlyWave", data, "B123456789", march, months, box);
            // March (index 2) sums its days, 2.5 + 7.5 = 10 → 100; November (index 10) is 203 −
            // 200 = 3 → 30.
            Assert.Equal(new int[] { 100, 30 }, new int[] { months[2], months[10] });
            ShineNetform.GraphStartYer = 2019;
            Run("Wave_Class", "Graph_YearlyWave", data, "B123456789", march, years, box);
            // Indexes start at GraphStartYer. The 2020 value 1030 is 203 − 100, so it spans the
            // gap between March and November rather than summing months (13); 2021 is 304.5 − 300
            // → 45.
            Assert.Equal(new int[] { 0, 1030, 45, 0 }, new int[] { years[0], years[1], years[2], years[3] });
            Assert.Equal(28, ShineNetform.WaveNum);
        }
    }
}
