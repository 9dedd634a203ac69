/*
 * Checks the card lookups of KartIdUtil against people made in the database, and the in-memory
 * variant against a hand-built dictionary. Codes: 0 found, 1 unknown card, 2 left before the date,
 * 3 starts after the date.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Brabevia.Tests
{
    [Collection("Pdks")]
    public class KartIdTests
    {
        private PdksFixture f;
        private DateTime gun = new DateTime(2026, 12, 10);

        public KartIdTests(PdksFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void CardChecksFindThePersonOrGiveTheCode()
        {
            // Card 1234 exists in two companies so the results show which company each lookup
            // searches.
            string diger = f.NewCompany(0, "");
            string digerAli = f.NewPersonel(diger, "1234", "20200101", "0", null);
            string c = f.NewCompany(0, "");
            string ali = f.NewPersonel(c, "1234", "20200101", "0", null);
            // The backup card is set straight in the table because NewPersonel has no parameter
            // for it.
            new GLDocument(f.ConnectionString).SqlExecute("UPDATE Personel SET YedekKartId = '4321' WHERE PersonelId = " + ali);
            // Has left, with an exit date, so the code depends on the date asked about.
            f.NewPersonel(c, "5555", "20200101", "1", "20210101");
            // Start date lies after the test day.
            f.NewPersonel(c, "7777", "20300101", "0", null);
            f.NewPersonel(c, "8888", "20200101", "0", null);
            GLDocument tb = new GLDocument("Personel", f.ConnectionString);
            string pid;

            Assert.Equal(ali, KartIdUtil.checkKartId(c, "1234"));
            Assert.Equal("", KartIdUtil.checkKartId(c, "9999"));
            Assert.Equal(digerAli, KartIdUtil.checkKartId(diger, "1234"));

            // A backup card finds its person with code 0.
            Assert.Equal(0, KartIdUtil.KartIdKontrol("4321", tb, gun, out pid));
            Assert.Equal(ali, pid);
            // An unknown card leaves pid as an empty string.
            Assert.Equal(1, KartIdUtil.KartIdKontrol("9999", tb, gun, out pid));
            Assert.Equal("", pid);
            Assert.Equal(2, KartIdUtil.KartIdKontrol("5555", tb, gun, out pid));
            // Code 0 for a date inside the employment period of the same person.
            Assert.Equal(0, KartIdUtil.KartIdKontrol("5555", tb, new DateTime(2020, 6, 1), out pid));
            Assert.Equal(3, KartIdUtil.KartIdKontrol("7777", tb, gun, out pid));

            // KartIdKontrol2 takes the company id as an int, so card 1234 gives each company its
            // own person, and card 8888 of company c is unknown (1) in diger.
            Assert.Equal(0, KartIdUtil.KartIdKontrol2("1234", tb, int.Parse(diger), out pid));
            Assert.Equal(digerAli, pid);
            Assert.Equal(0, KartIdUtil.KartIdKontrol2("4321", tb, int.Parse(c), out pid));
            Assert.Equal(ali, pid);
            Assert.Equal(1, KartIdUtil.KartIdKontrol2("8888", tb, int.Parse(diger), out pid));
            tb.Close();
        }

        [Fact]
        public void CardCheckInListGivesTheSameCodes()
        {
            Dictionary<string, PersonelItemData> kartIds = new Dictionary<string, PersonelItemData>();
            // MaxCalismaSaati 12 should come back through the max out parameter.
            kartIds["1"] = new PersonelItemData { PersonelId = "11", Ayrilmis = "0", IsGirisTarihi = gun.AddYears(-1), MaxCalismaSaati = 12 };
            kartIds["2"] = new PersonelItemData { PersonelId = "12", Ayrilmis = "1", IsGirisTarihi = gun.AddYears(-2), IsCikisTarihi = gun.AddYears(-1) };
            kartIds["3"] = new PersonelItemData { PersonelId = "13", Ayrilmis = "0", IsGirisTarihi = gun.AddDays(1) };
            string pid;
            int max;

            Assert.Equal(0, KartIdUtil.KartIdKontrolinList("1", kartIds, gun, out pid, out max));
            Assert.Equal("11", pid);
            Assert.Equal(12, max);
            Assert.Equal(1, KartIdUtil.KartIdKontrolinList("9", kartIds, gun, out pid, out max));
            Assert.Equal(2, KartIdUtil.KartIdKontrolinList("2", kartIds, gun, out pid, out max));
            Assert.Equal(3, KartIdUtil.KartIdKontrolinList("3", kartIds, gun, out pid, out max));
            // A failing check leaves pid empty.
            Assert.Equal("", pid);
        }
    }
}
