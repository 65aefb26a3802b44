/*
 * Draws inverter power and energy charts on the bitmap ShineNetform.gBMP from the monthly Access
 * files under dataDirectory\InverterData\serial. Values are stored times ten as integers and
 * divided by ten again only for the maximum label. A real-time or single-day curve puts readings
 * into 8-minute slots of the day. Daily, monthly and yearly bar charts take the difference between
 * the last and first Eac_total reading in a period. GetDataFiles picks the month or year files by
 * name, the Get_ helpers read their day tables, and Graph_Wave renders the result and records the
 * point count and chart type on ShineNetform.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using ADODB;
using System.Data.OleDb;

namespace ShineNET
{
    class Wave_Class
    {
        /// <summary>
        /// Slots of 8 minutes each.
        /// </summary>
        const int gPointNum = 24 * 60 / 8;//一天180个点，每八分钟一个点
        /// <summary>
        /// 读取实时数据
        /// </summary>
        public static void Graph_RealTimeWave(string DirectorPath,int Pac, ref int[]GraphArry,Control GraphObject)
        {
            int i;

            // Slot is minutes since midnight divided by 8, so 13:45 gives 825 / 8 = 103.
            i = DateTime.Now.Hour * 60 + DateTime.Now.Minute;
            i /= 8;
            
            if ((i > gPointNum) || (i < 0)) return;

            // An empty slot takes the new reading; otherwise the new reading is averaged with the
            // slot's value, so older readings count for less each time.
            if (GraphArry[i] == 0) GraphArry[i] = Pac*10;
            else GraphArry[i] = (GraphArry[i]+Pac*10) / 2;

            // Draws slots 0 to i, so the curve ends at the current time.
            Graph_Wave(true,GraphArry, i + 1, GraphObject);
        }
        /// <summary>
        /// 读取单日数据
        /// </summary>
        public static void Graph_TimelyWave(string dataDirectory, string SrialNo, DateTime GraphDate, ref int[] GraphArry, Control GraphObject)
        {
            string[] filepath;
            string stsql;
            DataTable ratedt;
            int cnt,icell = 0;
            int itmp = 0;
            int lastcell = -1;
            int nowcell = -2;

            //开始读数据
            filepath = GetDataFiles(GetInvPath(dataDirectory, SrialNo), false, GraphDate);
            if (filepath.Length > 0)
            {
                // Rows are read in Id order, so readings in the same slot come next to each other
                // and can be averaged as they arrive.
                stsql = "select TimeNow,Pac from " + GraphDate.Day.ToString() + " Order By Id ASC";
                ratedt = Access_Inverter.MDB_DoSQL(filepath[0],  GraphDate.Day.ToString(),stsql);
                for (cnt = 0; cnt < ratedt.Rows.Count; cnt++)
                {
                    DateTime dt = DateTime.Parse(ratedt.Rows[cnt][0].ToString());
                    nowcell = (dt.Hour * 60 + dt.Minute)/8;

                    //防止数据错误
                    if ((nowcell < gPointNum) && (nowcell >= 0))
                    {
                        // A new slot resets the running sum and count.
                        if (nowcell != lastcell)
                        {
                            lastcell = nowcell;
                            itmp = 0;
                            icell = 0;
                        }
                        itmp += (int)(double.Parse(ratedt.Rows[cnt][1].ToString()) * 10);
                        icell++;
                        // The slot holds the running mean. Example: readings of 100.5 and 99.5
                        // give 1005 + 995 = 2000 over 2, so 1000 is stored.
                        GraphArry[nowcell] = itmp / icell;
                    }
                }
            }

            // With no matching file or rows, lastcell stays -1, so zero points are passed and
            // Graph_Wave draws nothing.
            Graph_Wave(true,GraphArry, lastcell + 1, GraphObject);
        }
        /// <summary>
        /// 读取单月数据
        /// </summary>
        public static void Graph_DaylyWave(string dataDirectory, string SrialNo, DateTime GraphDate, ref int[] GraphArry, Control GraphObject)
        {
            string[] filepath;
            int i;
            string strSQL;
            DataTable ratedt;

            filepath = GetDataFiles(GetInvPath(dataDirectory, SrialNo), false, GraphDate);
            if (filepath.Length > 0)
            {
                // Days 1 to 31 map to GraphArry[0] to GraphArry[30]; missing day tables give 0.
                // When no file exists for the month, the array is drawn as the caller passed it.
                for(i=1;i<32;i++)
                {
                   if(Access_Inverter.MDB_TableIsThere(filepath[0] ,   i.ToString(  )  )   )
                   {
                       strSQL = "select Eac_total from " + i.ToString() + " Order By Id ASC";
                       ratedt = Access_Inverter.MDB_DoSQL(filepath[0], i.ToString(), strSQL);
                       if (ratedt.Rows.Count > 0)
                       {
                           // The day's energy is the last Eac_total minus the first, times ten.
                           // Example: 1520.3 and 1535.8 give 15358 - 15203 = 155, shown as 15.5.
                           GraphArry[i - 1] = (int)(double.Parse(ratedt.Rows[ratedt.Rows.Count-1][0].ToString())*10) - (int)(double.Parse(ratedt.Rows[0][0].ToString())*10);
                       }
                       else GraphArry[i - 1] = 0;
                       // A negative difference is shown as zero.
                       if( GraphArry[i - 1] <0) GraphArry[i - 1] =0;

                   }
                   else GraphArry[i - 1] =0;
                }
            }

            //显示
            Graph_Wave(false,GraphArry, 31, GraphObject);
        }
        /// <summary>
        /// 读取一年各月数据，按一个月最后一天的总发电量减去第一天的总发电量
        /// </summary>
        public static void Graph_MonthlyWave(string dataDirectory, string SrialNo, DateTime GraphDate, ref int[] GraphArry, Control GraphObject)
        {
            string[] filepath;

            // true selects every monthly file of GraphDate's year, each of which fills one month
            // in Get_12MonthEac.
            filepath = GetDataFiles(GetInvPath(dataDirectory, SrialNo), true, GraphDate);
            Get_12MonthEac(filepath, ref GraphArry);

            //显示
            Graph_Wave(false,GraphArry, 12, GraphObject);
        }
        /// <summary>
        /// 读取年数据
        /// </summary>
        public static void Graph_YearlyWave(string dataDirectory, string SrialNo, DateTime GraphDate, ref int[] GraphArry, Control GraphObject)
        {
            string[] filepath;
            string stsql;
            int i;

            // Each year from GraphStartYer on fills one entry, starting at index 0.
            for (i = ShineNetform.GraphStartYer; i < ShineNetform.GraphStartYer + 29; i++)
            {
                // Only the year of this date is used by the file search.
                stsql = i.ToString() + "-1-1";
                GraphDate = DateTime.Parse(stsql);
                filepath = GetDataFiles(GetInvPath(dataDirectory, SrialNo), true, GraphDate);
                if (filepath.Length < 1) GraphArry[i - ShineNetform.GraphStartYer] = 0;
                else GraphArry[i - ShineNetform.GraphStartYer] = Get_1YearEac(filepath);
            }

            //显示
            Graph_Wave(false,GraphArry, 28, GraphObject);
        }
        /// <summary>
        /// 读取指定年的总发电量
        /// </summary>
        private static int Get_1YearEac(string[] filepath)
        {
            // Spans the year from the first reading of the earliest month file to the last reading
            // of the latest one.
            int mn, mx;

            if (filepath.Length < 1) return 0;
            // The folder lists files in no set order, and unpadded months sort "11" before "3",
            // so the names are put in month order: shorter names first.
            Array.Sort(filepath, (x, y) => x.Length != y.Length ? x.Length - y.Length : String.CompareOrdinal(x, y));
            mn = Get_1MonthMin(filepath[0]);
            mx = Get_1MonthMax(filepath[filepath.Length-1]);

            // When the later reading is lower than the earlier one, the later value itself is
            // returned. With no data, 0 < 65535, so the result is 0.
            if (mx < mn) return mx;
            else return mx - mn;
 
        }
        /// <summary>
        /// 读取月第一天的发电量
        /// </summary>
        private static int Get_1MonthMin(string dataPath)
        {
            string stsql;
            DataTable ratedt;
            int cnt;
            // 65535 is returned when no day table has rows.
            int mintmp = 65535;//设最大值

            // Scans days upward and stops at the first table with rows, taking its first reading
            // in Id order.
            for (cnt = 1; cnt < 32; cnt++)
            {
                if (Access_Inverter.MDB_TableIsThere(dataPath, cnt.ToString()))
                {
                    stsql = "select Eac_total from " + cnt.ToString() + " Order By Id ASC";
                    ratedt = Access_Inverter.MDB_DoSQL(dataPath, cnt.ToString(), stsql);
                    if (ratedt.Rows.Count > 0)
                    {
                        mintmp = (int)(double.Parse(ratedt.Rows[0][0].ToString()) * 10);
                        break;
                    }
                }
            }
            return mintmp;
        }
        /// <summary>
        /// 读取月最后一天的发电量
        /// </summary>
        private static int Get_1MonthMax(string dataPath)
        {
            string stsql;
            DataTable ratedt;
            int cnt;
            int maxtmp = 0;

            // Scans downward from 32 and takes the newest row of the latest day that has data;
            // returns 0 when none has.
            for (cnt = 32; cnt > 0; cnt--)
            {
                if (Access_Inverter.MDB_TableIsThere(dataPath, cnt.ToString()))
                {
                    stsql = "select Eac_total from " + cnt.ToString() + " Order By Id DESC";
                    ratedt = Access_Inverter.MDB_DoSQL(dataPath, cnt.ToString(), stsql);
                    if (ratedt.Rows.Count > 0)
                    {
                        maxtmp = (int)(double.Parse(ratedt.Rows[0][0].ToString()) * 10);
                        break;
                    }
                }
            }
            return maxtmp;
        }
        /// <summary>
        /// 读取指定月的发电量
        /// </summary>
        private static int Get_1MonthEac(string dataPath)
        {
            int mn, mx;

            // With no data, mn is 65535 and mx 0, so the check below returns 0.
            mn = Get_1MonthMin(dataPath);
            mx = Get_1MonthMax(dataPath);

            if (mx < mn) return mx;
            else return mx - mn;
        }
        /// <summary>
        /// 读取一年12个月的发电量
        /// </summary>
        private static void Get_12MonthEac(string[] filepath, ref int[] GraphArry)
        {
            int cnt;
            byte mon;
            string month;

            for (cnt = 0; cnt < filepath.Length; cnt++)
            {
                // Skips the underscore and the four-digit year. Example: a name ending _20243.MDB
                // leaves 3.MDB, then 3 after the dot is cut.
                month = filepath[cnt].Substring(filepath[cnt].LastIndexOf('_')+5);
                month = month.Substring(0, month.LastIndexOf('.'));
                // A name whose month part is not a number throws here; nothing in this class
                // catches it.
                mon = byte.Parse(month);
                if ((mon > 0) || (mon < 12))
                {
                    GraphArry[mon - 1] = Get_1MonthEac(filepath[cnt]);
                }
            }
        }
        /// <summary>
        /// 将序列号换为路径
        /// </summary>
        private static string GetInvPath(string dataDirectory, string SrialNo)
        {
            return dataDirectory + "\\InverterData\\" + SrialNo;
        }
        /// <summary>
        /// 根据最给定的搜索条件，查找出符合条件的文件
        /// </summary>
        private static string[] GetDataFiles(string InvPath, bool YorM, DateTime GraphDate)
        {
            // Returns full paths of the files in InvPath whose names match GraphDate's year (YorM
            // true) or year and month (YorM false); directories are skipped.
            string[] alldir;
            string yearmonth;
            string getdir;

            string[] nulldir = new string[0];

            if (!Directory.Exists(InvPath)) return nulldir;
            //定义数组来存放所有的文件路径
            alldir = Directory.GetFileSystemEntries(InvPath);

            // p counts matches and is also the next write index in alldir. It never passes the
            // element being read, so matches can be packed into the front of the same array.
            int p = 0;

            // Unpadded, as in Data_Class: March 2024 gives 20243 and November 202411.
            if (YorM) yearmonth = GraphDate.Year.ToString();
            else yearmonth = GraphDate.Year.ToString() + GraphDate.Month.ToString();

            // Names too short for serial, "_" and year are skipped. Any other failure makes the
            // whole search return an empty array.
            try
            {
                //循环输出
                foreach (string path in alldir)
                {
                    if (!Directory.Exists(path) && (Path.GetFileName(path).Length >= 15))//如果是文件路径
                    {

                        getdir = Path.GetFileName(path);
                        // Drops the first 11 characters, taken as serial number plus underscore,
                        // leaving year, month and extension.
                        getdir = getdir.Substring(11);

                        if (YorM)
                        {
                            if (getdir.Substring(0, 4) == yearmonth) alldir[p++] = path;
                        }
                        else
                        {
                            // Compares the whole year-month, so a search for 20241 does not match
                            // 202411.
                            if (Path.GetFileNameWithoutExtension(getdir) == yearmonth) alldir[p++] = path;
                        }
                    }
                }
            }
            catch
            {
                p = 0;
            }

            if (p < 1)
            {
                return nulldir;
            }
            // Copies only the packed matches into an array of exactly p entries.
            string[] retdir = new string[p];
            for (int i = 0; i < p; i++)
            {
                retdir[i] = alldir[i];
            }
            return retdir;
        }
        /// <summary>
        /// 画曲线或柱状图
        /// </summary>
        public static bool Graph_Wave(bool gLineQ, int[] gData, int gCount,Control GraphObject)
        {
            // Resets the bitmap to the resource image on every call, so the old chart is cleared
            // even when nothing is drawn.
            ShineNetform.gBMP = Properties.Resources.h2;
            Graphics g = Graphics.FromImage(ShineNetform.gBMP);

            // Set before the point-count check, so the form sees the new count and type even when
            // drawing is skipped.
            ShineNetform.WaveNum = gCount;
            ShineNetform.LineType = gLineQ;

            // Fewer than two points cannot form a line or a useful chart.
            if(gCount<2)
            {
                g.Dispose();
                return false;
            }

            Pen pen1 = new Pen(Color.FromArgb(0, 124, 236), 3);
            Font font = new Font("Arial", 12, FontStyle.Regular);
            String str;
            int w = ShineNetform.gBMP.Width;
            int h = ShineNetform.gBMP.Height;

            int i;
            int Qmax = 0;
            for (i = 0; i < gCount; i++)
            {
                if (gData[i] > Qmax) Qmax = gData[i];
            }

            // A floor of 1 prevents division by zero when every value is zero.
            if (Qmax < 1) Qmax = 1;

            if (gLineQ)//曲线
            {
                Point[] p = new Point[gCount];
                for (i = 0; i < gCount; i++)
                {
                    // X is scaled to the 180 slots of a whole day, so a partial day ends part way
                    // across.
                    p[i].X = w * i / gPointNum;
                    // The largest value reaches 90% of the height. Example: h 200, Qmax 1000,
                    // value 500 gives 200 - 90 = 110.
                    p[i].Y = h - h * 9 * gData[i] / 10/ Qmax;
                }
                GraphicsPath path = new GraphicsPath();
                // Closes the fill area along the baseline 4 pixels above the bottom, from the
                // first to the last point.
                path.AddLine(new Point(0, h - 4), p[0]);
                path.AddLines(p);
                path.AddLine(p[gCount - 1], new Point(p[gCount - 1].X, h - 4));
                g.FillPath(Brushes.SteelBlue, path);
                path.Dispose();

                g.DrawLines(pen1, p);

                g.DrawString("0:00", font, Brushes.White, new PointF(0, h - font.Height - 4));
                g.DrawString("6:00", font, Brushes.White, new PointF(w / 4, h - font.Height - 4));
                g.DrawString("12:00", font, Brushes.White, new PointF(w / 2, h - font.Height - 4));
                g.DrawString("18:00", font, Brushes.White, new PointF(w * 3 / 4, h - font.Height - 4));
                g.DrawString("23:59", font, Brushes.White, new PointF(w - font.Height * 5 / 2, h - font.Height - 4));
                // Curve values are watts times ten.
                str = "Max = " + ((float)Qmax / 10).ToString() + "Watt";
                g.DrawString(str, font, Brushes.White, new PointF(w / 2 - 48, 8));

            }
            else//柱状
            {
                Rectangle[] rec = new Rectangle[gCount];
                for (i = 0; i < gCount; i++)
                {
                    // Bars divide the width evenly by gCount, unlike the curve's fixed 180 slots.
                    rec[i].X = w * i / gCount;
                    rec[i].Y = h - h * 9 * gData[i] / 10 / Qmax;
                    // Every bar reaches down to the same baseline used by the curve.
                    rec[i].Height = h - rec[i].Y - 4;
                    rec[i].Width = w / gCount;
                }

                g.FillRectangles(Brushes.SteelBlue, rec);
                g.DrawRectangles(pen1, rec);

                // 28 is the count passed only by Graph_YearlyWave, so the axis shows years seven
                // apart.
                if (gCount == 28)
                {
                    g.DrawString(ShineNetform.GraphStartYer.ToString(), font, Brushes.White, new PointF(0, h - font.Height - 4));
                    g.DrawString((ShineNetform.GraphStartYer + 7).ToString(), font, Brushes.White, new PointF(w / 4, h - font.Height - 4));
                    g.DrawString((ShineNetform.GraphStartYer + 14).ToString(), font, Brushes.White, new PointF(w / 2, h - font.Height - 4));
                    g.DrawString((ShineNetform.GraphStartYer + 21).ToString(), font, Brushes.White, new PointF(w * 3 / 4, h - font.Height - 4));
                    g.DrawString((ShineNetform.GraphStartYer + 28).ToString(), font, Brushes.White, new PointF(w - font.Height * 5 / 2, h - font.Height - 4));
                }
                else
                {
                    g.DrawString("1", font, Brushes.White, new PointF(0, h - font.Height - 4));
                    // Labels are 1-based positions. Example: 12 bars give 1, 4, 7, 10 and 12; 31
                    // give 1, 8, 16, 24 and 31.
                    g.DrawString((gCount / 4+1).ToString(), font, Brushes.White, new PointF(w / 4, h - font.Height - 4));
                    g.DrawString((gCount /2 +1).ToString(), font, Brushes.White, new PointF(w / 2, h - font.Height - 4));
                    g.DrawString((gCount * 3 /4 +1).ToString(), font, Brushes.White, new PointF(w * 3 / 4, h - font.Height - 4));
                    g.DrawString(gCount.ToString(), font, Brushes.White, new PointF(w - font.Height * 3 / 2, h - font.Height - 4));
                }
                str = "Max = " + ((float)Qmax /10).ToString() + "KWh";
                g.DrawString(str, font, Brushes.White, new PointF(w / 2 - 48, 8));
            }

            // The Graphics is released, but gBMP is kept on ShineNetform for the form to display.
            pen1.Dispose();
            font.Dispose();
            g.Dispose();

            return true;
        }
    }
}
