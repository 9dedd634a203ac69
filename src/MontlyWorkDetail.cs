/*
 * One field-only record holding a TimeSpan, two decimal amounts and an int.
 */
using System;
namespace Brabevia
{
    public class MontlyWorkDetail
    {
        public string MesaiId;
        public string MesaiAdi;
        public TimeSpan Saat;
        public decimal SaatUcret;
        public decimal Tutar;
        public int Gun;
    }
}
