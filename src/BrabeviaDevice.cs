/*
 * Wraps one zkemkeeper CZKEMClass connection to an attendance terminal. Connect stores the machine
 * number, sets the comm key and opens the network link. GetRecordNumber, GetTransactions and
 * CleanAll then pass that stored number to the SDK. GetTransactions loads the device log into the
 * SDK's buffer, then drains it one record at a time into LogTransaction objects.
 */
using System;
using System.Collections.Generic;
using zkemkeeper;

namespace PdksLib
{
    public class BrabeviaDevice
    {
        private CZKEMClass axCZKEM = new CZKEMClass();
        private int machineNumber = 1;

        public bool Connect(String model, int deviceId, String address, int port, String password)
        {
            machineNumber = deviceId;
            int commKey = 0;
            // A password that is not an integer leaves commKey at 0, so the connection is tried
            // with comm key 0.
            Int32.TryParse(password, out commKey);
            axCZKEM.SetCommPassword(commKey);
            return axCZKEM.Connect_Net(address, port);
        }

        public int GetRecordNumber()
        {
            int count = 0;
            // The SDK's return value is not checked, so count stays 0 if the call leaves it unset.
            axCZKEM.GetDeviceStatus(machineNumber, 6, ref count);
            return count;
        }

        public List<LogTransaction> GetTransactions()
        {
            List<LogTransaction> list = new List<LogTransaction>();
            // A failed read returns an empty list rather than an error, so callers cannot tell it
            // from a device with no records.
            if (!axCZKEM.ReadGeneralLogData(machineNumber))
                return list;

            String enrollNumber;
            int verifyMode, inOutMode, year, month, day, hour, minute, second, workCode = 0;
            while (axCZKEM.SSR_GetGeneralLogData(machineNumber, out enrollNumber, out verifyMode, out inOutMode,
                out year, out month, out day, out hour, out minute, out second, ref workCode))
            {
                LogTransaction lg = new LogTransaction();
                lg.machineNumber = machineNumber;
                lg.IndRegID = enrollNumber;
                // The date arrives as separate parts, and an impossible combination (for example
                // month 0) makes this constructor throw, which ends the whole read.
                lg.DateTimeRecord = new DateTime(year, month, day, hour, minute, second);
                list.Add(lg);
            }
            return list;
        }

        public void CleanAll()
        {
            axCZKEM.ClearGLog(machineNumber);
        }

        public void DisConnect()
        {
            axCZKEM.Disconnect();
        }
    }
}
