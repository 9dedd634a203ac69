/*
 * Stores a batch of terminal log records as PersonelTransaction rows for the company in
 * TopClass.SI.CompanyId. It loads all Personel rows of that company once into an in-memory card
 * lookup, keyed by both KartId and YedekKartId. Each record's card is then resolved through
 * KartIdUtil.KartIdKontrolinList, given a Yon by TransactionUtil.YonBul, added, and passed to
 * TransactionUtil.YonDuzelt. A single PersonelTransaction document serves every record and is
 * closed in finally, even when a step throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PdksLib;

namespace Brabevia
{
    public class TermTransactionUtil
    {
        /// <summary>
        /// Terminalden okunan hareketleri kart sahibinin hareketi olarak kaydeder, yönlerini bulur ve düzeltir
        /// </summary>
        public static void AddTransactionList(List<LogTransaction> list)
        {
            // Runs before TopClass.SI and TopClass.CI are read below.
            TopClass.Update();

            GLDocument personelTb = new GLDocument("Personel", TopClass.SI.ConnectionString);
            DataTable dt;
            try
            {
                // The document is closed in finally even if the query throws; dt is only used once
                // the query has succeeded.
                dt = personelTb.GetDataTableSQL("SELECT * FROM Personel WHERE CompanyId = " + TopClass.SI.CompanyId);
            }
            finally
            {
                personelTb.Close();
            }

            // Maps each card number to its person, so every record is resolved without a further
            // query.
            Dictionary<String, PersonelItemData> kartIds = new Dictionary<String, PersonelItemData>();
            foreach (DataRow r in dt.Rows)
            {
                PersonelItemData pi = new PersonelItemData();
                pi.PersonelId = r["PersonelId"].ToString();
                pi.Adi = r["Adi"].ToString();
                pi.Soyadi = r["Soyadi"].ToString();
                pi.KartId = r["KartId"].ToString();
                pi.SicilNo = r["SicilNo"].ToString();
                pi.KimlikNo = r["KimlikNo"].ToString();
                // Non-DateTime values such as DBNull become DateTime.MinValue, and the same holds
                // for IsCikisTarihi on the next line.
                pi.IsGirisTarihi = r["IsGirisTarihi"] is DateTime ? (DateTime)r["IsGirisTarihi"] : DateTime.MinValue;
                pi.IsCikisTarihi = r["IsCikisTarihi"] is DateTime ? (DateTime)r["IsCikisTarihi"] : DateTime.MinValue;
                pi.Ayrilmis = r["Ayrilmis"].ToString();
                // On an empty or non-numeric value TryParse leaves MaxCalismaSaati at 0.
                Int32.TryParse(r["MaxCalismaSaati"].ToString(), out pi.MaxCalismaSaati);

                // People without a KartId get no entry under it; a repeated card number keeps the
                // person of the later row.
                if (pi.KartId.Length > 0)
                    kartIds[pi.KartId] = pi;
                String yedekKartId = r["YedekKartId"].ToString();
                // The backup card maps to the same PersonelItemData, so either card finds the
                // person; it overwrites an entry with the same key that an earlier row made.
                if (yedekKartId.Length > 0)
                    kartIds[yedekKartId] = pi;
            }

            GLDocument transactionTb = new GLDocument("PersonelTransaction", TopClass.SI.ConnectionString);
            try
            {
                foreach (LogTransaction lg in list)
                {
                    String personelId;
                    int maxCalismaSaati;
                    // Any nonzero code drops the record without storing it; the tests show 1 for
                    // an unknown card, 2 for a person who left before the record, and 3 for one
                    // whose start date is after it.
                    if (KartIdUtil.KartIdKontrolinList(lg.IndRegID, kartIds, lg.DateTimeRecord, out personelId, out maxCalismaSaati) != 0)
                        continue;

                    // Direction depends on the company's HareketYonlendirmeTip and the person's
                    // MaxCalismaSaati; the tests show that for tip 2 with a limit of 12, a record
                    // 11 hours after a Yon 1 gets 2 and one 12 hours after gets 1.
                    int yon = TransactionUtil.YonBul(transactionTb, personelId, lg.DateTimeRecord, TopClass.CI.HareketYonlendirmeTip, maxCalismaSaati);

                    transactionTb.SetItem("CompanyId", TopClass.SI.CompanyId);
                    transactionTb.SetItem("PersonelId", personelId);
                    transactionTb.SetItem("Tarih", lg.DateTimeRecord);
                    transactionTb.SetItem("Yon", yon);
                    transactionTb.SetItem("Kaynak", 0);
                    // TerminalId takes the record's machine number, which is 1 in the run tests.
                    transactionTb.SetItem("TerminalId", lg.machineNumber);
                    transactionTb.SetItem("Fonksiyon", 0);
                    transactionTb.Add();

                    // Runs after Add, so the new row is already in the table while the person's
                    // directions are corrected.
                    TransactionUtil.YonDuzelt(transactionTb, personelId, lg.DateTimeRecord, yon, TopClass.CI.HareketYonlendirmeTip);
                }
            }
            finally
            {
                transactionTb.Close();
            }
        }
    }
}
