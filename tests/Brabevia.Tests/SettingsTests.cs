/*
 * Checks reading and writing of AppSeting rows in BrabeviaSvr.DB through SetingUtil, and
 * TopClass.readSeting.
 */
using System;
using Xunit;

namespace Brabevia.Tests
{
    [Collection("Pdks")]
    public class SettingsTests
    {
        private PdksFixture f;

        public SettingsTests(PdksFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void SettingsAreReadAndWrittenInBrabeviaSvrDb()
        {
            SQLiteDb db = new SQLiteDb("BrabeviaSvr.DB", "AppSeting");
            SetingUtil.AddUpdate(db, "aktarimType", "3");
            // The second write to the same key updates it, so only one row exists, as FoundCount
            // shows.
            SetingUtil.AddUpdate(db, "aktarimType", "4");
            SetingUtil.AddUpdate(db, "yedekAl", "1");
            // A value holding an apostrophe must come back unchanged.
            SetingUtil.AddUpdate(db, "txtFile", "O'Neil.txt");
            db.Get("AppSeting='aktarimType'");
            Assert.Equal(1, db.FoundCount);
            Assert.Equal("4", SetingUtil.Getvalue(db, "aktarimType"));
            Assert.Equal(4, SetingUtil.GetvalueInt(db, "aktarimType"));
            // Keys never written give an empty string and 0.
            Assert.Equal("", SetingUtil.Getvalue(db, "uiSkin"));
            Assert.Equal(0, SetingUtil.GetvalueInt(db, "gridFilitre"));
            db.Close();

            SetingInfo si = new SetingInfo();
            // GetSeting reads the same file: yedekAl "1" becomes true, and dosyaEkle, never
            // written, stays false.
            SetingUtil.GetSeting(si);
            Assert.Equal(4, si.aktarimType);
            Assert.True(si.yedekAl);
            Assert.False(si.dosyaEkle);
            Assert.Equal("O'Neil.txt", si.txtFile);
            Assert.Equal(f.ConnectionString, si.ConnectionString);

            // With CompanyId "0", readSeting changes it to "1" and loads CI for that company.
            TopClass.SI.CompanyId = "0";
            TopClass.readSeting();
            Assert.Equal("1", TopClass.SI.CompanyId);
            Assert.Equal(CompanyInfo.Get("1").Unvan, TopClass.CI.Unvan);
        }

        [Fact]
        public void RefreshAllListRaisesMyEvent()
        {
            // Called once before subscribing, so only the call made while h is attached is
            // counted.
            TopClass.RefreshAllList();
            int raised = 0;
            EventHandler h = (s, e) => raised++;
            TopClass.MyEvent += h;
            TopClass.RefreshAllList();
            TopClass.MyEvent -= h;
            Assert.Equal(1, raised);
        }
    }
}
