/*
 * Field-only records: WorkDay holds six TimeSpan times with an id and labels, WorkTypeDetail holds
 * three int ids, and PersonelWorkCalendarT holds two.
 */
using System;

namespace Brabevia
{
      public class WorkDay
    {
          public int CalismaGunuId;
          public string KisaAdi;
          public string Baslik;
          public string Aciklama;
          public TimeSpan Giris;
          public TimeSpan GirisErken;
          public TimeSpan GirisGec;
          public TimeSpan Cikis;
          public TimeSpan CikisErken;
          public TimeSpan CikisGec;
    }

    public class WorkTypeDetail
    {
        public int CalismaTipiDetayId;
        public int CalismaTipiId;
        /// <summary>
        /// Same name as WorkDay.CalismaGunuId; nothing here checks that the two values match.
        /// </summary>
        public int CalismaGunuId;
    }

    public class PersonelWorkCalendarT
    {
        public int PersonelWorkCalendarId;
        public int CalismaGunuId;

    }
}
