/*
 * Exercises TransactionUtil on PersonelTransaction rows. The tests cover listing, direction
 * finding with YonBul and correction with YonDuzelt and YonDuzelTarihArasi for each
 * HareketYonlendirmeTip, the clean-up of repeated and middle records, and copying a day to a
 * target company. Each test makes its own company and person, so rows from other tests cannot
 * change its results. Hareket writes through one document per test, and Yonler renders the outcome
 * as a compact string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace Brabevia.Tests
{
    [Collection("Pdks")]
    public class TransactionTests
    {
        private PdksFixture f;
        private GLDocument tb;
        private DateTime gun = new DateTime(2026, 12, 10);

        public TransactionTests(PdksFixture f)
        {
            this.f = f;
            // xUnit builds a new instance for each test, so each test gets its own document.
            tb = new GLDocument("PersonelTransaction", f.ConnectionString);
        }

        private string NewPersonel(int tip)
        {
            // NewCompany also makes the new company current in TopClass.SI.CompanyId, which
            // Hareket writes.
            return f.NewPersonel(f.NewCompany(tip, ""), "1234", "20200101", "0", null);
        }

        /// <summary>
        /// saat counts hours from the test day's midnight: -1 falls on the day before, 24 + 8 on
        /// the day after.
        /// </summary>
        private void Hareket(string pid, double saat, int yon)
        {
            tb.SetItem("CompanyId", TopClass.SI.CompanyId);
            tb.SetItem("PersonelId", pid);
            tb.SetItem("Tarih", gun.AddHours(saat));
            tb.SetItem("Yon", yon);
            tb.Add();
        }

        /// <summary>Yon of the person's records by date, Aktif in brackets where it is not 0.</summary>
        private string Yonler(string pid)
        {
            List<string> l = new List<string>();
            foreach (DataRow r in tb.GetDataTableSQL("SELECT Yon, Aktif FROM PersonelTransaction WHERE PersonelId = " + pid + " ORDER BY Tarih").Rows)
                l.Add(r["Yon"] + (r["Aktif"].ToString() == "0" ? "" : "[" + r["Aktif"] + "]"));
            return string.Join(",", l);
        }

        [Fact]
        public void GetListGivesTheActiveRecordsOfTheDatesInOrder()
        {
            string p = NewPersonel(0);
            Hareket(p, 17, 2);
            Hareket(p, 8, 1);
            Hareket(p, 12, 1);
            Hareket(p, 24 + 8, 1);
            Hareket(p, -1, 2);
            // The two Yon 2 rows are given Aktif 2, leaving 8:00 and 12:00 active on the test day.
            tb.SqlExecute("UPDATE PersonelTransaction SET Aktif = 2 WHERE PersonelId = " + p + " AND Yon = 2");

            DataTable dt = TransactionUtil.getListControl(p, gun, gun);
            // Only the active rows of the day count: 8:00 with empty Bilgi, then 12:00, a second
            // Yon 1, with the warning text.
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(gun.AddHours(8), dt.Rows[0]["Tarih"]);
            Assert.Equal("", dt.Rows[0]["Bilgi"]);
            Assert.Equal("Eksik hareket veya hatalı yön!!", dt.Rows[1]["Bilgi"]);
            // Over two days the active rows are 8:00, 12:00 and 8:00 of the next day.
            Assert.Equal(3, TransactionUtil.getList(p, gun, gun.AddDays(1)).Rows.Count);
            // An empty person id gives a table with no columns.
            Assert.Empty(TransactionUtil.getList("", gun, gun).Columns);
        }

        [Fact]
        public void YonBulAndYonDuzeltForEachTip()
        {
            string p0 = NewPersonel(0);
            // With no earlier record, tip 0 gives 1.
            Assert.Equal(1, TransactionUtil.YonBul(tb, p0, gun.AddHours(8), 0, 12));
            Hareket(p0, 8, 1);
            Hareket(p0, 12, 1);
            Hareket(p0, 13, 1);
            Assert.Equal(2, TransactionUtil.YonBul(tb, p0, gun.AddHours(10), 0, 12));
            // After correction 8:00 and 12:00 keep Yon 1 and 13:00 becomes 2.
            TransactionUtil.YonDuzelt(tb, p0, gun.AddHours(10), 2, 0);
            Assert.Equal("1,1,2", Yonler(p0));

            string p1 = NewPersonel(1);
            // A Yon 1 at 22:00 of the day before, then two Yon 2 rows.
            Hareket(p1, -2, 1);
            Hareket(p1, 8, 2);
            Hareket(p1, 17, 2);
            Assert.Equal(1, TransactionUtil.YonBul(tb, p1, gun.AddHours(18), 1, 12));
            TransactionUtil.YonDuzelt(tb, p1, gun.AddHours(18), 1, 1);
            // Correction under tip 1 turns the 8:00 row into 1.
            Assert.Equal("1,1,2", Yonler(p1));
            Assert.Equal(2, TransactionUtil.YonBul(tb, p1, gun.AddHours(12), 1, 12));
            Assert.Equal(1, TransactionUtil.YonBul(tb, p1, gun.AddHours(7), 1, 12));

            string p2 = NewPersonel(2);
            Hareket(p2, 8, 1);
            // With MaxCalismaSaati 12 and a Yon 1 at 8:00, a record at 19:00 (11 hours) gets 2 and
            // one at 20:00 (12 hours) starts over with 1.
            Assert.Equal(2, TransactionUtil.YonBul(tb, p2, gun.AddHours(19), 2, 12));
            Assert.Equal(1, TransactionUtil.YonBul(tb, p2, gun.AddHours(20), 2, 12));
        }

        [Fact]
        public void YonDuzelTarihArasiStartsOverAfterMaxCalismaSaatiForTip2()
        {
            string p = NewPersonel(2);
            Hareket(p, 8, 2);
            Hareket(p, 17, 2);
            Hareket(p, 24 + 9, 2);
            Hareket(p, 24 + 18, 1);
            // Over two days with tip 2, 8:00, 17:00, 9:00 and 18:00 become 1,2,1,2.
            TransactionUtil.YonDuzelTarihArasi(tb, p, gun, gun.AddDays(2), 2, 2, 12);
            Assert.Equal("1,2,1,2", Yonler(p));

            // With 1 and 0 in place of 2 and 2, the same rows become 2,1,2,1.
            TransactionUtil.YonDuzelTarihArasi(tb, p, gun, gun.AddDays(2), 1, 0, 12);
            Assert.Equal("2,1,2,1", Yonler(p));
        }

        [Fact]
        public void CleanUpDeletesRepeatsAndMarksTheMiddleRecords()
        {
            string p = NewPersonel(0);
            Hareket(p, 8, 1);
            // 8.05 hours is 8:03, three minutes after the 8:00 row with the same Yon.
            Hareket(p, 8.05, 1);
            Hareket(p, 17, 2);
            // With 5, the earlier of the two close Yon 1 rows is deleted and the 8:03 row stays,
            // as the next check shows.
            TransactionUtil.MukkerHareketleriSil(tb, p, gun, 5);
            Assert.Equal("1,2", Yonler(p));
            Assert.Equal(gun.AddHours(8.05), TransactionUtil.getList(p, gun, gun).Rows[0]["Tarih"]);

            // With only two records on the day nothing is marked.
            TransactionUtil.AraHareketlereAktar(tb, p, gun, false);
            Assert.Equal("1,2", Yonler(p));
            Hareket(p, 12, 2);
            Hareket(p, 13, 1);
            Hareket(p, 18, 1);
            TransactionUtil.AraHareketlereAktar(tb, p, gun, false);
            // Active rows are 8:03, 12:00, 13:00, 17:00 and 18:00; with false the 12:00 and 13:00
            // rows get Aktif 2.
            Assert.Equal("1,2[2],1[2],2,1", Yonler(p));
            TransactionUtil.AraHareketlereAktar(tb, p, gun, true);
            // With true, 17:00 is marked as well, while the first and last rows stay active.
            Assert.Equal("1,2[2],1[2],2[2],1", Yonler(p));
        }

        [Fact]
        public void HareketAktarCopiesTheDayToTheTargetCompanysPerson()
        {
            // The target company has a person with the same card 1234 as p.
            string hedef = f.NewCompany(0, "");
            string hedefPersonel = f.NewPersonel(hedef, "1234", "20200101", "0", null);
            string p = NewPersonel(0);
            // Card 4444 has no match in the target company.
            string yalniz = f.NewPersonel(TopClass.SI.CompanyId, "4444", "20200101", "0", null);
            Hareket(p, -2, 2);
            Hareket(p, 8, 1);
            Hareket(p, 17, 2);
            GLDocument personelTb = new GLDocument("Personel", f.ConnectionString);

            // The record of the day before is not copied, so 2 rows move with the target person
            // id, Tarih and Yon.
            Assert.Equal(2, TransactionUtil.HareketAktar(tb, personelTb, p, gun, "HedefFirma=" + hedef + ";SureDuzelt=0"));
            DataTable kopya = tb.GetDataTableSQL("SELECT * FROM PersonelTransaction WHERE CompanyId = " + hedef + " ORDER BY Tarih");
            Assert.Equal(2, kopya.Rows.Count);
            Assert.Equal(hedefPersonel, kopya.Rows[0]["PersonelId"].ToString());
            Assert.Equal(gun.AddHours(8), kopya.Rows[0]["Tarih"]);
            Assert.Equal(2, kopya.Rows[1]["Yon"]);
            // Both source rows of the day are marked with Fonksiyon 8.
            Assert.Equal(2, tb.GetDataTableSQL("SELECT * FROM PersonelTransaction WHERE Fonksiyon = 8 AND PersonelId = " + p).Rows.Count);
            // A second run copies nothing, since the day's rows are already marked.
            Assert.Equal(0, TransactionUtil.HareketAktar(tb, personelTb, p, gun, "HedefFirma=" + hedef + ";SureDuzelt=0"));

            Hareket(yalniz, 8, 1);
            // With no person in the target company holding the card, nothing is copied.
            Assert.Equal(0, TransactionUtil.HareketAktar(tb, personelTb, yalniz, gun, "HedefFirma=" + hedef));
        }
    }
}
