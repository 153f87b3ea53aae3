/*
 * Checks Utility's loose converters. The GetSafe family returns the target type's default when
 * input is missing or unparseable, and the nullable family returns null in the same cases. The
 * enum helpers map names and numbers in both directions. Each fact uses only literal inputs, so
 * the tests need no setup and can run in any order.
 */
using System;
using Encore.Utilities;
using Xunit;

namespace Encore.Utilities.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void SafeGettersConvertLooseValuesAndFallBackToTheirDefaults()
        {
            Assert.Equal(42, Utility.GetSafeInt("42"));
            // "forty" cannot be parsed, so the int default 0 comes back instead of an exception.
            Assert.Equal(0, Utility.GetSafeInt("forty"));
            int parsed;
            Assert.True(Utility.TryGetSafeInt(7, out parsed));
            Assert.Equal(7, parsed);
            // 3.5 has a fraction, so the Try form reports false instead of rounding or truncating
            // it.
            Assert.False(Utility.TryGetSafeInt(3.5, out parsed));
            Assert.Equal(9000000000L, Utility.GetSafeInt64("9000000000"));
            // Negative text has no uint value and falls back to 0u.
            Assert.Equal(0u, Utility.GetSafeUint("-1"));
            Assert.Equal((short)12, Utility.GetSafeShort("12"));
            // 40000 is above short.MaxValue (32767), so the out-of-range value gives 0 instead of
            // wrapping around.
            Assert.Equal(0, Utility.GetSafeShort("40000"));
            Assert.Equal(5m, Utility.GetSafeDecimal("5"));
            Assert.Equal(2.5, Utility.GetSafeDouble(2.5));
            // DBNull, as read from an empty database column, counts as missing.
            Assert.Equal(0f, Utility.GetSafeFloat(DBNull.Value));
            Assert.Equal(3f, Utility.GetSafeSingle("3"));
            // A missing value gives an empty string, not null, so callers can use the result
            // without a null check.
            Assert.Equal(string.Empty, Utility.GetSafeString(DBNull.Value));
            Assert.Equal("12", Utility.GetSafeString(12));
            Assert.Equal(new Guid("6f9619ff-8b86-d011-b42d-00c04fc964ff"), Utility.GetSafeGuid("6f9619ff-8b86-d011-b42d-00c04fc964ff"));
            Assert.Equal(Guid.Empty, Utility.GetSafeGuid("not a guid"));
        }

        [Fact]
        public void BooleansAcceptWordsAndNumbersButOnlyTheNullableOneLimitsThemToZeroAndOne()
        {
            Assert.True(Utility.GetSafeBoolean("TRUE"));
            // The non-nullable getter treats any nonzero number as true, here 7.
            Assert.True(Utility.GetSafeBoolean("7"));
            Assert.False(Utility.GetSafeBoolean(null));
            Assert.True(Utility.GetSafeNullableBoolean("1"));
            // The nullable getter accepts only 0 and 1 as numbers, so "7" gives null instead of
            // true.
            Assert.Null(Utility.GetSafeNullableBoolean("7"));
            Assert.Null(Utility.GetSafeNullableBoolean(DBNull.Value));
            // ConvertBoolFalse and ConvertBoolTrue differ only in what null maps to (false and
            // true respectively); a real value is kept, as the assertion after next shows.
            Assert.False(Utility.ConvertBoolFalse(null));
            Assert.True(Utility.ConvertBoolTrue(null));
            Assert.False(Utility.ConvertBoolTrue(false));
        }

        [Fact]
        public void NullableGettersGiveNullForMissingOrBadValues()
        {
            Assert.Equal(5, Utility.GetSafeNullableInt("5"));
            Assert.Null(Utility.GetSafeNullableInt("five"));
            Assert.Equal((byte)200, Utility.GetSafeNullableByte("200"));
            // 300 is above byte's maximum of 255, so the result is null instead of a wrapped
            // value.
            Assert.Null(Utility.GetSafeNullableByte("300"));
            Assert.Equal(4f, Utility.GetSafeNullableFloat("4"));
            Assert.Equal(1.5, Utility.GetSafeNullableDouble(1.5));
            Assert.Null(Utility.GetSafeNullableUint("-3"));
            DateTime when = new DateTime(2024, 3, 15, 10, 30, 0);
            Assert.Equal(when, Utility.GetSafeNullableDateTime(when));
            Assert.Null(Utility.GetSafeNullableDateTime("no date"));
        }

        [Fact]
        public void DateTimeGettersTellMissingAndBadValuesApart()
        {
            DateTime when = new DateTime(2024, 3, 15, 10, 30, 0);
            Assert.Equal(when, Utility.GetSafeDateTime(when));
            Assert.Equal(when, Utility.GetSafeDateTime(when.ToString()));
            Assert.Equal(DateTime.MinValue, Utility.GetSafeDateTime(DBNull.Value));
            Assert.Equal(DateTime.MinValue, Utility.GetSafeDateTime("no date"));
            Assert.Equal(when, Utility.TryGetDateTime(when.ToString()));
            Assert.Null(Utility.TryGetDateTime(DBNull.Value));
            Assert.Null(Utility.TryGetDateTime("no date"));
        }

        [Fact]
        public void EnumTypeToTakesNamesAndNumbersAndFallsBackToTheDefault()
        {
            Assert.Equal(DayOfWeek.Monday, Utility.EnumTypeTo<DayOfWeek>("Monday"));
            Assert.Equal(DayOfWeek.Wednesday, Utility.EnumTypeTo<DayOfWeek>(3));
            // An unknown name falls back to default(DayOfWeek), which is Sunday with value 0.
            Assert.Equal(DayOfWeek.Sunday, Utility.EnumTypeTo<DayOfWeek>("Someday"));
            // An explicit fallback argument replaces default(T) for both bad text and DBNull.
            Assert.Equal(DayOfWeek.Friday, Utility.EnumTypeTo("Someday", DayOfWeek.Friday));
            Assert.Equal(DayOfWeek.Friday, Utility.EnumTypeTo(DBNull.Value, DayOfWeek.Friday));
            // The type argument need not be an enum; text convertible to int is accepted too.
            Assert.Equal(12, Utility.EnumTypeTo<int>("12"));
        }

        [Fact]
        public void EnumsConvertToTheirNames()
        {
            Assert.Equal("Friday", Utility.ConvertEnumToString(DayOfWeek.Friday));
            // A plain int is not an enum value, so its name is the empty string.
            Assert.Equal(string.Empty, Utility.ConvertEnumToString(5));
            var names = Utility.ConvertEnumToStringDictionary<DayOfWeek>();
            // There are seven entries, one per DayOfWeek member, each keyed by the value and
            // holding its name.
            Assert.Equal(7, names.Count);
            Assert.Equal("Saturday", names[DayOfWeek.Saturday]);
        }

        [Fact]
        public void EnumDictionaryOfATypeThatIsNoEnumThrowsTheLibrarysArgumentException()
        {
            // The exception is the library's own type, which derives from
            // System.ArgumentException, and its ParamName names the generic parameter T.
            var error = Assert.Throws<Encore.Exception.ArgumentException>(() => Utility.ConvertEnumToStringDictionary<int>());
            Assert.Equal("T", error.ParamName);
        }
    }
}
