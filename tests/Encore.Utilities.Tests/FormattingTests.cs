/*
 * Checks Utility's text formatting: names and addresses filled from templates, NHS numbers,
 * pressures, time spans, exception chains and small text helpers. The constructor sets the
 * invariant culture on the test thread. xUnit builds a new instance for each fact, so every fact
 * starts with templates and number formats that do not depend on the machine. The last fact then
 * changes the culture partway through.
 */
using System;
using System.Globalization;
using System.Threading;
using Encore.Utilities;
using Encore.Utilities.DataContainers;
using Xunit;

namespace Encore.Utilities.Tests
{
    public class FormattingTests
    {
        public FormattingTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void FullNameUsesTheResourceTemplateOrTheCallersOne()
        {
            PersonNameDC name = new PersonNameDC { FirstName = "John", MiddleName = "Quincy", LastName = "Smith" };
            // With no template passed, the resource template puts the last name first, followed by
            // a comma.
            Assert.Equal("Smith, John Quincy", Utility.FormatFullName(name));
            // Tokens are matched whether they are written in lower or upper case.
            Assert.Equal("John Smith", Utility.GetFullName("John", "Smith", "%firstname% %lastname%"));
            Assert.Equal("John Q Smith", Utility.GetFullName("John", "Q", "Smith", "%FIRSTNAME% %MIDDLENAME% %LASTNAME%"));
        }

        [Fact]
        public void FullNameDropsSeparatorsOfMissingParts()
        {
            // A missing part drops its separator too, so a last name alone gives no stray comma,
            // and all-null parts give the empty string.
            Assert.Equal("Smith", Utility.GetFullName(null, "Smith", null));
            Assert.Equal(string.Empty, Utility.GetFullName(null, null, null));
        }

        [Fact]
        public void AddressFollowsItsCountrysFormatAndDropsEmptyLines()
        {
            AddressDC address = new AddressDC { Address1 = "10 Downing Street", City = "London", PostalCode = "SW1A 2AA", Country = "gb" };
            // The lowercase "gb" still selects that country's format, which puts each part on its
            // own line; the empty Address2 line is dropped.
            Assert.Equal(new[] { "10 Downing Street", "London", "SW1A 2AA", "gb" }, Utility.FormatAddress(address));
        }

        [Fact]
        public void AddressOfACountryWithoutItsOwnFormatUsesTheDefault()
        {
            AddressDC address = new AddressDC { Address1 = "1 Main St", Address2 = "Suite 4", City = "Springfield", State = "IL", PostalCode = "62701", Country = "US" };
            // US has no format of its own, so the default puts city, state and postal code on one
            // line; with only Address1 and Country set, every other line disappears.
            Assert.Equal(new[] { "1 Main St", "Suite 4", "Springfield, IL 62701", "US" }, Utility.FormatAddress(address));
            Assert.Equal(new[] { "1 Main St", "FR" }, Utility.FormatAddress(new AddressDC { Address1 = "1 Main St", Country = "FR" }));
        }

        [Fact]
        public void ValidNhsNumberIsDashedAndAnInvalidOneKeptOrDropped()
        {
            // A valid number is split into groups of 3, 3 and 4 digits separated by dashes.
            Assert.Equal("943-476-5919", Utility.FormatNHSNumber("9434765919", false));
            Assert.Equal("9434765918 (invalid)", Utility.FormatNHSNumber("9434765918", true));
            // With false, an invalid number gives the empty string instead of the marked-up text.
            Assert.Equal(string.Empty, Utility.FormatNHSNumber("9434765918", false));
        }

        [Fact]
        public void NhsNumberValidationNamesWhatIsWrong()
        {
            Assert.Equal(Validator.NHSNumError.Valid_Number, Validator.ValidateNHSNumber("9434765919"));
            Assert.Equal(Validator.NHSNumError.Length_Error, Validator.ValidateNHSNumber("943476591"));
            Assert.Equal(Validator.NHSNumError.Character_Error, Validator.ValidateNHSNumber("94347A5919"));
            Assert.Equal(Validator.NHSNumError.Character_Error, Validator.ValidateNHSNumber(null));
            // Ten digits with a wrong last digit fail only the check digit; null counts as a
            // character error, not a length error.
            Assert.Equal(Validator.NHSNumError.CheckDigit_Error, Validator.ValidateNHSNumber("9434765918"));
        }

        [Fact]
        public void PressuresShowTheValuesThatAreSet()
        {
            // Values are shown with one decimal place; a zero low value is left out, and with a
            // high value of -1 as well, nothing is shown.
            Assert.Equal("5.0 - 12.5", Utility.FormatPressure(5f, 12.5f));
            Assert.Equal("12.5", Utility.FormatPressure(0f, 12.5f));
            Assert.Equal(string.Empty, Utility.FormatPressure(0f, -1f));
        }

        [Fact]
        public void TimeSpansFoldDaysIntoHoursAndRoundOnlyWhenAsked()
        {
            // 1:29:30 rounds up to 1:30 and 1:59:45 to 2:00; the day in 1.02:00 folds into 26
            // hours; without rounding, 1.03:05:59 shows 27:05 with the seconds dropped.
            Assert.Equal("1:30", Utility.FormatTimeSpan(new TimeSpan(1, 29, 30)));
            Assert.Equal("2:00", Utility.FormatTimeSpan(new TimeSpan(1, 59, 45)));
            Assert.Equal("26:00", Utility.FormatTimeSpan(new TimeSpan(1, 2, 0, 0)));
            Assert.Equal("27:05", Utility.FormatTimeSpanWithoutRounding(new TimeSpan(1, 3, 5, 59)));
        }

        [Fact]
        public void ExceptionMessagesAreJoinedDownTheInnerChain()
        {
            System.Exception error = new InvalidOperationException("outer", new System.Exception("inner"));
            string nl = Environment.NewLine;
            // Each message down the inner chain is followed by a newline; extra text goes after
            // one more newline and is not followed by one.
            Assert.Equal("outer" + nl + "inner" + nl, Utility.FormatException(error));
            Assert.Equal("outer" + nl + "inner" + nl + nl + "more", Utility.FormatException(error, "more"));
            Assert.Equal(string.Empty, Utility.FormatException(null));
        }

        [Fact]
        public void TextHelpersTruncateBreakEscapeAndParse()
        {
            Assert.Equal(3.45m, Utility.Truncate(3.4567m, 2));
            // The culture is German, with a comma decimal separator, while the UI culture is US;
            // Truncate still gives 1234.56, so its result does not depend on the separator.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Assert.Equal(1234.56m, Utility.Truncate(1234.5678m, 2));
            // A space is inserted after every fifth character.
            Assert.Equal("abcd efgh ij", Utility.BreakLongString("abcdefghij", 5));
            Assert.Equal("a%20b%26", Utility.escape("a b&"));
            Assert.Equal(2.10m, Utility.ParseDeviceFirmwareVersion("v2.10b"));
            // Letters around a single number are ignored ("v2.10b" gives 2.10), but a version with
            // two dots gives 0.
            Assert.Equal(0m, Utility.ParseDeviceFirmwareVersion("1.2.3"));
        }
    }
}
