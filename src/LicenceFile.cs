/*
 * Field-only classes for licence details and per-application entries, with no behaviour of their
 * own.
 */
using System;

namespace Brabevia
{
    public class LicenceInfo
    {
        public String Serial;
        public String Sahibi;
        public String Tarih;
        public String SonTarih;
        public String LicenceKey;
        public String Uygulama;
        /// <summary>
        /// Ten slots, each false until set; an index outside 0 to 9 throws.
        /// </summary>
        public bool[] Moduller = new bool[10];
         public bool FileLoaded=false;
        public bool LicenceOk = false;

    }

    public class LicenceAppsInfo
    {
        public String Uygulama;
        public int gecerli;
    }
}
