/*
 * Small field-only types: MontlyLimit pairs an id with a TimeSpan, YillikIzinData holds three
 * groups of int fields all starting at zero, and PDW wraps a list of PDWData.
 */
using System;
using System.Collections.Generic;

namespace Brabevia
{
    public class MontlyLimit
    {

        public string MesaiId;
        public TimeSpan Sure;
    }

    public class YillikIzinData
    {
        public int FarkliYillikIzin = 0;
        public int IzinYilBaslangic1 = 0;
        public int IzinYilBitis1 = 0;
        public int IzinYilSure1 = 0;
        public int IzinYilBaslangic2 = 0;
        public int IzinYilBitis2 = 0;
        public int IzinYilSure2 = 0;
        public int IzinYilBaslangic3 = 0;
        public int IzinYilBitis3 = 0;
        public int IzinYilSure3 = 0;
    }

    public class PDWData
    {
        public string MesaiId;
        /// <summary>
        /// Sure here is a DateTime, whereas MontlyLimit's field of the same name is a TimeSpan.
        /// </summary>
        public DateTime Sure;
    }


    public class PDW
    {
        /// <summary>
        /// Created empty with each PDW.
        /// </summary>
        public List<PDWData> Datalist = new List<PDWData>();
    }
}
