/*
 * Checks DateTimeUtil month and weekday names, age counting, and the quoted text it builds for
 * SQL, all from one fixed moment at 09:05:07.
 */
using System;
using Xunit;

namespace Brabevia.Tests
{
    public class DateTimeUtilTests
    {
        [Fact]
        public void NamesAgeAndSqlText()
        {
            DateTime t = new DateTime(2026, 12, 11, 9, 5, 7);
            Assert.Equal("Şubat", DateTimeUtil.Monthname(2));
            // A month outside 1 to 12 gives an empty string.
            Assert.Equal("", DateTimeUtil.Monthname(13));
            Assert.Equal("Cum", DateTimeUtil.WeekDayName(t));
            Assert.Equal("Pz", DateTimeUtil.ShortWeekDayName(t.AddDays(2)));
            // A birthday counts only once its day is reached, so a birth date one day later in the
            // year gives 35 and the same day gives 36; a birth after the moment gives 0.
            Assert.Equal(35, DateTimeUtil.CalculateAge(new DateTime(1990, 12, 12), t));
            Assert.Equal(36, DateTimeUtil.CalculateAge(new DateTime(1990, 12, 11), t));
            Assert.Equal(0, DateTimeUtil.CalculateAge(new DateTime(2030, 1, 1), t));
            // Seconds appear only in Dt, and Ds drops the time.
            Assert.Equal("'20261211 09:05'", DateTimeUtil.D2t(t));
            Assert.Equal("'20261211 09:05:07'", DateTimeUtil.Dt(t));
            Assert.Equal("'20261211'", DateTimeUtil.Ds(t));
            Assert.Equal("'09:05'", DateTimeUtil.D2h(t));
        }
    }
}
