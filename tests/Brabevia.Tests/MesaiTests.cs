/*
 * Checks MesaiUtil's lookups, which cover only the current company in TopClass.SI.CompanyId: a
 * Mesai row of another company is made first and must stay out of every result. The dictionaries
 * are keyed by MesaiId as text, except where the test shows other keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace Brabevia.Tests
{
    [Collection("Pdks")]
    public class MesaiTests
    {
        private PdksFixture f;

        public MesaiTests(PdksFixture f)
        {
            this.f = f;
        }

        /// <summary>
        /// Returns the highest MesaiId, which is the new row only while no other insert runs
        /// between; the assembly disables parallel tests.
        /// </summary>
        private string NewMesai(string c, int tipi, string kisaAdi, string nedenKartId, int onaylama)
        {
            GLDocument gld = new GLDocument("Mesai", f.ConnectionString);
            gld.SetItem("CompanyId", c);
            gld.SetItem("Tipi", tipi);
            gld.SetItem("KisaAdi", kisaAdi);
            gld.SetItem("Baslik", kisaAdi + " mesai");
            gld.SetItem("NedenKartId", nedenKartId);
            gld.SetItem("Onaylama", onaylama);
            gld.SetItem("ApToplamaDahil", 1);
            gld.SetItem("Renk", "Red");
            gld.Add();
            return gld.GetDataTableSQL("SELECT MAX(MesaiId) AS Id FROM Mesai").Rows[0]["Id"].ToString();
        }

        [Fact]
        public void MesaiLookupsOfTheCompany()
        {
            f.NewCompany(0, "");
            // Belongs to the first company, which stops being current once the next NewCompany
            // runs.
            NewMesai(TopClass.SI.CompanyId, 1, "FM", "", 0);
            string c = f.NewCompany(0, "");
            string nm = NewMesai(c, 0, "NM", "", 0);
            string fm = NewMesai(c, 1, "FM", "", 1);
            string rapor = NewMesai(c, 3, "RP", "55", 0);
            NewMesai(c, 3, "IZ", "", 0);

            DataTable all = MesaiUtil.getListAll();
            // Only c's four rows are listed, with NM first and RP last rather than in insertion
            // order.
            Assert.Equal(4, all.Rows.Count);
            Assert.Equal("NM", all.Rows[0]["KisaAdi"]);
            Assert.Equal("RP", all.Rows[3]["KisaAdi"]);
            // Only one of c's rows has Tipi 1.
            Assert.Single(MesaiUtil.getFazlaMesaiAll().Rows);
            // Only rows with a NedenKartId appear, keyed by that card and giving the MesaiId as an
            // int.
            Assert.Equal(new Dictionary<string, int> { { "55", int.Parse(rapor) } }, MesaiUtil.getNedenkartId());
            Assert.Equal("FM mesai", MesaiUtil.getMesaiAdi()[fm]);
            // Only the row with Onaylama 1 appears, with true.
            Assert.Equal(new Dictionary<int, bool> { { int.Parse(fm), true } }, MesaiUtil.getFazlaMesaiOnayDic());
            Assert.Equal("3", MesaiUtil.getMesaiTipi()[rapor]);
            Assert.Equal("NM", MesaiUtil.getMesaiKisaAdi()[nm]);
            Assert.Equal("1", MesaiUtil.getApToplamaDahil()[nm]);
            Assert.Equal("Red", MesaiUtil.getColor()[rapor]);
        }
    }
}
