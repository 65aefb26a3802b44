// Stand-in for inverters on an RS232 bus: answers ShineNET's frames on the device end of a line.
// Usage: mono InverterSim.exe DEVICE_PATH SERIAL POWER[:FAULT[:VALUE]] [SERIAL POWER[:FAULT[:VALUE]] ...]
// One inverter per SERIAL (10 characters) with its output POWER in W (0 to 6000); a FAULT code puts
// it in state 3, and for codes 26 to 32 VALUE is the fault value it reports.
// Example: mono InverterSim.exe /tmp/shinenet/rs0.dev AB12345678 1500 CD12345678 800:30:2650
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace InverterSim
{
    class Inverter
    {
        private Byte[] Serial;
        private Int32 Power;
        private Int32 Fault;
        private Int32 FaultValue;
        public Byte Address;
        // Settings as the 0x32 step 68 reply carries them from byte 7: LCD language 0, LCD contrast 5,
        // then words StartPV 150.0 V, StartTime 60 s, VacMin 180.0 V, VacMax 270.0 V, FacMin 47.50 Hz,
        // FacMax 52.00 Hz, SpecModel 0 and one more word.
        private Byte[] Settings = { 0, 5, 0x05, 0xDC, 0x00, 0x3C, 0x07, 0x08, 0x0A, 0x8C, 0x12, 0x8E, 0x14, 0x50, 0, 0, 0, 0 };
        private Stopwatch RunTime = Stopwatch.StartNew();

        // Fixed identity of the simulated model.
        private const Int32 ModelWord = 0x2124;
        private const Int32 NormalPV = 360;
        private const String Firmware = "S1.07";
        private const String Maker = "InverterSim     ";

        public Inverter(String serial, String power)
        {
            Serial = Encoding.ASCII.GetBytes(serial.PadRight(10).Substring(0, 10));
            String[] p = power.Split(':');
            Power = Int32.Parse(p[0]);
            if (p.Length > 1) Fault = Int32.Parse(p[1]);
            if (p.Length > 2) FaultValue = Int32.Parse(p[2]);
        }

        /// <summary>
        /// The payload this inverter answers the request with, or null when it stays silent.
        /// </summary>
        public Byte[] Answer(Byte[] req)
        {
            Byte addr = req[2];
            Byte type = req[3];
            Byte step = req[4];
            if (type == 0x31)
            {
                if ((step == 68) && (addr == 0x7E))
                {
                    Address = 0;
                    return new Byte[0];
                }
                if ((step == 65) && (addr == 0) && (Address == 0)) return Serial;
                // Step 66 (and the re-address step 0x42, the same value) offers the address in
                // byte 16 to the inverter whose serial is in bytes 6-15.
                if ((step == 66) && (addr == 0) && (req[5] == 11) && SameSerial(req))
                {
                    Address = req[16];
                    return new Byte[] { 0x4F };
                }
                if ((step == 67) && (addr == Address) && (Address > 0)) return new Byte[0];
                return null;
            }
            if ((Address == 0) || (addr != Address)) return null;
            if (type == 0x32) return Read(step);
            if (type == 0x33) return Write(step, req);
            return null;
        }

        private Boolean SameSerial(Byte[] req)
        {
            for (Int32 i = 0; i < 10; i++)
            {
                if (req[6 + i] != Serial[i]) return false;
            }
            return true;
        }

        private Byte[] Read(Byte step)
        {
            Byte[] p;
            Double hours = RunTime.Elapsed.TotalHours;
            switch (step)
            {
                case 65:
                    // Live values, all derived from the output power.
                    p = new Byte[33];
                    p[0] = (Byte)(Fault > 0 ? 3 : 1);
                    Put(p, 7, 3000 + Power / 4, 2);
                    Put(p, 9, 3000 + Power / 4, 2);
                    Put(p, 11, Power * 1000 / 97, 2);
                    Put(p, 13, 2300, 2);
                    Put(p, 15, Power / 23, 2);
                    Put(p, 17, 5000, 2);
                    Put(p, 19, Power * 10, 2);
                    if ((Fault >= 0x1A) && (Fault <= 0x20)) Put(p, 2 * Fault - 31, FaultValue, 2);
                    Put(p, 35, Fault, 2);
                    Put(p, 37, 250 + Power / 10, 2);
                    return p;
                case 66:
                    // Energy in kWh x10 and hours x10, counted from the simulator's start.
                    p = new Byte[19];
                    Int64 epv = (Int64)(Power * 100 / 97 * hours / 100);
                    Int64 eac = (Int64)(Power * hours / 100);
                    Put(p, 7, epv, 2);
                    Put(p, 9, epv, 4);
                    Put(p, 13, eac, 2);
                    Put(p, 15, eac, 4);
                    Put(p, 19, (Int64)(hours * 10), 4);
                    return p;
                case 67:
                    // Rated power x10, normal PV voltage, model word, firmware and maker.
                    p = new Byte[30];
                    Put(p, 7, (Power / 1000 + 1) * 10000, 4);
                    Put(p, 11, NormalPV, 2);
                    Put(p, 13, ModelWord, 2);
                    Encoding.ASCII.GetBytes(Firmware + Maker).CopyTo(p, 15 - 6);
                    return p;
                case 68:
                    p = new Byte[19];
                    Settings.CopyTo(p, 7 - 6);
                    return p;
                default:
                    return null;
            }
        }

        /// <summary>
        /// 0x33 steps 65, 66 and 67 write 2, 4 and 8 setting bytes (LCD, start, grid) at their place
        /// in Settings. The payload is a count byte and that many bytes; a wrong count is refused.
        /// </summary>
        private Byte[] Write(Byte step, Byte[] req)
        {
            if ((step < 65) || (step > 67)) return null;
            Int32 at = (step == 65) ? 0 : (step == 66) ? 2 : 6;
            Int32 size = 2 << (step - 65);
            if ((req[5] != size + 1) || (req[6] != size)) return new Byte[] { 0x4E };
            Array.Copy(req, 7, Settings, at, size);
            return new Byte[] { 0x4F };
        }

        // Writes value big-endian in n bytes at frame byte 'at' (the payload starts at frame byte 6).
        private static void Put(Byte[] p, Int32 at, Int64 value, Int32 n)
        {
            for (Int32 i = n - 1; i >= 0; i--)
            {
                p[at - 6 + i] = (Byte)value;
                value >>= 8;
            }
        }
    }

    class Program
    {
        // Sum of each byte xor its index over the first n bytes; 65535 when 0 or over 65535.
        static UInt16 Sum(Byte[] f, Int32 n)
        {
            UInt32 s = 0;
            for (Int32 i = 0; i < n; i++)
            {
                s += (Byte)(f[i] ^ i);
            }
            return (UInt16)(((s == 0) || (s > 65535)) ? 65535 : s);
        }

        static Byte[] Frame(Byte[] req, Byte addr, Byte[] payload)
        {
            Byte[] f = new Byte[payload.Length + 8];
            f[0] = 0x3F;
            f[1] = 0x23;
            f[2] = addr;
            f[3] = req[3];
            f[4] = req[4];
            f[5] = (Byte)payload.Length;
            payload.CopyTo(f, 6);
            UInt16 s = Sum(f, payload.Length + 6);
            f[payload.Length + 6] = (Byte)(s >> 8);
            f[payload.Length + 7] = (Byte)s;
            return f;
        }

        static void Main(String[] args)
        {
            List<Inverter> bus = new List<Inverter>();
            for (Int32 i = 1; i + 1 < args.Length; i += 2)
            {
                bus.Add(new Inverter(args[i], args[i + 1]));
            }
            FileStream line = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            List<Byte> rx = new List<Byte>();
            Byte[] buf = new Byte[64];
            Int32 n;
            while ((n = line.Read(buf, 0, buf.Length)) > 0)
            {
                for (Int32 i = 0; i < n; i++) rx.Add(buf[i]);
                while (rx.Count >= 8)
                {
                    // A frame starts with 3F 23 and is N+8 bytes long; anything else is skipped
                    // a byte at a time.
                    Int32 len = rx[5] + 8;
                    if ((rx[0] != 0x3F) || (rx[1] != 0x23) || (len > 58))
                    {
                        rx.RemoveAt(0);
                        continue;
                    }
                    if (rx.Count < len) break;
                    Byte[] req = rx.GetRange(0, len).ToArray();
                    if (Sum(req, len - 2) != req[len - 2] * 256 + req[len - 1])
                    {
                        rx.RemoveAt(0);
                        continue;
                    }
                    rx.RemoveRange(0, len);
                    // The bus carries one answer: the first inverter that answers takes the line.
                    foreach (Inverter inv in bus)
                    {
                        Byte[] payload = inv.Answer(req);
                        if (payload == null) continue;
                        Byte[] f = Frame(req, inv.Address, payload);
                        line.Write(f, 0, f.Length);
                        line.Flush();
                        break;
                    }
                }
            }
        }
    }
}
