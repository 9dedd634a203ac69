// Stand-in for the ZKTeco terminal and its SDK (zkemkeeper, a Windows COM device), with only the
// members that PdksLib.BrabeviaDevice calls. The device's attendance log is the text file
// ADDRESS_PORT.txt in the program's folder (for example 127.0.0.1_4370.txt), one record a line:
// CardNo,yyyy-MM-dd HH:mm:ss. Connect_Net fails where that file is missing; ClearGLog empties it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace zkemkeeper
{
    public class CZKEMClass
    {
        private string logFile = null;
        private Queue<string> records = new Queue<string>();

        public bool SetCommPassword(int CommKey)
        {
            return true;
        }

        public bool Connect_Net(string IPAdd, int Portl)
        {
            logFile = AppDomain.CurrentDomain.BaseDirectory + IPAdd + "_" + Portl + ".txt";
            return File.Exists(logFile);
        }

        public bool GetDeviceStatus(int dwMachineNumber, int dwStatus, ref int dwValue)
        {
            if (dwStatus != 6) // 6: the number of attendance records
                return false;
            dwValue = ReadLog().Count;
            return true;
        }

        public bool ReadGeneralLogData(int dwMachineNumber)
        {
            records = new Queue<string>(ReadLog());
            return records.Count > 0;
        }

        public bool SSR_GetGeneralLogData(int dwMachineNumber, out string dwEnrollNumber, out int dwVerifyMode, out int dwInOutMode,
            out int dwYear, out int dwMonth, out int dwDay, out int dwHour, out int dwMinute, out int dwSecond, ref int dwWorkCode)
        {
            dwEnrollNumber = "";
            dwVerifyMode = dwInOutMode = dwYear = dwMonth = dwDay = dwHour = dwMinute = dwSecond = 0;
            if (records.Count == 0)
                return false;

            string[] parts = records.Dequeue().Split(',');
            DateTime t = DateTime.ParseExact(parts[1].Trim(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            dwEnrollNumber = parts[0].Trim();
            dwVerifyMode = 1;
            dwYear = t.Year;
            dwMonth = t.Month;
            dwDay = t.Day;
            dwHour = t.Hour;
            dwMinute = t.Minute;
            dwSecond = t.Second;
            return true;
        }

        public bool ClearGLog(int dwMachineNumber)
        {
            File.WriteAllText(logFile, "");
            return true;
        }

        public void Disconnect()
        {
            logFile = null;
        }

        private List<string> ReadLog()
        {
            List<string> lines = new List<string>();
            foreach (string line in File.ReadAllLines(logFile))
            {
                if (line.Trim().Length > 0)
                    lines.Add(line);
            }
            return lines;
        }
    }
}
