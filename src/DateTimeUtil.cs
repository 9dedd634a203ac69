/*
 * Static helpers that turn month numbers and dates into Turkish display text, compute an age in
 * whole years, and format DateTime values as single-quoted text. None of the methods keep state,
 * so they can be called in any order.
 */
using System;

namespace Brabevia
{
    public class DateTimeUtil
    {
        /// <summary>
        /// Maps 1 to 12 onto Turkish month names. Any other number, including 0 or 13, falls
        /// through to an empty string.
        /// </summary>
        public static string Monthname(int month)
        {
            if (month == 1) return "Ocak";
            else if (month == 2) return "Şubat";
            else if (month == 3) return "Mart";
            else if (month == 4) return "Nisan";
            else if (month == 5) return "Mayıs";
            else if (month == 6) return "Haziran";
            else if (month == 7) return "Temmuz";
            else if (month == 8) return "Ağustos";
            else if (month == 9) return "Eylül";
            else if (month == 10) return "Ekim";
            else if (month == 11) return "Kasım";
            else if (month == 12) return "Aralık";
            else return "";
        }

        public static string WeekDayName(DateTime tarih)
        {
            // Each test checks DayOfWeek on its own, and exactly one of the seven values matches,
            // so the empty starting value is never what gets returned.
            string gun = "";

            if (tarih.DayOfWeek == DayOfWeek.Monday) gun = "Pzt";
            if (tarih.DayOfWeek == DayOfWeek.Tuesday) gun = "Sal";
            if (tarih.DayOfWeek == DayOfWeek.Wednesday) gun = "Çar";
            if (tarih.DayOfWeek == DayOfWeek.Thursday) gun = "Per";
            if (tarih.DayOfWeek == DayOfWeek.Friday) gun = "Cum";
            if (tarih.DayOfWeek == DayOfWeek.Saturday) gun = "Cmt";
            if (tarih.DayOfWeek == DayOfWeek.Sunday) gun = "Paz";

            return gun;
        }

        public static string ShortWeekDayName(DateTime tarih)
        {
            // Works the same way as WeekDayName, but yields two-letter forms instead of
            // three-letter ones.
            string gun = "";

            if (tarih.DayOfWeek == DayOfWeek.Monday) gun = "Pt";
            if (tarih.DayOfWeek == DayOfWeek.Tuesday) gun = "Sl";
            if (tarih.DayOfWeek == DayOfWeek.Wednesday) gun = "Çr";
            if (tarih.DayOfWeek == DayOfWeek.Thursday) gun = "Pr";
            if (tarih.DayOfWeek == DayOfWeek.Friday) gun = "Cm";
            if (tarih.DayOfWeek == DayOfWeek.Saturday) gun = "Ct";
            if (tarih.DayOfWeek == DayOfWeek.Sunday) gun = "Pz";

            return gun;
        }

        public static int CalculateAge(DateTime birthDate, DateTime now)
        {            
            // Starts from the year difference and subtracts one if the birthday has not yet come
            // in the current year. For example, a birth month 6 day 15 with now at month 6 day 10
            // and a year gap of 30 gives 29.
            int age = now.Year - birthDate.Year;
            if (now.Month < birthDate.Month || (now.Month == birthDate.Month && now.Day < birthDate.Day)) age--;  
   
            // A birth date later than now would give a negative result, so the result is clamped
            // to 0.
            if (age < 0) age = 0;
            return age;
        }
        
        #region Date To Text

        public static string D2t(DateTime tarih)
        {
            // The formatted text is wrapped in single quotes, so the returned string includes the
            // quote characters themselves.
            return "'" + tarih.ToString("yyyyMMdd HH:mm") + "'";
        }

        public static string Dt(DateTime tarih)
        {
            return "'" + tarih.ToString("yyyyMMdd HH:mm:ss") + "'";
        }

        public static string Ds(DateTime tarih)
        {
            return "'" + tarih.ToString("yyyyMMdd") + "'";
        }

        public static string D2h(DateTime tarih)
        {
            return "'" + tarih.ToString("HH:mm") + "'";
        }
        #endregion Date To Text
    }
}
