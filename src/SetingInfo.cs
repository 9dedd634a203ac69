/*
 * Plain holder of public settings fields with no logic. Unset fields keep the language defaults:
 * 0, false or null.
 */
using System;

namespace Brabevia
{
    public class SetingInfo
    {
        public int aktarimType;
        public bool yedekAl;
        public String uiSkin;
        public int gridFilitre;
        public int txtFormatType;
        public String txtFormatDeseni;
        public String txtFile;
        public String txtBakupFile;
        public bool dosyaEkle;
        public String DbProvider;
        public String ConnectionString;
        public String TableInsert;
        public String CompanyId;
    }
}
