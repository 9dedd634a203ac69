/*
 * Reads company settings from the Company table into a CompanyData object, and offers two queries
 * that return Company rows as DataTables. Get opens a GLDocument on the Company table with the
 * shared connection string and selects the record by CompanyId. It copies plain columns with
 * GetItem or GetItemInt, then uses FieldUtil to parse many more settings out of the single
 * EkAlanlar text column. Each method closes its GLDocument before returning.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Resources;

namespace Brabevia
{
    public class CompanyInfo
    {
        /// <summary>
        /// Builds a CompanyData for the given Id. The GetL call on CompanyId comes before every
        /// GetItem read, and Close comes only after the last read, so a new setting belongs between
        /// the two.
        /// </summary>
        public static CompanyData Get(string Id)
        {
            CompanyData cd = new CompanyData();
            // The table name and TopClass.SI.ConnectionString are passed in here, so
            // ConnectionString must be set before Get runs, as Main does at startup.
            GLDocument gld = new GLDocument("Company", TopClass.SI.ConnectionString);
            gld.GetL("CompanyId", Id);

            cd.Unvan = gld.GetItem("Unvan");
            cd.KisaUnvan = gld.GetItem("KisaUnvan");

            cd.CompanyNo = gld.GetItem("CompanyNo");
            cd.Adres1 = gld.GetItem("Adres1");
            cd.Adres2 = gld.GetItem("Adres2");
            cd.Adres3 = gld.GetItem("Adres3");
            cd.Sehir = gld.GetItem("Sehir");
            cd.PostaKodu = gld.GetItem("PostaKodu");
            cd.Eposta1 = gld.GetItem("Eposta1");
            cd.Eposta2 = gld.GetItem("Eposta2");

            cd.Telefon1 = gld.GetItem("Telefon1");
            cd.Telefon2 = gld.GetItem("Telefon2");
            cd.Telefon3 = gld.GetItem("Telefon3");

            cd.Fax = gld.GetItem("Fax");

            cd.Web = gld.GetItem("Web");

            cd.SmtpHost = gld.GetItem("SmtpHost");
            cd.SmtpPort = gld.GetItem("SmtpPort");

            cd.EmailHesabi = gld.GetItem("EmailHesabi");
            cd.EmailSifre = gld.GetItem("EmailSifre");

            cd.Themes = gld.GetItem("Themes");
            cd.Dil = gld.GetItemInt("Dil");

            cd.UcretlendirmeGecerli = gld.GetItemInt("UcretlendirmeGecerli"); 
            cd.MaxCalismaSaati = gld.GetItemInt("MaxCalismaSaati");
            cd.MinFarklilikZamani = gld.GetItemInt("MinFarklilikZamani");
            cd.AyUzunlugu = gld.GetItemInt("AyUzunlugu");

            cd.YillikIzinKodu = gld.GetItemInt("YillikIzinKodu");
            cd.IzinYilBaslangic1 = gld.GetItemInt("IzinYilBaslangic1");
            cd.IzinYilBitis1 = gld.GetItemInt("IzinYilBitis1");
            cd.IzinYilSure1 = gld.GetItemInt("IzinYilSure1");

            cd.IzinYilBaslangic2 = gld.GetItemInt("IzinYilBaslangic2");
            cd.IzinYilBitis2 = gld.GetItemInt("IzinYilBitis2");
            cd.IzinYilSure2 = gld.GetItemInt("IzinYilSure2");

            cd.IzinYilBaslangic3 = gld.GetItemInt("IzinYilBaslangic3");
            cd.IzinYilBitis3 = gld.GetItemInt("IzinYilBitis3");
            cd.IzinYilSure3 = gld.GetItemInt("IzinYilSure3");

            cd.RenkDevamsiz = gld.GetItem("RenkDevamsiz");
            cd.RenkErkenCikma = gld.GetItem("RenkErkenCikma");
            cd.RenkGecGelme = gld.GetItem("RenkGecGelme");

            cd.LogTransaction = gld.GetItemInt("LogTransaction");
            cd.LogError = gld.GetItemInt("LogError");

            cd.HareketYonlendirmeTip = gld.GetItemInt("HareketYonlendirmeTip");
            cd.HareketYonlendirme = gld.GetItemInt("HareketYonlendirme");
            cd.HareketDegisimBelirt = gld.GetItemInt("HareketDegisimBelirt");
            cd.HareketdeResim = gld.GetItemInt("HareketdeResim");

            cd.OzelAlanBaslik1 = gld.GetItem("OzelAlanBaslik1");
            cd.OzelAlanBaslik2 = gld.GetItem("OzelAlanBaslik2");
            cd.OzelAlanBaslik3 = gld.GetItem("OzelAlanBaslik3");
            cd.OzelAlanBaslik4 = gld.GetItem("OzelAlanBaslik4");
            cd.OzelAlanBaslik5 = gld.GetItem("OzelAlanBaslik5");
            cd.OzelAlanBaslik6 = gld.GetItem("OzelAlanBaslik6");
            cd.OzelAlanBaslik7 = gld.GetItem("OzelAlanBaslik7");
            cd.OzelAlanBaslik8 = gld.GetItem("OzelAlanBaslik8");
            cd.OzelAlanBaslik9 = gld.GetItem("OzelAlanBaslik9");
            cd.OzelAlanBaslik10 = gld.GetItem("OzelAlanBaslik10");

            cd.PersonelTermYetki = gld.GetItemInt("PersonelTermYetki");

            // EkAlanlar packs many settings into one text value, and each read below pulls one out
            // by name, so adding a setting here needs no new table column. GetInt, GetBool and
            // Datetime are chosen to match the type of each CompanyData member.
            string ek = gld.GetItem("EkAlanlar");
            FieldUtil fu = new FieldUtil();

            cd.HarSilGoster = fu.GetInt(ek, "HarSilGoster");
            cd.HarAraTerminalGoster = fu.GetInt(ek, "HarAraTerminalGoster");
            cd.HarKaynakBelirt = fu.GetInt(ek, "HarKaynakBelirt");

            cd.YemekhaneKartId = fu.GetInt(ek, "YemekhaneKartId");
            cd.GecisKontrolKartId = fu.GetInt(ek, "GecisKontrolKartId");
            cd.ManuelUserNo = fu.GetBool(ek, "ManuelUserNo");

            cd.SslGecerli  = fu.GetBool(ek, "SslGecerli" ); 
            cd.HareketHesapKesimi  = fu.GetInt(ek, "HareketHesapKesimi" );
            cd.VardiyaAlgilamaMetodu  = fu.GetInt(ek, "VardiyaAlgilamaMetodu" ); 


            cd.OtoAktarim  = fu.GetBool(ek, "OtoAktarim" ); 
            cd.HedefFirma  = fu.GetInt(ek, "HedefFirma" ); 
            cd.PersonelAktarim  = fu.GetBool(ek, "PersonelAktarim" ); 
            cd.IzinAktarim  = fu.GetBool(ek, "IzinAktarim" ); 
            cd.HareketOteleme1  = fu.GetBool(ek, "HareketOteleme1" ); 
            cd.HareketOteleme2 = fu.GetBool(ek, "HareketOteleme2" );
            // Only the time of day of these two values is kept, because TimeOfDay drops the date
            // part. A stored value whose clock reads 08:30 gives a TimeSpan of 08:30:00, whatever
            // its date.
            DateTime d1  = fu.Datetime(ek, "OtelemeBasSaat1" );
            DateTime d2  = fu.Datetime(ek, "OtelemeBasSaat2" );

            cd.OtelemeBasSaat1 = d1.TimeOfDay;
            cd.OtelemeBasSaat2 = d2.TimeOfDay;

            cd.PerHarEpostaKolon = fu.GetInt(ek, "PerHarEpostaKolon"); 
            cd.PerHarRaporKolon = fu.GetInt(ek, "PerHarRaporKolon"); 

            cd.HarDegerDecSum  = fu.GetBool(ek, "HarDegerDecSum" ); 
            cd.UTR  = fu.GetBool(ek, "UTR" ); 

            cd.SifrePolitika  = fu.GetBool(ek, "SifrePolitika" ); 
            cd.SifreUzunluk  = fu.GetInt(ek, "SifreUzunluk" ); 
            cd.SifreNumara  = fu.GetInt(ek, "SifreNumara" ); 
            cd.SifreBharf  = fu.GetInt(ek, "SifreBharf" ); 
            cd.SifreOzelKar  = fu.GetInt(ek, "SifreOzelKar" );

            cd.AyrilmaHareketKayit  = fu.GetBool(ek, "AyrilmaHareketKayit" );
            cd.HareketTest = fu.GetBool(ek, "HareketTest");

            gld.Close();
            return cd;
        }


        /// <summary>
        /// Returns every row and column of the Company table with no filter, and closes the
        /// GLDocument before handing the DataTable back.
        /// </summary>
        public static DataTable getCompany()
        {
            GLDocument gld = new GLDocument("Company", TopClass.SI.ConnectionString);
            DataTable dt = gld.GetDataTableSQL("SELECT * FROM Company");
            gld.Close();
            return dt;
        }

        /// <summary>
        /// Returns every Company row except the one whose CompanyId equals companyX. A null
        /// companyX is treated as an empty string. Each single quote is doubled so the value stays
        /// inside the SQL string literal, so A'B becomes 'A''B' in the WHERE clause.
        /// </summary>
        public static DataTable getCompanyX(string companyX)
        {
            GLDocument gld = new GLDocument("Company", TopClass.SI.ConnectionString);
            DataTable dt = gld.GetDataTableSQL("SELECT * FROM Company Where CompanyId != '" + (companyX ?? "").Replace("'", "''") + "'");
            gld.Close();
            return dt;
        }


    }
}
