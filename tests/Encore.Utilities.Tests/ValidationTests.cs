/*
 * Checks Validator's field checks, Utility's email and number checks, and XmlSchemaValidator.
 * ValidateXml takes document text and schema text and returns a ValidationResults, which is valid
 * when it holds no failures. The XML tests cover a good document, a schema violation, a malformed
 * document and many calls running in parallel.
 */
using System;
using System.Globalization;
using System.Linq;
using Encore.Utilities;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Xunit;

namespace Encore.Utilities.Tests
{
    public class ValidationTests
    {
        [Fact]
        public void FieldChecksPassAGoodFieldAndFailABadOne()
        {
            Assert.True(Validator.ValidateRequired("x"));
            Assert.False(Validator.ValidateRequired(string.Empty));
            Assert.False(Validator.ValidateNotZero(0));
            Assert.True(Validator.ValidateGreaterThanZero(1));
            Assert.False(Validator.ValidateDatabaseId(-1));
            Assert.True(Validator.ValidateLength("abc", 3, 3));
            Assert.False(Validator.ValidateLength("abcd", 1, 3));
            // Letters, a digit and a symbol pass, while letters alone fail.
            Assert.True(Validator.IsAlphaAndNumeric("abc1!"));
            Assert.False(Validator.IsAlphaAndNumeric("abc"));
            Assert.True(Validator.IsAlphaNumeric("abc123"));
            Assert.False(Validator.IsAlphaNumeric("abc-123"));
            Assert.True(Validator.IsNumeric("0123"));
            // Leading zeros are accepted, but the minus sign is not a digit, so "-1" fails.
            Assert.False(Validator.IsNumeric("-1"));
            Assert.True(Validator.IsHex("0aF9"));
            Assert.False(Validator.IsHex("0g"));
            Assert.True(Validator.IsAscii("a b~"));
            Assert.False(Validator.IsAscii("caf\u00e9"));
            Assert.True(Validator.IsUnicode("caf\u00e9 1!"));
            // é passes, but a tab is a control character and fails.
            Assert.False(Validator.IsUnicode("a\tb"));
            Assert.True(Validator.IsAsciiNoSpace("a!b"));
            Assert.False(Validator.IsAsciiNoSpace("a b"));
            Assert.True(Validator.IsEmailAddress("jo.smith@example.com"));
            Assert.False(Validator.IsEmailAddress("jo.smith"));
            // Null gives false instead of throwing.
            Assert.False(Validator.IsNumeric(null));
        }

        [Fact]
        public void DateChecksFollowTheSqlRanges()
        {
            // DateTime.MinValue counts as no date when a date is required, yet it passes the
            // format check, while 1700, outside the SQL range, fails.
            Assert.False(Validator.ValidateDateRequired(DateTime.MinValue));
            Assert.True(Validator.ValidateDateFormat(DateTime.MinValue));
            Assert.False(Validator.ValidateDateFormat(new DateTime(1700, 1, 1)));
            Assert.True(Validator.ValidateSmallDateRequired(new DateTime(2000, 1, 1)));
            // 2080 is past the upper end of the smalldatetime range.
            Assert.False(Validator.ValidateSmallDateRequired(new DateTime(2080, 1, 1)));
        }

        [Fact]
        public void UsDatesNeedARealDayAndAFourDigitYear()
        {
            Assert.True(Validator.IsUSDate("02/29/2024"));
            // 2023 has no February 29 and April has only 30 days; two-digit years, month 13, a
            // missing year, letters and empty parts also fail.
            Assert.False(Validator.IsUSDate("02/29/2023"));
            Assert.False(Validator.IsUSDate("04/31/2024"));
            Assert.False(Validator.IsUSDate("12/31/20"));
            Assert.False(Validator.IsUSDate("13/01/2024"));
            Assert.False(Validator.IsUSDate("12/31"));
            Assert.False(Validator.IsUSDate("ab/01/2024"));
            Assert.False(Validator.IsUSDate("12//2024"));
        }

        [Fact]
        public void UtilityEmailAndNumberChecks()
        {
            Assert.True(Utility.isValidEmail("jo.smith@example.co.uk"));
            Assert.False(Utility.isValidEmail("jo.smith@"));
            // The empty string counts as a valid email, so an empty optional field passes.
            Assert.True(Utility.isValidEmail(string.Empty));
            Assert.True(Utility.IsNumeric("12"));
            Assert.False(Utility.IsNumeric("twelve"));
            Assert.False(Utility.IsNumeric(null));
            // Under German culture "1.234,5" is a number (dot for grouping, comma for decimals);
            // under invariant culture "1,2x" fails because of the trailing letter.
            Assert.True(Utility.IsNumeric("1.234,5", new CultureInfo("de-DE")));
            Assert.False(Utility.IsNumeric("1,2x", CultureInfo.InvariantCulture));
        }

        private const string Schema =
            "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\">" +
            "<xs:element name=\"order\"><xs:complexType><xs:sequence>" +
            "<xs:element name=\"qty\" type=\"xs:int\"/>" +
            "</xs:sequence></xs:complexType></xs:element></xs:schema>";

        [Fact]
        public void ValidDocumentGivesNoResults()
        {
            ValidationResults results = XmlSchemaValidator.ValidateXml("<order><qty>3</qty></order>", Schema);
            Assert.True(results.IsValid);
            Assert.Equal(0, results.Count);
            // A document carrying a utf-16 encoding declaration inside a .NET string is also
            // accepted.
            Assert.True(XmlSchemaValidator.ValidateXml("<?xml version=\"1.0\" encoding=\"utf-16\"?><order><qty>3</qty></order>", Schema).IsValid);
        }

        [Fact]
        public void ConcurrentCallsKeepTheirOwnResults()
        {
            // 200 calls run in parallel, alternating valid and invalid input; each call must see
            // only its own outcome, so results must not be shared between calls.
            System.Threading.Tasks.Parallel.For(0, 200, i =>
            {
                bool valid = i % 2 == 0;
                ValidationResults results = XmlSchemaValidator.ValidateXml(valid ? "<order><qty>3</qty></order>" : "<order><qty>x</qty></order>", Schema);
                Assert.Equal(valid, results.IsValid);
            });
        }

        [Fact]
        public void InvalidOrMalformedDocumentGivesResultsWithMessages()
        {
            ValidationResults invalid = XmlSchemaValidator.ValidateXml("<order><qty>three</qty></order>", Schema);
            Assert.False(invalid.IsValid);
            Assert.All(invalid, r => Assert.False(string.IsNullOrEmpty(r.Message)));

            ValidationResults malformed = XmlSchemaValidator.ValidateXml("<order><qty>3</qty>", Schema);
            // An unclosed order element cannot be parsed and yields exactly one result, which
            // carries a message.
            Assert.Equal(1, malformed.Count);
            Assert.False(string.IsNullOrEmpty(malformed.Single().Message));
        }
    }
}
