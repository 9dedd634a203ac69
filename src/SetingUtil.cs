/*
 * Loads application settings from the "AppSeting" table of BrabeviaSvr.DB into a SetingInfo and
 * stores single settings back. Each setting is a row keyed by the AppSeting column, with its text
 * in AppValue. GetSeting opens the database, reads each key through Getvalue or GetvalueInt and
 * then closes it. AddUpdate works on a db handle that the caller owns.
 */
using System;

namespace Brabevia
{
    class SetingUtil
    {
        public static void GetSeting(SetingInfo SI)
        {
            SQLiteDb db = new SQLiteDb("BrabeviaSvr.DB", "AppSeting");

            // TryParse leaves 0 in the field when the value is missing or not numeric, e.g. "abc"
            // gives 0.
            Int32.TryParse(Getvalue(db, "aktarimType"), out SI.aktarimType);
            // Only the exact text "1" gives true; "", "0" or "true" give false.
            SI.yedekAl  =  Getvalue(db, "yedekAl") == "1";
            SI.uiSkin  = Getvalue(db, "uiSkin");
            SI.gridFilitre = GetvalueInt(db, "gridFilitre");
            Int32.TryParse(Getvalue(db, "txtFormatType"), out SI.txtFormatType);
            SI.txtFormatDeseni = Getvalue(db, "txtFormatDeseni");
            SI.txtFile = Getvalue(db, "txtFile");
            SI.txtBakupFile = Getvalue(db, "txtBakupFile");
            SI.dosyaEkle = Getvalue(db, "dosyaEkle") == "1";
            SI.DbProvider = Getvalue(db, "DbProvider");
            SI.ConnectionString = Getvalue(db, "ConnectionString");
            SI.TableInsert = Getvalue(db, "TableInsert");
            SI.CompanyId = Getvalue(db, "CompanyId");
            db.Close();

        }

        private static string Quote(String value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        public static string Getvalue(SQLiteDb db, String param)
        {
            String s = ""; 
             
            // A missing key yields "" rather than an error.
            db.Get("AppSeting='" + Quote(param) + "'");
            if (db.FoundCount > 0)
                s = db.GetItem("AppValue");
            else
                s = "";
            
            return s;
        }
      
        public static int GetvalueInt(SQLiteDb db, String param)
        {
            String s = ""; 
            db.Get("AppSeting='" + Quote(param) + "'");
            if (db.FoundCount > 0)
                 s = db.GetItem("AppValue");
             else
             s = "";
            int i = 0; 
            // "12" gives 12, while "" or "x" give 0.
            Int32.TryParse(s, out i); 
            return i;
        }


        public static void AddUpdate(SQLiteDb db, String param, String value)
        {
            // The lookup decides whether AddUpdate calls Add, when no row has the key, or Update,
            // when a row is found.
            db.Get("AppSeting='" + Quote(param) + "'");
            bool yeni = true;
            if (db.FoundCount > 0)
            {
                yeni = false;
            }

            db.SetItem("AppSeting", param);
            db.SetItem("AppValue", value);
            if (yeni)
                db.Add();
            else
                db.Update();
            
        }

    }
}
