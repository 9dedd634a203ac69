/*
 * Resolves a card id to a personnel id and reports why a card is rejected. It either filters the
 * "Personel" table through GLDocument or looks the card up in a dictionary the caller has already
 * filled. The checking methods share one code scheme: 0 means accepted, 1 card not found, 2 person
 * left before dt, 3 start date after dt. checkKartId opens and closes its own table, while the
 * other database methods query a table the caller passes in and leave it open.
 */
using System;
using System.Collections.Generic;

namespace Brabevia
{
    public class KartIdUtil
    {

        private static string Quote(string value)
        {
            // Doubles single quotes so a value can sit inside the quoted filter text, e.g. ab'c
            // becomes ab''c; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        public static String checkKartId(string companyId,string KartId)
        {
            // Stays empty when no row matches the company and card.
            String personelId = "";
            GLDocument personelTb = new GLDocument("Personel", TopClass.SI.ConnectionString);
            personelTb.Get("CompanyId = '" + Quote(companyId) + "' AND KartId= '" + Quote(KartId) + "'");
            if (personelTb.FoundCount > 0)
            {
                personelId = personelTb.GetItem("PersonelId"); 
            }
            personelTb.Close();
            return personelId;
        }


        public static int KartIdKontrol(string KartId, GLDocument personelTb,DateTime dt ,out string personelId )
        {
            personelId = "";
            // Matches the card against both KartId and YedekKartId within the configured company.
            personelTb.Get("CompanyId = " + TopClass.SI.CompanyId + " AND (KartId = '" + Quote(KartId) + "' OR YedekKartId = '" + Quote(KartId) + "')");
            if (personelTb.FoundCount < 1)
            {
                return 1;
            }
            // A person who has left is rejected only when the exit date is strictly earlier than
            // dt, so dt equal to the exit date still passes.
            if (personelTb.GetItemInt("Ayrilmis") == 1)
            {
                DateTime Cikis = personelTb.GetItemDate("IsCikisTarihi");
                if (Cikis < dt)
                {
                    return 2;
                }
            }

            DateTime Giris = personelTb.GetItemDate("IsGirisTarihi");
            // Checked after the leaving test, so a record failing both tests returns 2 here.
            if (Giris > dt)
            {
                return 3;
            }

            personelId = personelTb.GetItem("PersonelId");
            return 0;
        }

        /// <summary>
        /// Checks the start date before the leaving status, so a record failing both tests returns
        /// 3 here but 2 from KartIdKontrol.
        /// </summary>
        public static int KartIdKontrolinList(string KartId ,Dictionary<String, PersonelItemData> kartIds, DateTime dt, out string personelId , out int maxCalismaSaati)
        {
            personelId = "";
            maxCalismaSaati = 0;
            PersonelItemData pi = new PersonelItemData();
            if (kartIds.ContainsKey(KartId))
            {
                pi = kartIds[KartId];
            }
            else
            {
                return 1;
            }

            if (pi.IsGirisTarihi > dt)
            {
                return 3;
            }
            // Ayrilmis is held as text here and counts only when it is exactly "1".
            if (pi.Ayrilmis == "1")
            {
                if (pi.IsCikisTarihi < dt)
                {
                    return 2;
                }
            }

            personelId = pi.PersonelId;
            maxCalismaSaati = pi.MaxCalismaSaati;
            return 0;
        }


        /// <summary>
        /// Checks only that the card exists for the given company, with no date tests.
        /// </summary>
        public static int KartIdKontrol2(string KartId, GLDocument personelTb, int companyId, out string personelId)
        {
            personelId = "";
            personelTb.Get("CompanyId = " + companyId + " AND (KartId = '" + Quote(KartId) + "' OR YedekKartId = '" + Quote(KartId) + "')");
            if (personelTb.FoundCount < 1)
            {
                return 1;
            }
            personelId = personelTb.GetItem("PersonelId");
            return 0;
        }
    }
}
