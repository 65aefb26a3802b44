/*
 * Keeps inverter records in one Access database per serial number and month, at
 * dataDirectory\InverterData\serial\serial_YearMonth.MDB. The month is not zero-padded, so March
 * 2024 gives serial_20243.MDB. Inside each file, day tables are named by day number, table "0"
 * gets one row per database check, and "Error" holds error rows. All table work goes through
 * Access_Inverter. Writers build the path from the current date, while the readers build it from
 * the date they are given.
 */
using System;
using System.Data;
using System.IO;
using ADODB;
using System.Data.OleDb;
using System.Windows.Forms;

namespace ShineNET
{
    class Data_Class
    {
        /// <summary>
        /// 建立数据日志目录
        /// </summary>
        public static bool Systen_CreatDirectory(string sDirection)
        {
            // An existing directory counts as success. CreateDirectory also creates any missing
            // parent folders.
            if (Directory.Exists(sDirection)) return true;
            else
            {
                try
                {
                    Directory.CreateDirectory(sDirection);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// 判断日志文件是否存在
        /// </summary>
        public static bool Systen_FileCheck(string sPath)
        {
            if (File.Exists(sPath)) return true;
            return false;
        }
        /// <summary>
        /// 将序列号转为文件路径
        /// </summary>
        public static string DirectoryToPath(string dataDirectory, string SeriaNo)
        {
            // Uses DateTime.Now, so every write goes to the current month's file whatever date the
            // caller has in mind.
            return dataDirectory + "\\InverterData\\" + SeriaNo + "\\" + SeriaNo + "_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + ".MDB";
        }
        /// <summary>
        /// 数据库检查，不存在则建立
        /// </summary>
        public static bool Data_CheckCreateDataBase(string dataDirectory, string SeriaNo, byte InverNO)
        {
            string FilePath;
            int pos;

            FilePath = DirectoryToPath(dataDirectory, SeriaNo);

            // The file and its folder must exist before any table check below can run.
            if (!File.Exists(FilePath))
            {
                // The text before the last backslash is the serial number's folder.
                pos = FilePath.LastIndexOf("\\");
                if (!Systen_CreatDirectory(FilePath.Substring(0, pos))) return false;
                if (!Access_Inverter.MDB_CreateMDBDataBase(FilePath)) return false;
            }

            //建立默认数据库
            if (!Access_Inverter.MDB_TableIsThere(FilePath, "0")) Access_Inverter.MDB_CreateMDBTable(FilePath, "0", 1, 16);
            // The results for table "0" are ignored, and a row is added to it on every call.
            Access_Inverter.MDB_InsertData(FilePath, "0", 1, 16, InverNO);
            //建立当天数据表
            if (!Access_Inverter.MDB_TableIsThere(FilePath, DateTime.Now.Day.ToString()))
            {
                // Day tables get GetInvPermentNum() columns, as in Data_CheckCreateDataTable, so
                // both create the same layout.
                return Access_Inverter.MDB_CreateMDBTable(FilePath, DateTime.Now.Day.ToString(), 0, ShineNetform.GetInvPermentNum());
            }
            else return true;
        }
        /// <summary>
        /// 当前表检查，不存在则建立
        /// </summary>
        public static bool Data_CheckCreateDataTable(string dataDirectory, string SeriaNo, string tableName)
        {
            string FilePath;

            FilePath = DirectoryToPath(dataDirectory, SeriaNo);
            // Assumes the month's database file already exists, as made by
            // Data_CheckCreateDataBase.
            if (Access_Inverter.MDB_TableIsThere(FilePath, tableName)) return true;
            return Access_Inverter.MDB_CreateMDBTable(FilePath, tableName, 0, ShineNetform.GetInvPermentNum());
        }
        public static bool Data_CheckCreateErrorTable(string dataDirectory, string SeriaNo)
        {
            string FilePath;

            FilePath = DirectoryToPath(dataDirectory, SeriaNo);
            if (Access_Inverter.MDB_TableIsThere(FilePath, "Error")) return true;
            // The Error table uses the same 2 and 4 arguments as the insert in Data_SaveError, so
            // the two must be changed together.
            return Access_Inverter.MDB_CreateMDBTable(FilePath, "Error", 2, 4);
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        public static bool Data_SaveData(string dataDirectory, string SeriaNo, string DayToday, byte InverNO)
        {
            string FilePath;

            FilePath = DirectoryToPath(dataDirectory, SeriaNo);

            // DayToday names the day table to write into, which should already exist through
            // Data_CheckCreateDataTable.
            return Access_Inverter.MDB_InsertData(FilePath, DayToday, 0, ShineNetform.GetInvPermentNum(), InverNO);
        }
         public static bool Data_SaveError(string dataDirectory, string SeriaNo, byte InverNO)
        {
            string FilePath;
            FilePath = DirectoryToPath(dataDirectory, SeriaNo);

            // The result is ignored; a failed table creation shows up as a failed insert.
            Data_CheckCreateErrorTable(dataDirectory, SeriaNo);
            return Access_Inverter.MDB_InsertData(FilePath, "Error", 2, 4, InverNO);
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        public static DataTable Data_ReadData(string dataDirectory, string SeriaNo, DateTime DataDate)
        {
            string FilePath;
           
            // Repeats the DirectoryToPath format with the given date instead of today, so reading
            // past months works.
            FilePath = dataDirectory + "\\InverterData\\" + SeriaNo + "\\" + SeriaNo + "_" + DataDate.Year.ToString() + DataDate.Month.ToString() + ".MDB";
            return Access_Inverter.MDB_ReadTableData(FilePath, DataDate.Day.ToString());
        }
        public static DataTable Data_ReadErrrordata(string dataDirectory, string SeriaNo, DateTime DataDate)
        {
            string FilePath;

            FilePath = dataDirectory + "\\InverterData\\" + SeriaNo + "\\" + SeriaNo + "_" + DataDate.Year.ToString() + DataDate.Month.ToString() + ".MDB";
           
            // Error rows for the whole month of DataDate are returned, not only that day's.
            return Access_Inverter.MDB_ReadTableData(FilePath, "Error");
        }
        
    }
}
