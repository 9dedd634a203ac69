/*
 * Plain data record that BrabeviaDevice.GetTransactions fills for each log entry read.
 */
using System;

namespace PdksLib
{
    public class LogTransaction
    {
        public int machineNumber;
        public String IndRegID;
        public DateTime DateTimeRecord;
    }
}
