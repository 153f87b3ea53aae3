/// <summary>
/// Data Validation utility methods
/// </summary>
using System;

namespace Encore.Utilities
{
using System.Text.RegularExpressions;

    public static class Validator
    {
        /// <summary>
        /// A null or empty string fails, but whitespace such as " " passes because only emptiness
        /// is tested.
        /// </summary>
        public static bool ValidateRequired(string field)
        {
            return !String.IsNullOrEmpty(field);
        }

        [Obsolete("Utilities.Validator.ValidateRequired(int) is a non-sense function.")]
        public static bool ValidateRequired(int field)
        {
            // Every int value passes, so this overload never rejects input.
            return true;
        }

        public static bool ValidateNotZero(int field)
        {
            return (field != 0);
        }

        public static bool ValidateGreaterThanZero(int field)
        {
            return (field > 0);
        }

        /// <summary>
        /// Validate id to be a valid foreign key reference
        /// </summary>
        /// <param name="id"></param>
        public static bool ValidateDatabaseId(int id)
        {
            // Zero and negative ids are rejected; only ids of 1 or more pass.
            return (id > 0);
        }

        public static bool ValidateDateRequired(DateTime field)
        {
            return Utility.IsSqlDateTime(field);
        }

        public static bool ValidateSmallDateRequired(DateTime field)
        {
            return Utility.IsSqlSmallDateTime(field);
        }

        public static bool ValidateDateFormat(DateTime field)
        {
            // Date not required but if provided as a valid Sql Date Time

            if (field == DateTime.MinValue)
                return true;
                    
            return Utility.IsSqlDateTime(field);
        }

        public static bool ValidateLength(string field, int minLength, int maxLength)
        {
            // Both bounds are inclusive: with min 3 and max 5, lengths 3, 4 and 5 pass and lengths
            // 2 and 6 fail.
            if ((field.Length < minLength) || (field.Length > maxLength))
                return false;
            return true;
        }

        public static bool IsAlphaAndNumeric(String field)
        {
            if (field == null)
            {
                return false;
            }
            // The two lookaheads need at least one digit and at least one ASCII letter somewhere
            // in the string, and any other characters are allowed, so "a-1" passes while "abc" and
            // "123" fail.
            Regex objAlphaNumericPattern = new Regex("(?=.*\\d)(?=.*[a-zA-Z]).*$");
            bool b = objAlphaNumericPattern.IsMatch(field);
            return b;
        }

        public static bool IsAlphaNumeric(String field)
        {
            if (field == null)
            {
                return false;
            }
            // The pattern finds any character outside ASCII letters and digits, and its result is
            // negated; an empty string has no such character and so passes.
            Regex objAlphaNumericPattern = new Regex("[^a-zA-Z0-9]");
            bool b = objAlphaNumericPattern.IsMatch(field);
            return !b;
        }

        public static bool IsNumeric(String field)
        {
            if (field == null)
            {
                return false;
            }
            // As with the other negated patterns, an empty string returns true, and non-ASCII
            // digits fail.
            Regex notDigitPat = new Regex("[^0-9]");
            bool b = notDigitPat.IsMatch(field);
            return !b;
        }

        public static bool IsHex(String field)
        {
            if (field == null)
            {
                return false;
            }
            Regex notHexPat = new Regex("[^a-fA-F0-9]");
            bool b = notHexPat.IsMatch(field);
            return !b;
        }

