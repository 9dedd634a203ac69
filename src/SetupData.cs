/*
 * Field-only records for company-wide settings (CompanyData), one person's details
 * (PersonelItemData) and a set of counters (HareketHataData). None has initializers, so strings
 * start null, numbers zero, booleans false and DateTime fields at DateTime.MinValue until a caller
 * fills them. CompanyData mixes Int32 and Boolean fields, so each setting must be read with its
 * own type.
 */
using System;

namespace Brabevia
{
    public class CompanyData
    {
        public String Unvan;
        public String KisaUnvan;
        public String CompanyNo;
        public String Adres1;
        public String Adres2;
        public String Adres3;
        public String Sehir;
        public String PostaKodu;
        public String Eposta1;
        public String Eposta2;
        public String Telefon1;
        public String Telefon2;
        public String Telefon3;
        public String Fax;
        public String Web;
        public String SSKNo;
        public String SmtpHost;
        /// <summary>
        /// SmtpPort is a String, so it needs parsing before use as a port number.
        /// </summary>
        public String SmtpPort;
        public bool SslGecerli;
        public String EmailHesabi;
        public String EmailSifre;

        public Int32 LisansTipi;
        /// <summary>
        /// Both DateTime fields stay at DateTime.MinValue unless set, so an unset value cannot be
        /// told apart from that date.
        /// </summary>
        public DateTime LisansBasTarihi;
        public DateTime LisansBitimTarihi;

        public String Themes;
        public Int32 Dil;
        public Int32 UcretlendirmeGecerli;
        public Int32 MaxCalismaSaati;
        public Int32 MinFarklilikZamani;
        public Int32 AyUzunlugu;
        public Int32 YillikIzinKodu;
        /// <summary>
        /// These nine ints share names and layout with YillikIzinData, three groups of start, end
        /// and length.
        /// </summary>
        public Int32 IzinYilBaslangic1;
        public Int32 IzinYilBitis1;
        public Int32 IzinYilSure1;
        public Int32 IzinYilBaslangic2;
        public Int32 IzinYilBitis2;
        public Int32 IzinYilSure2;
        public Int32 IzinYilBaslangic3;
        public Int32 IzinYilBitis3;
        public Int32 IzinYilSure3;

        public String RenkGecGelme;
        public String RenkErkenCikma;
        public String RenkDevamsiz;
        public Int32 LogTransaction;
        public Int32 LogError;

        public Int32 HareketYonlendirmeTip;
        public Int32 HareketYonlendirme;
        public Int32 HareketReplikasyon;
        public Int32 HareketDegisimBelirt;
        public Int32 HareketdeResim;
        /// <summary>
        /// Ten separate fields rather than an array, so code handling all of them must name each
        /// one.
        /// </summary>
        public String OzelAlanBaslik1;
        public String OzelAlanBaslik2;
        public String OzelAlanBaslik3;
        public String OzelAlanBaslik4;
        public String OzelAlanBaslik5;
        public String OzelAlanBaslik6;
        public String OzelAlanBaslik7;
        public String OzelAlanBaslik8;
        public String OzelAlanBaslik9;
        public String OzelAlanBaslik10;
        public Int32 PersonelTermYetki;
        public Int32 HarSilGoster;
        public Int32 HarAraTerminalGoster;
        public Int32 HarKaynakBelirt;
        public Int32 YemekhaneKartId;
        public Int32 GecisKontrolKartId;
        public Int32 VardiyaAlgilamaMetodu;
        public Int32 HareketHesapKesimi;
        public Boolean OtoAktarim;
        public Int32 HedefFirma;
        public Boolean PersonelAktarim;
        public Boolean IzinAktarim;
        public Boolean ManuelUserNo;
        public Boolean HareketOteleme1;
        public Boolean HareketOteleme2;
        /// <summary>
        /// TimeSpan fields start at zero length until set.
        /// </summary>
        public TimeSpan OtelemeBasSaat1;
        public TimeSpan OtelemeBasSaat2;
        public Int32 PerHarEpostaKolon;
        public Int32 PerHarRaporKolon;
        public Boolean HarDegerDecSum;

        public Boolean UTR;

        public Boolean SifrePolitika;
        /// <summary>
        /// Four Int32 fields sit beside the Boolean SifrePolitika; nothing here ties their values
        /// to it.
        /// </summary>
        public Int32 SifreUzunluk;
        public Int32 SifreNumara;
        public Int32 SifreBharf;
        public Int32 SifreOzelKar;

        public Boolean AyrilmaHareketKayit;

        public Boolean HareketTest;
    }


  
    public class PersonelItemData
    {
        public String PersonelId;
        public String Adi;
        public String Soyadi;
        public String KartId;
        public String SicilNo;
        public String KimlikNo;
        public DateTime IsGirisTarihi;
        /// <summary>
        /// Stays at DateTime.MinValue unless set.
        /// </summary>
        public DateTime IsCikisTarihi;
        /// <summary>
        /// Ayrilmis is a String, not a Boolean.
        /// </summary>
        public String Ayrilmis;
        /// <summary>
        /// Same name as CompanyData.MaxCalismaSaati but held per person.
        /// </summary>
        public int MaxCalismaSaati;
    }

    public class HareketHataData
    {
        /// <summary>
        /// Hata_Toplam is its own field, not derived from the counters below, so it matches them
        /// only if callers update it together with them.
        /// </summary>
        public int Hata_Toplam;
        public int Hata_YonBelirsiz;
        public int Hata_YonHatasi;
        public int Hata_MukkererKayit;
        public int Hata_KisaZaman;
        public int Hata_UzunZaman;
        public int Hata_Eksik;
        public int Uyari;
    }
}
