/*
 * Keeps process-wide state in static fields, filled by a lazily created singleton whose
 * constructor loads settings into SI and then company data into CI. Read Instance before
 * readSeting or Update, since both dereference SI, which stays null until the constructor runs.
 * RefreshAllList just raises MyEvent for its subscribers.
 */
using System;

namespace Brabevia
{
    public sealed class TopClass
    {

        private static TopClass instance = null;
        public static int LicenceStatus = -1;
        public static bool DbReady = false;

        public static string userId = "1"; //Bağlı kullanıcının kodu

        /// <summary>
        /// grup kodu, CompanyGroup tablosu ile join
        /// </summary>
        public static string userGroupId = "";


        public static event EventHandler MyEvent;
        public static SetingInfo SI;
        public static System.Data.DataTable dt;

        public static CompanyData CI;
        public static string userName;

        private TopClass()
        {
            SI = new SetingInfo();
            CI = new CompanyData();
            SetingUtil.GetSeting(SI);
            // Replaces the CompanyData created above, using the CompanyId that GetSeting has just
            // filled into SI.
            CI = CompanyInfo.Get(SI.CompanyId);
        }

        public static TopClass Instance
        {
            get
            {
                if (instance == null)
                    instance = new TopClass();
                return instance;
            }
        }

        public static void readSeting()
        {
            SetingUtil.GetSeting(SI);
            CI = CompanyInfo.Get(SI.CompanyId);
        }

        /// <summary>
        /// büyük Listelerin yenilenmesi
        /// </summary>
        public static void RefreshAllList()
        {
            OnEvent();
        }


        public static void Update() {
            CI = CompanyInfo.Get(SI.CompanyId);
        }
 
        private static void OnEvent()
        {
            if (MyEvent != null)
            {
                // The sender is the boxed integer 0, not a TopClass, so handlers cannot use it to
                // find the source.
                MyEvent(0, EventArgs.Empty);
            }
        }
    }
}
