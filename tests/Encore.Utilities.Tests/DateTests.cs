/*
 * Checks Utility's date helpers. These cover the therapy day that begins at a given hour,
 * differences measured in a chosen date part, and fixed-offset local/UTC shifts. They also cover
 * SQL datetime range checks and clamping, equality to the second, parsing from text, and a numeric
 * day code. Dates are built from literals, and the text round trips use the current culture for
 * both formatting and parsing.
 */
using System;
using Encore.Utilities;
using Xunit;

namespace Encore.Utilities.Tests
{
    public class DateTests
    {
        [Fact]
        public void TherapyDayBeforeItsStartHourBelongsToThePreviousDay()
        {
            // With a start hour of 12, 08:00 on March 5 is before the therapy day begins, so it
            // belongs to March 4; at exactly 12:00 it is March 5, and a start hour of 0 never
            // moves the day back.
            Assert.Equal(new DateTime(2024, 3, 4), Utility.GetTherapyDay(12, new DateTime(2024, 3, 5, 8, 0, 0)));
            Assert.Equal(new DateTime(2024, 3, 5), Utility.GetTherapyDay(12, new DateTime(2024, 3, 5, 12, 0, 0)));
            Assert.Equal(new DateTime(2024, 3, 5), Utility.GetTherapyDay(0, new DateTime(2024, 3, 5, 8, 0, 0)));
        }

        [Fact]
        public void DateDiffGivesTheSizeOfTheDifferenceInTheAskedPartOrMinusOneForAnUnknownPart()
        {
            DateTime start = new DateTime(2024, 1, 1);
            DateTime end = new DateTime(2024, 1, 31, 12, 0, 0);
            // Jan 1 00:00 to Jan 31 12:00 is 30.5 days, and swapping the arguments gives the same
            // positive size; hours are 30.5 × 24 = 732, months divide the days by 30, and years
            // divide them by 365.25.
            Assert.Equal(30.5, Utility.DateDiff(Utility.DatePart.Days, start, end));
            Assert.Equal(30.5, Utility.DateDiff(Utility.DatePart.Days, end, start));
            Assert.Equal(732, Utility.DateDiff(Utility.DatePart.Hours, start, end));
            Assert.Equal(30.5 / 30, Utility.DateDiff(Utility.DatePart.Months, start, end));
            Assert.Equal(30.5 / 365.25, Utility.DateDiff(Utility.DatePart.Years, start, end));
            // A DatePart value outside the enum's members gives -1.
            Assert.Equal(-1, Utility.DateDiff((Utility.DatePart)99, start, end));
        }

        [Fact]
        public void LocalAndUtcTimesShiftByTheOffsetButKeepTheBounds()
        {
            DateTime utc = new DateTime(2024, 3, 5, 12, 0, 0);
            // 12:00 UTC at offset -5 is 07:00 local, and converting to UTC adds the 5 hours back,
            // giving 17:00; MinValue and MaxValue are returned unchanged instead of overflowing.
            Assert.Equal(new DateTime(2024, 3, 5, 7, 0, 0), Utility.ToLocalTime(utc, -5));
            Assert.Equal(new DateTime(2024, 3, 5, 17, 0, 0), Utility.ToUTCTime(utc, -5));
            Assert.Equal(DateTime.MinValue, Utility.ToLocalTime(DateTime.MinValue, -5));
            Assert.Equal(DateTime.MaxValue, Utility.ToUTCTime(DateTime.MaxValue, -5));
        }

        [Fact]
        public void SqlDateRangesAreCheckedAndClamped()
        {
            // Year 1600 is before the SQL minimum, so it is clamped up to MinSqlDateTime, and
            // MaxValue is clamped down to MaxSqlDateTime.
            Assert.Equal(Utility.MinSqlDateTime, Utility.GetSafeSqlDateTime(new DateTime(1600, 1, 1)));
            Assert.Equal(Utility.MaxSqlDateTime, Utility.GetSafeSqlDateTime(DateTime.MaxValue));
            Assert.True(Utility.IsSqlDateTime(new DateTime(2000, 1, 1)));
            Assert.False(Utility.IsSqlDateTime(new DateTime(1700, 1, 1)));
            // The overloads differ on missing input: a null DateTime? fails, a null object passes,
            // and an empty string fails.
            Assert.False(Utility.IsSqlDateTime((DateTime?)null));
            Assert.True(Utility.IsSqlDateTime((object)null));
            Assert.False(Utility.IsSqlDateTime(string.Empty));
            Assert.True(Utility.IsSqlDateTime(new DateTime(2000, 1, 1).ToString()));
            Assert.True(Utility.IsSqlSmallDateTime(new DateTime(2000, 1, 1)));
            // 1899-12-31 is one day before smalldatetime's range starts on 1900-01-01.
            Assert.False(Utility.IsSqlSmallDateTime(new DateTime(1899, 12, 31)));
        }

        [Fact]
        public void DatesAreComparedToTheSecondAndReadFromText()
        {
            // Milliseconds are ignored, so 100 ms and 900 ms within the same second count as
            // equal.
            Assert.True(Utility.AreDatesEqual(new DateTime(2024, 3, 5, 8, 0, 0, 100), new DateTime(2024, 3, 5, 8, 0, 0, 900)));
            Assert.False(Utility.AreDatesEqual(new DateTime(2024, 3, 5, 8, 0, 0), new DateTime(2024, 3, 5, 8, 0, 1)));
            DateTime when = new DateTime(2024, 3, 5, 8, 0, 0);
            Assert.Equal(when, Utility.ProcessDate(when.ToString()));
            // Whitespace-only text gives DateTime.MinValue instead of throwing.
            Assert.Equal(DateTime.MinValue, Utility.ProcessDate("   "));
        }

        [Fact]
        public void Vic90DayCodeComesFromYearMonthAndDay()
        {
            Assert.Equal(49, Utility.GenerateVIC90DayCode(new DateTime(2024, 3, 15, 12, 0, 0)));
        }
    }
}
