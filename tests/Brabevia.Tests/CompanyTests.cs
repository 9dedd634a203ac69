/*
 * Checks that CompanyInfo.Get reads a company's columns and its semicolon-separated key=value
 * options from EkAlanlar, and that getCompanyX leaves one company out of the list.
 */
using System;
using System.Data;
using Xunit;

namespace Brabevia.Tests
{
    [Collection("Pdks")]
    public class CompanyTests
    {
        private PdksFixture f;

        public CompanyTests(PdksFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void GetReadsTheCompanyAndItsOptions()
        {
            // SslGecerli=1 must read as true and PersonelAktarim=0 as false, and IzinAktarim,
            // which is absent, defaults to false.
            string id = f.NewCompany(2, "HedefFirma=7;OtoAktarim=True;SslGecerli=1;PersonelAktarim=0;OtelemeBasSaat1=08:30");
            CompanyData cd = CompanyInfo.Get(id);
            Assert.Equal("Firma", cd.Unvan);
            Assert.Equal(2, cd.HareketYonlendirmeTip);
            Assert.Equal(7, cd.HedefFirma);
            Assert.True(cd.OtoAktarim);
            Assert.True(cd.SslGecerli);
            Assert.False(cd.PersonelAktarim);
            Assert.False(cd.IzinAktarim);
            Assert.Equal(new TimeSpan(8, 30, 0), cd.OtelemeBasSaat1);
        }

        [Fact]
        public void UnknownCompanyIsEmptyAndListsLeaveOneOut()
        {
            string a = f.NewCompany(0, "");
            string b = f.NewCompany(0, "");
            // An id with no row gives an empty Unvan and zero values, not an exception.
            CompanyData cd = CompanyInfo.Get("99999");
            Assert.Equal("", cd.Unvan);
            Assert.Equal(0, cd.HedefFirma);

            DataTable all = CompanyInfo.getCompany();
            DataTable others = CompanyInfo.getCompanyX(a);
            // The only difference between the two lists is the row of a; b stays in.
            Assert.Equal(all.Rows.Count - 1, others.Rows.Count);
            Assert.Empty(others.Select("CompanyId = " + a));
            Assert.Single(others.Select("CompanyId = " + b));
        }
    }
}