        public static bool IsUSDate(String field)
        {
            if (field == null) return false;
            // Any of the four separators may be used and they may be mixed, but there must be
            // exactly three parts in month, day, year order.
            string[] dateparts = field.Split(new char[] { '/', '.', '-', ','});
            if (dateparts.Length != 3) return false;
            // A non-numeric or blank part fails.
            int month, day, year;
            if (!int.TryParse(dateparts[0], out month) || !int.TryParse(dateparts[1], out day) || !int.TryParse(dateparts[2], out year))
                return false;
            // The year must lie in DateTime's range of 1 to 9999 and be written with four
            // characters after trimming, so "24" fails and "0024" passes.
            if ((year < DateTime.MinValue.Year) || (year > DateTime.MaxValue.Year) || ((dateparts[2].Trim().Length != 4)))
                return false;

            int maxday;

            switch(month)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12: maxday = 31; break;

                case 2:
                    // February gets 29 days only when DateTime.IsLeapYear says the parsed year is
                    // a leap year.
                    if (DateTime.IsLeapYear(year)) maxday = 29;
                    else maxday = 28;
                    break;

                case 4:
                case 6:
                case 9:
                case 11: maxday = 30; break;

                default:
                    // A month outside 1 to 12, including 0 or a negative value, fails here.
                    return false;
            }
            if (day < 1 || day > maxday) return false;
            return true;
        }

        public static bool IsAscii(String field)
        {
            if (field == null)
            {
                return false;
            }
            // The allowed range runs from space to tilde, so tabs, newlines and any non-ASCII
            // character make the string fail.
            Regex notAsciiPat = new Regex("[^ -~]");
            bool b = notAsciiPat.IsMatch(field);
            return !b;           
        }

        public static bool IsUnicode(String field)
        {
            if (field == null)
            {
                return false;
            }
            // Only punctuation, symbols, letters, numbers and space separators are allowed, so
            // control characters, line breaks and combining marks fail.
            Regex unicodePat = new Regex(@"[^\p{P}\p{S}\p{L}\p{N}\p{Zs}]");
            bool b = unicodePat.IsMatch(field);
            return !b;
        }

        public static bool IsAsciiNoSpace(String field)
        {
            if (field == null)
            {
                return false;
            }
            // The range starts at '!' rather than space, so a space fails here, unlike in IsAscii.
            Regex asciiPat = new Regex("[^!-~]");
            bool b = asciiPat.IsMatch(field);
            return !b;
        }

        public static bool IsEmailAddress(String field)
        {
            if (field == null)
            {
                return false;
            }
            // The part before '@' is word characters optionally joined by single - + . or '
            // characters, and the part after '@' needs at least one dot before its last segment.
            Regex emailPat = new Regex(@"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
            bool b = emailPat.IsMatch(field);
            return b;
        }

        /// <summary>
        /// Describes the return values of the number validation methods.
        /// </summary>
        public enum NHSNumError
        {
            Valid_Number = 0,
            Length_Error = 1,
            Character_Error = 2,
            CheckDigit_Error = 3,
        }

        /// <summary>
        /// Validates an NHS number
        /// </summary>
        /// <param name="number">Number to be validated.</param>
        public static NHSNumError ValidateNHSNumber(string number)
        {
            // A null string or a non-digit character throws inside this block, and the catch turns
            // either case into Character_Error.
            try
            {
                if(number.Length !=10)
                {
                    return NHSNumError.Length_Error;
                }

                int check = 0;
                int mul = 10;
                int index = 0;

                // The first nine digits are weighted 10 down to 2 and summed; for "0000000019"
                // only the ninth digit counts, giving 1*2 = 2.
                while (mul > 1)
                {
                    check = check + (Convert.ToInt32(number.Substring(index,1))*mul);
                    mul = mul - 1;
                    index = index + 1;
                }

                int mod = check % 11;
                // Continuing the example, 2 % 11 = 2 and 11 - 2 = 9, which matches the tenth
                // digit, so the number is valid.
                mod = 11-mod;

                // A result of 10 cannot be written as one check digit, so that number is always
                // rejected.
                if(mod==10)
                {
                    return NHSNumError.CheckDigit_Error;
                }

                if(mod==11)
                {
                    // A sum divisible by 11 gives 11 here, and that result maps to a check digit
                    // of 0.
                    mod=0;
                }

                if (mod == Convert.ToInt32(number.Substring(9,1)))
                {
                    return NHSNumError.Valid_Number;
                }

                return NHSNumError.CheckDigit_Error;				
            }
            catch
            {
                return NHSNumError.Character_Error;
            }

        }
    }
}
