/*
 * Gathers stateless static helpers used across the program: lenient converters that turn loosely
 * typed values, such as database fields that may be DBNull, into typed results with a fallback
 * instead of an exception, plus SQL date range checks and clamping. Image bytes flow through
 * GetThumbnail, which detects the format from the leading bytes, maps it to an ImageFormat,
 * letterboxes the picture with FixedSize and re-encodes it. Display text for names and addresses
 * is built by filling upper-case %PROPERTY% placeholders in resource templates through reflection.
 * Other helpers format time spans, pressures, exceptions and XML fragments. The class keeps no
 * mutable state of its own; its only fields are the readonly SQL date bounds, so no call order is
 * required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Configuration;
using System.Xml;

using Encore.Exception;
using Encore.Utilities.DataContainers;
using Encore.Utilities.Properties;

namespace Encore.Utilities
{
    /// <summary>
    /// Holds no mutable fields; because the class is static and non-generic it can also host
    /// StableSort as an extension method on IList&lt;T&gt;.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Units accepted by DateDiff; Ticks is pinned to 0 and each later member counts up by one,
        /// so the underlying values run from 0 for Ticks to 8 for Years.
        /// </summary>
        public enum DatePart
        {
            Ticks = 0,
            Milliseconds,
            Seconds,
            Minutes,
            Hours,
            Days,
            Months,
            Quarters,
            Years
        }

        /// <summary>
        /// Bounds of the SQL datetime range at whole-second precision; GetSafeSqlDateTime clamps to
        /// this pair, while the IsSqlDateTime overloads check against SqlDateTime.MinValue and
        /// MaxValue instead.
        /// </summary>
        public static readonly DateTime MinSqlDateTime = new DateTime(1753, 01, 01, 0, 0, 0);
        public static readonly DateTime MaxSqlDateTime = new DateTime(9999, 12, 31, 23, 59, 59);
        /// <summary>
        /// Range used by IsSqlSmallDateTime, where both ends count as inside.
        /// </summary>
        public static readonly DateTime MinSqlSmallDateTime = new DateTime(1900, 01, 01, 0, 0, 0);
        public static readonly DateTime MaxSqlSmallDateTime = new DateTime(2079, 01, 01, 0, 0, 0);

        #region Image Thumbnail Support

        /// <summary>
        /// Letterboxes imgPhoto into a new Width x Height bitmap. It scales by the smaller of the
        /// width and height ratios so the whole picture fits, keeps the aspect ratio, centres the
        /// result and leaves the unused bands in clearColor. Images smaller than the box are scaled
        /// up. The caller owns the returned image and must dispose it.
        /// </summary>
        private static Image FixedSize(Image imgPhoto, int Width, int Height, Color clearColor)
        {
            int sourceWidth = imgPhoto.Width;
            int sourceHeight = imgPhoto.Height;
            int sourceX = 0, sourceY = 0;
            int destX = 0, destY = 0;
            float r, ratioWidth, ratioHeight;

            // Scale factors that would make each side fit exactly; the smaller one is used so that
            // neither side overflows the box.
            ratioWidth = ((float)Width / sourceWidth);
            ratioHeight = ((float)Height / sourceHeight);

            // Height is the tighter side here, so the picture fills the height and is centred
            // horizontally, with destX holding half the spare width. Convert.ToInt16 rounds that
            // half-width to the nearest integer, sending exact halves to the even number.
            if (ratioHeight < ratioWidth)
            {
                r = ratioHeight;
                destX = System.Convert.ToInt16((Width - sourceWidth * r) / 2);
            }
            else
            {
                // Width is tighter, or both ratios are equal. Example: 400x200 into 100x100 gives
                // ratioWidth 0.25 and ratioHeight 0.5, so r = 0.25 and destY = (100 - 200 * 0.25)
                // / 2 = 25, leaving 25-pixel bands of clearColor above and below a 100x50 picture.
                r = ratioWidth;
                destY = System.Convert.ToInt16((Height - sourceHeight * r) / 2);
            }
            // Truncating casts, so the drawn area can fall one pixel short of the box, and that
            // strip keeps the clear colour.
            int destWidth = (int)(sourceWidth * r);
            int destHeight = (int)(sourceHeight * r);

            // The canvas is exactly Width x Height in 24-bit RGB with no alpha channel, so
            // transparent parts of the source show the cleared background colour.
            Bitmap bmPhoto = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
            bmPhoto.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);

            Graphics grPhoto = Graphics.FromImage(bmPhoto);

            // Clearing first fills the letterbox bands; the image is then drawn over the centre,
            // so these two steps cannot swap.
            grPhoto.Clear(clearColor);
            grPhoto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            grPhoto.DrawImage(imgPhoto,
                new Rectangle(destX, destY, destWidth, destHeight),
                new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight),
                GraphicsUnit.Pixel);
            // Only the Graphics is released here; the returned bitmap belongs to the caller, and
            // GetThumbnail disposes it in its finally block.
            grPhoto.Dispose();

            return bmPhoto;
        }
        #endregion

        #region ParseDeviceFirmwareVersion
        /// <summary>
        /// 
        /// </summary>
        /// <param name="firmwareVersion"></param>
        /// <returns></returns>
        public static decimal ParseDeviceFirmwareVersion(string firmwareVersion)
        {
            // Keeps each character that IsNumeric accepts on its own, such as a digit, plus every
            // dot, then parses the result with en-US rules so the dot is always the decimal
            // separator. Example: "v2.10b" gives "2.10" and returns 2.10. A string with two dots
            // such as "1.2.3", an empty string or one with no digits fails TryParse, which leaves
            // 0.
            decimal refNumber = 0;
            StringBuilder strBuilder = new StringBuilder();

            // A null firmwareVersion throws here, since the loop enumerates it before any check.
            foreach (char ch in firmwareVersion)
            {
                if (Utility.IsNumeric(ch) || ch == '.')
                {
                    strBuilder.Append(ch);
                }
            }

            CultureInfo provider = new CultureInfo("en-US");
            // AllowDecimalPoint alone permits no sign, whitespace or group separator. The TryParse
            // result is ignored because a failed parse sets refNumber to 0 anyway.
            decimal.TryParse(strBuilder.ToString(), NumberStyles.AllowDecimalPoint, provider.NumberFormat, out refNumber);
            return refNumber;
        }
        #endregion

        #region DateDiff
        /// <summary>
        /// Returns a Double Value for the difference between two dates.
        /// </summary>
        /// <param name="datePart"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static double DateDiff(DatePart datePart, DateTime startDate, DateTime endDate)
        {
            // The subtraction runs start minus end, but the absolute value taken at the end makes
            // argument order irrelevant for every listed unit. Months and quarters use fixed day
            // counts: 45 days is 1.5 months, and 182.5 days is 2 quarters, since a quarter here is
            // 91.25 days while a year is 365.25 days.
            double returnValue = 0;
            // Only the raw tick counts are subtracted and Kind is ignored, so a UTC value and a
            // local value are compared as if they were in the same zone.
            TimeSpan ts = new TimeSpan(startDate.Ticks - endDate.Ticks);
            switch (datePart)
            {
                case DatePart.Minutes:
                    // Get Total Minutes in time sheet
                    returnValue = ts.TotalMinutes;
                    break;
                case DatePart.Seconds:
                    // Get Total Seconds in Time sheet
                    returnValue = ts.TotalSeconds;
                    break;
                case DatePart.Ticks:
                    // Get Total Ticks in Time sheet
                    returnValue = ts.Ticks;
                    break;
                case DatePart.Milliseconds:
                    // Get Total Milliseconds in Time sheet
                    returnValue = ts.TotalMilliseconds;
                    break;
                case DatePart.Years:
                    // 1 Year == 365.25 days
                    returnValue = ts.TotalDays / 365.25;
                    break;
                case DatePart.Quarters:
                    // 1 Year = 365 days so 1 Quarter = (365 / 4) days
                    returnValue = ts.TotalDays / (365d / 4);
                    break;
                case DatePart.Days:
                    // This is pretty straight forwars
                    returnValue = ts.TotalDays;
                    break;
                case DatePart.Hours:
                    // 1 Hour is 1/24 of days
                    returnValue = ts.TotalHours;
                    break;
                case DatePart.Months:
                    // 1 Month = 30 Days
                    returnValue = ts.TotalDays / 30;
                    break;
                default:
                    // An unknown DatePart returns -1, which no absolute difference can be.
                    return -1;
            }
            // Example: a start 36 hours after the end with DatePart.Days gives ts = -1.5 days and
            // returns 1.5.
            return Math.Abs(returnValue);
        }
        #endregion

        #region CompareBytes
        /// <summary>
        /// 
        /// </summary>
        /// <param name="byte1"></param>
        /// <param name="byte2"></param>
        /// <returns></returns>
        public static bool CompareBytes(byte[] byte1, byte[] byte2)
        {
            // Two null arrays also return false, so a null never matches anything, not even
            // another null.
            if (byte1 == null || byte2 == null)
            {
                return false;
            }
            if (byte1.Length != byte2.Length)
            {
                return false;
            }

            // The loop stops at the first differing byte, so the time taken depends on where the
            // arrays first differ; two empty arrays match.
            bool isMatch = true;
            for (int i = 0; i < byte1.Length; i++)
            {
                if (byte1[i] != byte2[i])
                {
                    isMatch = false;
                    break;
                }
            }
            return isMatch;
        }
        #endregion

        #region GetSafeX
        /// <summary>
        /// The is-check on DateTime? also matches a plain boxed DateTime, which is returned as is.
        /// Anything else is parsed from obj.ToString() with the current culture. Null, DBNull
        /// (whose text is empty) and unparseable text give null.
        /// </summary>
        public static DateTime? GetSafeNullableDateTime(object obj)
        {
            try
            {
                if (obj is DateTime?)
                {
                    return (DateTime?)obj;
                }
                else
                {
                    DateTime res;

                    if (obj != null && DateTime.TryParse(obj.ToString(), out res))
                    {
                        return new DateTime?(res);
                    }
                }
            }
            catch
            {
                // Do Nothing
            }
            return null;
        }

        /// <summary>
        /// Delegates to TryGetSafeInt and ignores its success flag. A failed conversion leaves res
        /// at 0, so 0 comes back both for a real zero and for bad input; callers that must tell
        /// these apart should use TryGetSafeInt.
        /// </summary>
        public static int GetSafeInt(object obj)
        {
            try
            {
                int res;

                TryGetSafeInt(obj, out res);

                return res;
            }
            catch
            {
                // Do Nothing
            }
            return 0;
        }

        public static bool TryGetSafeInt(object obj, out int value)
        {
            // Set first so that the out value is 0 on every failing path, including the catch.
            value = 0;
            try
            {
                // Only a boxed int is taken directly. Other numeric types go through ToString, so
                // 3.5 as a double fails and gives 0, while 3.0 reads as "3".
                if (obj is int)
                {
                    value = (int)obj;

                    return true;
                }
                else if (obj != null && int.TryParse(obj.ToString(), out value))
                {
                    return true;
                }

                return false;
            }
            catch
            {
                // Do Nothing

                return false;
            }
        }

        /// <summary>
        /// A boxed int is not a long, so it takes the string path: 42 as an int is read back
        /// through "42". Text outside the long range fails TryParse and gives 0.
        /// </summary>
        public static long GetSafeInt64(object obj)
        {
            try
            {
                if (obj is long)
                {
                    return (long)obj;
                }
                else
                {
                    long res;

                    if (obj != null && long.TryParse(obj.ToString(), out res))
                    {
                        return res;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch
            {
                // Do Nothing
            }
            return 0;
        }

        /// <summary>
        /// Negative numbers fail uint.TryParse, so "-1" gives 0 rather than wrapping round.
        /// </summary>
        public static uint GetSafeUint(object obj)
        {
            try
            {
                if (obj is uint)
                {
                    return (uint)obj;
                }
                else
                {
                    uint res;

                    if (obj != null && uint.TryParse(obj.ToString(), out res))
                    {
                        return res;
                    }
                }
            }
            catch
            {
                // Do Nothing
            }
            return 0;
        }

        /// <summary>
        /// A boxed int matches the is-check directly; other values are parsed from their text.
        /// Null, DBNull and text outside the int range give null rather than 0.
        /// </summary>
        public static int? GetSafeNullableInt(object obj)
        {
            try
            {
                if (obj is int?)
                {
                    return (int?)obj;
                }
                else
                {
                    int res;

                    if (obj != null && int.TryParse(obj.ToString(), out res))
                    {
                        return new int?(res);
                    }
                }
            }
            catch
            {
                // Do Nothing
            }
            return null;
        }

        /// <summary>
        /// Only whole values from 0 to 255 parse; "256" or "-1" give null.
        /// </summary>
        public static byte? GetSafeNullableByte(object obj)
        {
            try
            {
                if (obj is byte?)
                {
                    return (byte?)obj;
                }
                else
                {
                    byte res;

                    if (obj != null && byte.TryParse(obj.ToString(), out res))
                    {
                        return new byte?(res);
                    }
                }
            }
            catch
            {
                // Do Nothing
            }
            return null;
        }

        /// <summary>
        /// Parsing follows the current culture with thousands separators allowed, so under en-US
        /// "1,5" reads as 15 rather than 1.5, while a comma-decimal culture reads it as 1.5.
        /// </summary>
        public static float? GetSafeNullableFloat(object obj)
        {
            try
            {
                if (obj is float?)
                {
                    return (float?)obj;
                }
                else
                {
                    float res;

                    if (obj != null && float.TryParse(obj.ToString(), out res))
                    {
                        return new float?(res);
                    }
                }
            }
            catch
            {
                // Do Nothing
            }
            return null;
        }

        /// <summary>
        /// Accepts a boxed bool, the words bool.TryParse knows in any letter case, and the integers
        /// 0 and 1. Any other integer such as 2, null, DBNull and other text give null.
        /// </summary>
        public static bool? GetSafeNullableBoolean(object obj)
        {
            try
            {
                if (obj is bool?)
                {
                    return (bool?)obj;
                }
                else if (obj == null || Convert.IsDBNull(obj))
                {
                    return null;
                }
                else
                {
                    bool res;
                    int resInt;
                    if (obj != null && bool.TryParse(obj.ToString(), out res))
                    {
                        return new bool?(res);
                    }
                    else if (obj != null && int.TryParse(obj.ToString(), out resInt))
                    {
                        // Unlike GetSafeBoolean, only 0 and 1 are mapped; other integers fall
                        // through to the final null.
                        if (resInt == 0)
                        {
                            return new bool?(false);
                        }
                        else if (resInt == 1)
                        {
                            return new bool?(true);
                        }
                    }
                }
            }
            catch
            {
                // Do Nothing
            }
            return null;
        }

        /// <summary>
        /// A boxed float or int fails the is-check and is converted through its text with the
        /// current culture; null and unparseable text give null.
        /// </summary>
        public static double? GetSafeNullableDouble(object obj)
        {
            try
            {
                if (obj is double?)
                {
                    return (double?)obj;
                }
                else
                {
                    double res;

                    if (obj != null && double.TryParse(obj.ToString(), out res))
                    {
                        return new double?(res);
                    }
                }
            }
            catch
            {
                // Do Nothing
            }
            return null;
        }

        /// <summary>
        /// Same pattern as GetSafeUint, but failures give null instead of 0, so a negative number
        /// gives null.
        /// </summary>
        public static uint? GetSafeNullableUint(object obj)
        {
            try
            {
                if (obj is uint?)
                {
                    return (uint?)obj;
                }
                else
                {
                    uint res;

                    if (obj != null && uint.TryParse(obj.ToString(), out res))
                    {
                        return new uint?(res);
                    }
                }
            }
            catch
            {
                // Do Nothing
            }
            return null;
        }

        /// <summary>
        /// Any non-zero integer counts as true here, so "2" and "-1" give true. Null, DBNull (whose
        /// text is empty) and unrecognised text give false.
        /// </summary>
        public static bool GetSafeBoolean(object obj)
        {
            try
            {
                if (obj == null)
                {
                    return false;
                }
                else if (obj is bool)
                {
                    return (bool)obj;
                }
                else
                {
                    bool res;
                    int resInt;

                    if (bool.TryParse(obj.ToString(), out res))
                    {
                        return res;
                    }
                    else if (int.TryParse(obj.ToString(), out resInt))
                    {
                        return resInt != 0;
                    }
                }
            }
            catch
            {
                // Do Nothing
            }
            return false;
        }

        /// <summary>
        /// Text outside the short range, such as "40000", fails parsing and gives 0.
        /// </summary>
        public static short GetSafeShort(object obj)
        {
            try
            {
                if (obj is short)
                {
                    return (short)obj;
                }
                else
                {
                    short res;

                    if (obj != null && short.TryParse(obj.ToString(), out res))
                    {
                        return res;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Single is the framework name for float, so this only forwards to GetSafeFloat.
        /// </summary>
        public static float GetSafeSingle(object obj)
        {
            return GetSafeFloat(obj);
        }

        /// <summary>
        /// Parses with the current culture's separators; null, DBNull and unparseable text all give
        /// 0.
        /// </summary>
        public static decimal GetSafeDecimal(object obj)
        {
            try
            {
                if (obj is decimal)
                {
                    return (decimal)obj;
                }
                else
                {
                    decimal res;

                    if (obj != null && decimal.TryParse(obj.ToString(), out res))
                    {
                        return res;
                    }
                    else
                    {
                        return 0.0M;
                    }
                }
            }
            catch
            {
                return 0.0M;
            }
        }

        /// <summary>
        /// A boxed float or int fails the is-check and goes through ToString and double.TryParse
        /// with the current culture.
        /// </summary>
        public static double GetSafeDouble(object obj)
        {
            try
            {
                if (obj is double)
                {
                    return (double)obj;
                }
                else
                {
                    double res;

                    if (obj != null && double.TryParse(obj.ToString(), out res))
                    {
                        return res;
                    }
                    else
                    {
                        return 0.0;
                    }
                }
            }
            catch
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Never returns null: null and DBNull both map to an empty string, and any other object
        /// gives its ToString result.
        /// </summary>
        public static string GetSafeString(object obj)
        {
            try
            {
                if (obj == null || Convert.IsDBNull(obj))
                {
                    return string.Empty;
                }
                else if (obj is string)
                {
                    return (string)obj;
                }
                else
                {
                    return obj.ToString();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Failures give two different results. Null, DBNull and unparseable text give
        /// DateTime.MinValue, while an exception thrown during conversion gives DateTime.MaxValue.
        /// ProcessDate relies on this method for its parsing.
        /// </summary>
        public static DateTime GetSafeDateTime(object obj)
        {
            try
            {
                if (obj == null || Convert.IsDBNull(obj))
                {
                    return DateTime.MinValue;
                }
                else if (obj is DateTime)
                {
                    return (DateTime)obj;
                }

                DateTime res;

                return DateTime.TryParse(obj.ToString(), out res) ? res : DateTime.MinValue;
            }
            catch (System.Exception)
            {
                return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Incoming date is not assumed to be UTC and the conversion uses simple bounding rules.
        /// NOTE: Regardless the setting a date must fall between MinSqlDateTime (1 Jan 1753) and MaxSqlDateTime (31 Dec 9999)
        /// </summary>
        /// <param name="dateTime">Ignores the Kind setting</param>
        /// <returns></returns>
        public static DateTime GetSafeSqlDateTime(DateTime dateTime)
        {
            // Example: DateTime.MinValue becomes MinSqlDateTime. Because MaxSqlDateTime stops at a
            // whole second, a value half a second later than it is clamped down to it.
            if (dateTime < MinSqlDateTime)
            {
                return MinSqlDateTime;
            }
            else if (dateTime > MaxSqlDateTime)
            {
                return MaxSqlDateTime;
            }

            return dateTime;
        }

        /// <summary>
        /// Like GetSafeNullableDateTime, but DBNull is tested before the type check. Null, DBNull,
        /// unparseable text and any exception all give null.
        /// </summary>
        public static DateTime? TryGetDateTime(object obj)
        {
            try
            {
                if (obj == null || Convert.IsDBNull(obj))
                {
                    return null;
                }
                else if (obj is DateTime?)
                {
                    return (DateTime?)obj;
                }

                DateTime dt;

                return DateTime.TryParse(obj.ToString(), out dt) ? (DateTime?)dt : null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Text goes through the Guid constructor, which throws on a malformed string. The catch
        /// turns that into Guid.Empty, the same result as null, DBNull or empty text, so a returned
        /// Guid.Empty does not show whether conversion failed.
        /// </summary>
        public static Guid GetSafeGuid(object obj)
        {
            try
            {
                if (obj is Guid)
                {
                    return (Guid)obj;
                }
                else
                {
                    string objAsString = GetSafeString(obj);

                    if (string.IsNullOrEmpty(objAsString))
                    {
                        return Guid.Empty;
                    }

                    return new Guid(objAsString);
                }
            }
            catch (System.Exception)
            {
                return Guid.Empty;
            }
        }
        #endregion

        #region Get images from database
        /// <summary>
        /// 
        /// </summary>
        /// <param name="thumbWidth"></param>
        /// <param name="thumbHeight"></param>
        /// <param name="photo"></param>
        /// <returns></returns>
        public static byte[] GetThumbnail(int thumbWidth, int thumbHeight, byte[] photo)
        {
            // Overload that fills the letterbox bands with a fixed colour given as red, green and
            // blue components.
            return GetThumbnail(thumbWidth, thumbHeight, photo, Color.FromArgb(247, 242, 232));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="thumbWidth"></param>
        /// <param name="thumbHeight"></param>
        /// <param name="photo"></param>
        /// <param name="fillcolor"></param>
        /// <returns></returns>
        public static byte[] GetThumbnail(int thumbWidth, int thumbHeight, byte[] photo, Color fillcolor)
        {
            // Streams and images are declared before the try so that the finally block can release
            // whichever ones were created before a failure.
            MemoryStream originalOld = null;
            MemoryStream thumbNail = null;
            byte[] thumbnailData = null;
            Image pht = null;
            Image tmbim = null;

            try
            {
                originalOld = new MemoryStream(photo);

                // The raw bytes are decoded here; unreadable image data throws and is rewrapped
                // below.
                pht = new Bitmap(originalOld);

                tmbim = Utility.FixedSize(pht, thumbWidth, thumbHeight, fillcolor);

                thumbNail = new MemoryStream();

                // The output format is chosen from the leading bytes of the input, so a GIF is
                // saved as a GIF and a PNG as a PNG.
                ImageFormat tmbimFormat = GetImageFormatFromMime(GetImageMimeType(photo));

                // Only GIF, PNG and JPEG are re-encoded. Any other signature maps to MemoryBmp,
                // nothing is saved, and the method returns null rather than throwing.
                if ((tmbimFormat == ImageFormat.Gif) || (tmbimFormat == ImageFormat.Png) || (tmbimFormat == ImageFormat.Jpeg))
                {
                    tmbim.Save(thumbNail, tmbimFormat);
                    thumbnailData = thumbNail.ToArray();
                }
            }
            catch (System.Exception ex)
            {
                // Every failure, including a null photo or invalid image data, reaches callers as
                // EncoreNetException, with the original exception kept as the inner exception.
                throw new EncoreNetException("Could not create thumbnail image", ex);
            }
            finally
            {
                // Released in reverse order of creation; the bitmap decoded from originalOld is
                // disposed before that stream is closed, because the bitmap reads from the stream
                // while it lives.
                if (tmbim != null)
                {
                    tmbim.Dispose();
                }

                if (pht != null)
                {
                    pht.Dispose();
                }

                if (thumbNail != null)
                {
                    thumbNail.Close();
                }

                if (originalOld != null)
                {
                    originalOld.Close();
                }
            }
            return thumbnailData;
        }
        #endregion

        #region Image handling utilities
        /// <summary>
        /// 
        /// </summary>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        private static ImageFormat GetImageFormatFromMime(string mimeType)
        {
            // Lower-cases the input so the match ignores letter case. A null mimeType throws, and
            // an unknown type leaves MemoryBmp, which GetThumbnail treats as unsupported.
            ImageFormat format = ImageFormat.MemoryBmp;

            switch (mimeType.ToLower())
            {
                case "image/gif":
                    format = ImageFormat.Gif;
                    break;
                case "image/png":
                case "image/x-png":
                    format = ImageFormat.Png;
                    break;
                case "image/jpeg":
                case "image/pjpeg":
                    format = ImageFormat.Jpeg;
                    break;
            }
            return format;
        }

        /// <summary>
        /// Determines the mime type of an image from its leading bytes
        /// </summary>
        /// <param name="rawImage">raw image data</param>
        /// <returns>suggested mime-type</returns>
        public static string GetImageMimeType(byte[] rawImage)
        {
            // Signatures are checked in the order GIF, PNG, JPEG, against the first bytes only.
            // Data shorter than a signature yields fewer bytes from Take, so SequenceEqual fails
            // and the result stays application/octet-stream. A null array throws.
            string mimeType = "application/octet-stream";
            byte[] gifBytes = new byte[] { 0x47, 0x49, 0x46 }; // GIF
            byte[] pngBytes = new byte[] { 0x89, 0x50, 0x4E, 0x47 }; // PNG
            byte[] jpegBytes = new byte[] { 0xFF, 0xD8, 0xFF }; // JPEG

            if (gifBytes.SequenceEqual(rawImage.Take(gifBytes.Length)))
            {
                mimeType = "image/gif";
            }
            else if (pngBytes.SequenceEqual(rawImage.Take(pngBytes.Length)))
            {
                mimeType = "image/png";
            }
            else if (jpegBytes.SequenceEqual(rawImage.Take(jpegBytes.Length)))
            {
                mimeType = "image/jpeg";
            }

            return mimeType;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        public static bool CheckImageMimeType(string mimeType)
        {
            // Exact, case-sensitive match: "IMAGE/PNG" returns false here although
            // GetImageFormatFromMime would accept it.
            string[] supportedMimeTypes = new string[] { "image/pjpeg", "image/jpeg", "image/gif", "image/png", "image/x-png" };
            return supportedMimeTypes.Contains(mimeType);
        }
        #endregion

        #region Validation methods
        /// <summary>
        /// Null or empty text is rejected before parsing; other text is parsed with the current
        /// culture and then range-checked by the DateTime overload, and any exception gives false.
        /// </summary>
        public static bool IsSqlDateTime(string date)
        {
            try
            {
                if (string.IsNullOrEmpty(date))
                {
                    return false;
                }

                DateTime dt;

                return (DateTime.TryParse(date, out dt)) && IsSqlDateTime(dt);
            }
            catch (System.Exception)
            {
                // do nothing
            }

            return false;
        }

        /// <summary>
        /// Uses the SqlDateTime limits, whose upper end includes fractional seconds past
        /// MaxSqlDateTime, so this check can pass a value that GetSafeSqlDateTime would still
        /// clamp.
        /// </summary>
        public static bool IsSqlDateTime(DateTime date)
        {
            return (SqlDateTime.MinValue.Value <= date) &&
                (date <= SqlDateTime.MaxValue.Value);
        }

        /// <summary>
        /// Both ends are inclusive, and MaxSqlSmallDateTime falls exactly at midnight, so any later
        /// time on that day fails.
        /// </summary>
        public static bool IsSqlSmallDateTime(DateTime date)
        {
            return (MinSqlSmallDateTime <= date) &&
                (date <= MaxSqlSmallDateTime);
        }

        /// <summary>
        /// Lifted comparisons against a null date are false, so null returns false here, unlike the
        /// object overload.
        /// </summary>
        public static bool IsSqlDateTime(DateTime? date)
        {
            return (SqlDateTime.MinValue.Value <= date) &&
                (date <= SqlDateTime.MaxValue.Value);
        }

        /// <summary>
        /// Null counts as valid here. Any other object, even a boxed DateTime, is turned into text
        /// and checked through the string overload, so the result depends on the current culture
        /// parsing back the text it produced.
        /// </summary>
        public static bool IsSqlDateTime(object od)
        {
            return (od == null) || IsSqlDateTime(od.ToString());
        }
        #endregion

        #region Device Specific Utility functions

        /// <summary>
        /// Determines the effective start
        /// time of the therapy day based on the post value.
        /// </summary>
        /// <param name="dateToAdjust">date to adjust to reflect the posted day</param>
        /// <param name="startOfDayHour">the hour at which the therapy day begins
        /// </param><returns></returns>
        public static DateTime GetTherapyDay(int startOfDayHour, DateTime dateToAdjust)
        {
            // Maps a timestamp to the calendar date of the day it belongs to when days start at
            // startOfDayHour, returned at midnight. Example with startOfDayHour 6: 03:00 belongs
            // to the previous date and 07:00 to the same date. A value of 0 or any negative hour
            // always gives the same date, and an hour above 23 always gives the previous date.
            DateTime ret = dateToAdjust;
            if (startOfDayHour == 0)
            {
                // date is not adjusted
                ret = dateToAdjust.Date;
            }
            else if (dateToAdjust.Hour >= startOfDayHour)
            {
                ret = dateToAdjust.Date;
            }
            else
            {
                ret = dateToAdjust.Date + TimeSpan.FromDays(-1);
            }

            return ret;
        }

        /// <summary>
        /// The guards catch only the exact extremes; any other value whose shifted result leaves
        /// the DateTime range makes AddHours throw ArgumentOutOfRangeException. tzOffset is in
        /// hours and may be fractional, such as 5.5, and the Kind of the input is carried over
        /// unchanged.
        /// </summary>
        public static DateTime ToLocalTime(DateTime utcDateTime, double tzOffset)
        {
            if (utcDateTime <= DateTime.MinValue)
            {
                return DateTime.MinValue;
            }
            else if (utcDateTime >= DateTime.MaxValue)
            {
                return DateTime.MaxValue;
            }
            // offset simple added to a DateTime, returns a Local Date
            return utcDateTime.AddHours(tzOffset);
        }

        /// <summary>
        /// Inverse of ToLocalTime: the offset is subtracted, so an offset of 2 turns 14:00 local
        /// into 12:00 UTC, with the same range behaviour.
        /// </summary>
        public static DateTime ToUTCTime(DateTime localDateTime, double tzOffset)
        {
            if (localDateTime <= DateTime.MinValue)
            {
                return DateTime.MinValue;
            }
            else if (localDateTime >= DateTime.MaxValue)
            {
                return DateTime.MaxValue;
            }
            // offset simple subtraction added to a DateTime, returns a UTC Date
            return localDateTime.AddHours(-tzOffset);
        }
        #endregion

        #region Formatting functions
        /// <summary>
        /// Parses with the current culture and the default number styles. Null makes ToString
        /// throw, and the catch returns false. A boxed char is tested as its one-character string.
        /// </summary>
        public static bool IsNumeric(object obj)
        {
            try
            {
                double doubleVal = 0.0;
                return double.TryParse(obj.ToString(), out doubleVal);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// NumberStyles.Any also allows currency symbols, parentheses, exponents and the culture's
        /// group separators, so under en-US "(1,000)" parses as -1000 and counts as numeric.
        /// </summary>
        public static bool IsNumeric(object obj, CultureInfo cultureInfo)
        {
            try
            {
                double doubleVal = 0.0;
                return double.TryParse(obj.ToString(), NumberStyles.Any, cultureInfo, out doubleVal);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Walks the InnerException chain recursively, outermost first, ending each message with a
        /// newline; a null exception gives an empty string. Stack traces are not included.
        /// </summary>
        public static string FormatException(System.Exception ex)
        {
            string msg = string.Empty;
            if (!Equals(ex, null))
            {
                msg = msg + ex.Message + Environment.NewLine;
                if (!Equals(ex.InnerException, null))
                {
                    msg += FormatException(ex.InnerException);
                }
            }
            return msg;
        }

        /// <summary>
        /// Since the chain text already ends in a newline, the extra newline leaves a blank line
        /// before extraMsg. A null extraMsg adds nothing, while an empty one still adds the
        /// newline.
        /// </summary>
        public static string FormatException(System.Exception ex, string extraMsg)
        {
            string msg = FormatException(ex);
            if (!Equals(extraMsg, null))
            {
                msg = msg + Environment.NewLine + extraMsg;
            }
            return msg;
        }
        #endregion

        #region Utitlity functions for XML file parsing
        /// <summary>
        /// Scans direct children only and returns the first whose Name matches exactly, prefix and
        /// letter case included; returns null when none match. A null parent throws.
        /// </summary>
        public static XmlNode GetChildNode(XmlNode xmlNodeParent, string name)
        {
            foreach (XmlNode childNode in xmlNodeParent.ChildNodes)
            {
                if (childNode.Name == name)
                {
                    return childNode;
                }
            }
            return null;
        }
        #endregion

        #region Utility functions to help with IRec interpretation
        /// <summary>
        /// Empty or whitespace-only text gives DateTime.MinValue without parsing. A null dateValue
        /// throws NullReferenceException from Trim, which the FormatException handler does not
        /// catch.
        /// </summary>
        public static DateTime ProcessDate(string dateValue)
        {
            DateTime result = DateTime.MinValue;
            try
            {
                if (dateValue.Trim().Length > 0)
                {
                    result = GetSafeDateTime(dateValue);
                }
            }
            catch (System.FormatException)
            {
                result = DateTime.MaxValue;
            }
            return result;
        }
        #endregion

        #region Miscellaneous methods
        /// <summary>
        /// Draws four bytes from the cryptographic generator and joins them with the first byte
        /// most significant. Masking that byte with 0x7f clears the sign bit, so the result lies
        /// between 0 and int.MaxValue inclusive. A new provider is created and disposed on every
        /// call.
        /// </summary>
        public static int GetRandomInt()
        {
            byte[] randomNumber = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomNumber);
            }
            int chance = ((randomNumber[0] & 0x7f) << 24) |
                          (randomNumber[1] << 16) |
                          (randomNumber[2] << 8) |
                          (randomNumber[3]);
            return chance;
        }

        /// <summary>
        /// This method will insert a space after every every X number of A-Z 0-9 characters in the subject string.
        /// </summary>
        /// <param name="SubjectString"></param>
        /// <param name="CharsToBreakAfter"></param>
        /// <returns></returns>
        public static string BreakLongString(string SubjectString, int CharsToBreakAfter)
        {
            // The pattern matches any run of CharsToBreakAfter or more non-whitespace characters,
            // punctuation included. Each pass takes the first such run and puts a space after its
            // first CharsToBreakAfter - 1 characters. Example with 5: "abcdefgh" becomes "abcd
            // efgh", then the loop stops because no run of 5 remains, so finished runs hold at
            // most 4 characters.
            string regexPattern = @"\S{" + CharsToBreakAfter + ",}";  // Break after this many non-whitespace chars
            bool isMatch = Regex.IsMatch(SubjectString, regexPattern);

            while (isMatch)
            {
                string SubStr = Regex.Match(SubjectString, regexPattern).Value;
                // string.Replace changes every occurrence of the prefix, not only the one inside
                // the matched run, so other words containing the same characters are split as
                // well.
                SubjectString = SubjectString.Replace(SubStr.Substring(0, CharsToBreakAfter - 1), SubStr.Substring(0, CharsToBreakAfter - 1) + " ");  // X - 1 to make correct character count, no white spaces involved.
                isMatch = Regex.IsMatch(SubjectString, regexPattern);
            }

            return SubjectString;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="values"></param>
        /// <param name="xmlString"></param>
        public static void GetXMLString(string fieldName, IList<int> values, out string xmlString)
        {
            // Builds the XML by plain concatenation, with fieldName as the element name and each
            // value as an Item with a Value attribute. Example: "Ids" with 1 and 2 gives
            // <Ids><Item Value="1" /><Item Value="2" /></Ids>, and an empty list gives
            // <Ids></Ids>. Nothing is escaped, so fieldName must already be a valid element name.
            xmlString = string.Format("<{0}>", fieldName);
            foreach (int value in values)
            {
                xmlString = xmlString + string.Format("<Item Value=\"{0}\" />", value.ToString());
            }
            xmlString = xmlString + string.Format("</{0}>", fieldName);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="values"></param>
        /// <param name="xmlString"></param>
        public static void GetXMLString(string fieldName, IList<Guid> values, out string xmlString)
        {
            // Same shape as the int overload; each Guid is written in its default hyphenated
            // 36-character form.
            xmlString = string.Format("<{0}>", fieldName);
            foreach (Guid value in values)
            {
                xmlString = xmlString + string.Format("<Item Value=\"{0}\" />", value.ToString());
            }
            xmlString = xmlString + string.Format("</{0}>", fieldName);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="date1"></param>
        /// <param name="date2"></param>
        /// <returns></returns>
        public static bool AreDatesEqual(DateTime date1, DateTime date2)
        {
            // Rebuilds each value from its parts down to whole seconds, dropping milliseconds,
            // sub-millisecond ticks and Kind, then compares. Example: 10:00:00.100 and
            // 10:00:00.900 are equal, but 10:00:00.900 and 10:00:01.100 are not, because
            // truncation does not round.
            DateTime d1 = new DateTime(date1.Year, date1.Month, date1.Day, date1.Hour, date1.Minute, date1.Second);
            DateTime d2 = new DateTime(date2.Year, date2.Month, date2.Day, date2.Hour, date2.Minute, date2.Second);

            return d1 == d2;
        }

        #region Conversion helpers
        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static T EnumTypeTo<T>(object value)
        {
            // For an enum T, a value-type argument such as an int is converted by Enum.ToObject,
            // which does not check that the number is a defined member, so 99 yields an undefined
            // value. Other values are parsed by name or number with Enum.Parse, which is
            // case-sensitive. A null value makes GetType throw, and the catch turns that and any
            // parse failure into default(T).
            Type enumType = typeof(T);
            // Nullable types are generic, so they skip this branch and, like every other non-enum
            // T, go to Convert.ChangeType below.
            if (!enumType.IsGenericType && enumType.IsEnum)
            {
                try
                {
                    if (value.GetType().IsValueType)
                    {
                        return (T)Enum.ToObject(enumType, value);
                    }
                    if (Equals(value, null) || Equals(value, DBNull.Value))
                    {
                        return default(T);
                    }
                    return (T)Enum.Parse(enumType, value.ToString());
                }
                catch
                {
                    return default(T);
                }
            }

            #region Support for nullables and other types
            try
            {
                // Uses Convert.ChangeType with the current culture; any failure returns
                // default(T).
                return (T)Convert.ChangeType(value, enumType);
            }
            catch
            {
                return default(T);
            }
            #endregion Support for nullables and other types
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T EnumTypeTo<T>(object value, T defaultValue)
        {
            // Same flow as the single-argument overload, but each failure path, including a null
            // or DBNull value, returns defaultValue instead of default(T).
            Type enumType = typeof(T);
            if (!enumType.IsGenericType && enumType.IsEnum)
            {
                try
                {
                    if (value.GetType().IsValueType)
                    {
                        return (T)Enum.ToObject(enumType, value);
                    }
                    if (Equals(value, null) || Equals(value, DBNull.Value))
                    {
                        return defaultValue;
                    }
                    return (T)Enum.Parse(enumType, value.ToString());
                }
                catch
                {
                    return defaultValue;
                }
            }

            #region Support for nullables and other types
            try
            {
                return (T)Convert.ChangeType(value, enumType);
            }
            catch
            {
                return defaultValue;
            }
            #endregion Support for nullables and other types
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        public static string ConvertEnumToString<T>(T enumValue)
        {
            // Returns an empty string when T is not an enum. For an enum, the default converter
            // gives the member name, a comma-separated list for combined flags, or the number for
            // an undefined value.
            string ret = string.Empty;

            Type enumType = typeof(T);
            if (enumType.IsEnum)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
                ret = converter.ConvertToString(enumValue);
            }

            return ret;
        }

        /// <summary>
        /// Converts an enum to a dictionary of its values and the strings its type converter gives for them.
        /// </summary>
        /// <typeparam name="T">enum type to convert</typeparam>
        /// <returns></returns>
        public static Dictionary<T, string> ConvertEnumToStringDictionary<T>() where T : struct,IConvertible
        {
            // The generic constraint cannot require an enum, so this check at run time rejects
            // other struct types.
            if (!typeof(T).IsEnum)
            {
                throw new Encore.Exception.ArgumentException("T must be an enumerated type", "T");
            }

            Dictionary<T, string> ret = new Dictionary<T, string>();

            TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

            // Enum.GetValues lists each named member, so two names sharing one number would give
            // the same key twice, and Dictionary.Add would throw ArgumentException.
            foreach (object enumVal in Enum.GetValues(typeof(T)))
            {
                T t = (T)enumVal;
                ret.Add(t, converter.ConvertToString(t));
            }

            return ret;
        }
        #endregion

        public static string GetFullName(string firstName, string lastName, string template)
        {
            // Passes an empty middle name; the template decides where each part goes.
            return GetFullName(firstName, string.Empty, lastName, template);
        }

        public static string GetFullName(string firstName, string middleName, string lastName, string template)
        {
            // Wraps the parts in a PersonNameDC so that FormatFullName can fill the placeholders
            // by reflection; a null or empty template falls back to the default resource format.
            return FormatFullName(new PersonNameDC()
            {
                FirstName = firstName,
                MiddleName = middleName,
                LastName = lastName
            }, template);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="minPressure"></param>
        /// <param name="maxPressure"></param>
        /// <returns></returns>
        public static string FormatPressure(float minPressure, float maxPressure)
        {
            // Shows a range when both ends are positive and otherwise the one positive value, each
            // with one decimal in the current culture. Examples: 4 and 12.5 give "4.0 - 12.5", 0
            // and 8 give "8.0", and two values of zero or below give an empty string.
            string p = string.Empty;

            if (minPressure > 0 && maxPressure > 0)
            {
                p = string.Format("{0:f1} - {1:f1}", minPressure, maxPressure);
            }
            else if (minPressure > 0)
            {
                p = string.Format("{0:f1}", minPressure);
            }
            else if (maxPressure > 0)
            {
                p = string.Format("{0:f1}", maxPressure);
            }

            return p;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="desiredTableName"></param>
        /// <param name="desiredColumnName"></param>
        /// <returns></returns>
        public static DataTable GetTableFromIDS(IList<int> ids, string desiredTableName, string desiredColumnName)
        {
            // Builds a one-column table with one row per id, keeping order and duplicates. The
            // column is Int64 although the ids are int, so each value is widened when assigned.
            DataTable returnTable = new DataTable(desiredTableName);
            returnTable.Columns.Add(desiredColumnName, Type.GetType("System.Int64"));
            foreach (int index in ids)
            {
                DataRow currentRow = returnTable.NewRow();
                currentRow[desiredColumnName] = index;
                returnTable.Rows.Add(currentRow);
            }
            return returnTable;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="desiredTableName"></param>
        /// <param name="desiredColumnName"></param>
        /// <returns></returns>
        public static DataTable GetTableFromStringsIDS(IList<string> ids, string desiredTableName, string desiredColumnName)
        {
            DataTable returnTable = new DataTable(desiredTableName);
            // Same layout as GetTableFromIDS with a String column; order and duplicates are kept.
            returnTable.Columns.Add(desiredColumnName, Type.GetType("System.String"));
            foreach (string index in ids)
            {
                DataRow currentRow = returnTable.NewRow();
                currentRow[desiredColumnName] = index;
                returnTable.Rows.Add(currentRow);
            }
            return returnTable;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Guids"></param>
        /// <param name="desiredTableName"></param>
        /// <param name="desiredColumnName"></param>
        /// <returns></returns>
        public static DataTable GetTableFromGUIDS(IList<Guid> Guids, string desiredTableName, string desiredColumnName)
        {
            DataTable returnTable = new DataTable(desiredTableName);
            // Same layout with a Guid column.
            returnTable.Columns.Add(desiredColumnName, Type.GetType("System.Guid"));
            foreach (Guid index in Guids)
            {
                DataRow currentRow = returnTable.NewRow();
                currentRow[desiredColumnName] = index;
                returnTable.Rows.Add(currentRow);
            }
            return returnTable;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ts"></param>
        /// <returns></returns>
        public static string FormatTimeSpan(TimeSpan ts)
        {
            // Rounds to the nearest minute from the seconds component only and prints
            // hours:minutes with no cap on hours. Example: 1:59:45 has Minutes 59 and Seconds 45,
            // so the minute becomes 60, rolls over below and prints "2:00"; 1 day 2:05:10 prints
            // "26:05". Milliseconds are ignored, so 29.9 seconds does not round up.
            int minutes = ts.Minutes;
            int adjustMinutes = (ts.Seconds >= 30) ? 1 : 0;  // this is to make sure that at least 30 seconds will round up to 1 minute.
            int displayMinutes = minutes + adjustMinutes;   // these minutes will be what the user sees
            // TotalHours includes whole days and is truncated, so this is the full hour count
            // before any carry from rounding.
            int displayHours = (int)ts.TotalHours;

            if (displayMinutes >= 60)   // incorporate the adjustment minute for display purposes
            {
                displayHours++;
                displayMinutes -= 60;
            }

            string timeSpanString = string.Format("{0}:{1:0#}", displayHours, displayMinutes);
            return timeSpanString;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ts"></param>
        /// <returns></returns>
        public static string FormatTimeSpanWithoutRounding(TimeSpan ts)
        {
            // Drops the seconds without rounding and folds days into hours: 1 day 2:05:50 gives 26
            // hours and prints "26:05".
            int days = ts.Days;
            int hours = ts.Hours + (days*24); //if more than 24 hours, we want to sum it up
            int minutes = ts.Minutes;
            string timeSpanString = string.Format("{0}:{1:0#}", hours, minutes);
            return timeSpanString;
        }

        /// <summary>
        /// Works for any IEnumerable by walking from the start, so each call costs index + 1 steps;
        /// index 0 gives the first item. The enumerator is disposed when the method returns.
        /// </summary>
        public static T ElementAt<T>(IEnumerable<T> items, int index)
        {
            using (IEnumerator<T> en = items.GetEnumerator())
            {
                for (int i = 0; i <= index; ++i)
                    en.MoveNext();
                return en.Current;
            }
        }

        /// <summary>
        /// Walks the entire sequence on each call, with no shortcut for collections that already
        /// know their count, and disposes the enumerator afterwards.
        /// </summary>
        public static int Count<T>(IEnumerable<T> items)
        {
            using (IEnumerator<T> en = items.GetEnumerator())
            {
                int count = 0;
                while (en.MoveNext())
                {
                    count++;
                }

                return count;
            }
        }

        #region public static bool isValidEmailandPhoneNumer
        /// <summary>
        /// Valid Email Format is Check
        /// </summary>
        /// <param name="inputEmail"></param>
        /// <returns></returns>
        public static bool isValidEmail(String inputEmail)
        {
            // Null or empty input counts as valid, so the format check applies only when a value
            // is given.
            if (!string.IsNullOrEmpty(inputEmail))
            {
                // Accepts a local part of letters, digits, underscore, hyphen and dot, then either
                // one or more dot-terminated domain labels or a bracketed start of an IPv4
                // address, and finally 2 to 5 letters or 1 to 3 digits with an optional closing
                // bracket. A domain with no dot, or a final part longer than five letters, fails.
                string regex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
                            @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))" +
                            @"([a-zA-Z]{2,5}|[0-9]{1,3})(\]?)$";

                Regex re = new Regex(regex);
                if (re.IsMatch(inputEmail))
                    return true;
                else
                    return false;
            }
            else return true;
        }
        #endregion

        public static Type ResolveType(string type)
        {
            // Maps C# keywords and full framework names to types, with case-sensitive matching;
            // "float" maps to decimal as listed, and any other name returns null.
            switch (type)
            {
                case "byte":
                case "System.Byte":
                    return typeof(byte);
                case "int":
                case "System.Int32":
                    return typeof(int);
                case "decimal":
                case "float":
                case "System.Decimal":
                    return typeof(decimal);
                case "string":
                case "System.String":
                    return typeof(string);
                default:
                    return null;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string escape(String str)
        {
            // Keeps letters and digits, non-ASCII letters included, and writes every other
            // character as % followed by its code in lower-case hex with at least two digits.
            // Example: "a b/c" becomes "a%20b%2fc", while a character with code 0x20AC gives
            // %20ac. Null or empty input gives an empty string.
            StringBuilder retStr = new StringBuilder();
            if (!String.IsNullOrEmpty(str))
            {
                foreach (char ch in str.ToCharArray())
                {
                    if (char.IsLetterOrDigit(ch))
                        retStr.Append(ch.ToString());
                    else
                        retStr.AppendFormat("%{0:x2}", (int)ch);
                }
            }
            return retStr.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="booleanValue"></param>
        /// <returns></returns>
        public static bool ConvertBoolFalse(bool? booleanValue)
        {
            // Null is treated as false.
            return booleanValue != null && (bool)booleanValue;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="booleanValue"></param>
        /// <returns></returns>
        public static bool ConvertBoolTrue(bool? booleanValue)
        {
            // Null is treated as true, so only an explicit false returns false.
            return booleanValue == null || (bool)booleanValue;
        }

        /// <summary>
        /// Sorts a List<typeparamref name="T"/> in a stable manner.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        public static void StableSort<T>(this IList<T> list) where T : IComparable
        {
            // Insertion sort in place: each element from index 1 on is lifted out, larger
            // predecessors shift one slot right, and the element drops into the gap. The strict >
            // 0 test never moves an element past an equal one, which keeps equal items in their
            // original order. The cost is quadratic in the worst case; lists of 0 or 1 items are
            // left untouched.
            if (list == null)
            {
                throw new ArgumentNullException("invalid sort arguments");
            }

            // count is read once at the start, and the pre-increment in the condition makes the
            // first pass handle index 1.
            for (int idxCurrent = 0, count = list.Count; (++idxCurrent) < count; )
            {
                T currentElement = list[idxCurrent];
                int idxCurrentMinus1 = idxCurrent - 1;

                while (idxCurrentMinus1 >= 0 && list[idxCurrentMinus1].CompareTo(currentElement) > 0)
                {
                    list[idxCurrentMinus1 + 1] = list[idxCurrentMinus1];
                    idxCurrentMinus1--;
                }

                list[idxCurrentMinus1 + 1] = currentElement;        // this step can't be moved out of the loop.
            }
        }
        #endregion

        public static float GetSafeFloat(object obj)
        {
            try
            {
                // Null and DBNull give 0; other values are parsed from their text with the current
                // culture, and unparseable text also gives 0.
                if (Equals(obj, null) || Equals(obj, DBNull.Value))
                    return 0.0F;
                else if (obj is float)
                {
                    return (float)obj;
                }
                float res;
                if (float.TryParse(obj.ToString(), out res))
                {
                    return res;
                }
                return 0.0F;
            }
            catch
            {
                return 0.0F;
            }
        }

        /// <summary>
        /// This is used to format floating point numbers.
        /// </summary>
        /// <param name="number"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static decimal Truncate(decimal number, int digits)
        {
            // Cuts toward zero rather than rounding: 3.14159 with 2 digits scales to 314.159, the
            // int cast gives 314 and the result is 3.14, while -3.149 gives -3.14. The scaled
            // value must fit in an int, or the cast throws OverflowException, so 30000000 with 2
            // digits throws. With -1 digits, 1234 becomes 1230.
            decimal scaling = (decimal)Math.Pow(10, digits);

            int scaledInt = (int)(scaling * number);
            decimal retVal = scaledInt / scaling;

            // Runs only for positive digits. The round trip through an N format keeps the value
            // but fixes its scale, so 3.1 with 2 digits comes back as 3.10. The UI culture is used
            // in both directions, so group separators such as those in 1,234.50 parse back.
            if (digits > 0)
            {
                // The value is formatted and parsed back with the UI culture.
                string rounded = retVal.ToString("N" + digits.ToString(), System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat);

                //Convert back to decimal
                decimal.TryParse(rounded, NumberStyles.Number, System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat, out retVal);
            }

            return retVal;
        }

        /// <summary>
        /// To maintain compatibility with VIC, the custom DaysSinceCurrentTherapy90 has to be run
        /// </summary>
        /// <param name="utcNoonAdjustedDate">IMPORTANT: This method is going to calculate based on current culture date parts,
        /// be sure to noon adjust (not day start adjust) to UTC (not local time)</param>
        /// <returns></returns>
        public static byte GenerateVIC90DayCode(DateTime utcNoonAdjustedDate)
        {
            byte correctDaysSinceCurrentTherapy = 0;
            // Integer division binds before addition, so the value is (Year / Month) + Day taken
            // modulo 64, which always fits in a byte as 0 to 63. Example: Year 2000 over Month 4
            // gives 500, adding Day 10 gives 510, and 510 % 64 = 62. The Kind of the argument is
            // not read.
            correctDaysSinceCurrentTherapy = (byte)((utcNoonAdjustedDate.Year / utcNoonAdjustedDate.Month + utcNoonAdjustedDate.Day) % 64);
            return correctDaysSinceCurrentTherapy;
        }

        /// <summary>
        /// Formats an address for display
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static string[] FormatAddress(AddressDC address)
        {
            // Builds one display line per '|' section of a country-specific resource template,
            // skipping lines whose placeholders all came out empty.
            List<string> retval = new List<string>();

            //Get the format string based on the country in the address
            string format = Resources.ResourceManager.GetString(String.Concat("AddressFormat_", address.Country.ToUpper()));
            // A country with no AddressFormat_ resource falls back to the default format; a null
            // Country has already thrown in ToUpper before this point.
            if (string.IsNullOrEmpty(format))
            {
                format = Resources.AddressFormat_Default;
            }

            // get the formatting strings and loop through them
            string[] formats = format.ToUpper().Split('|');
            // The template was upper-cased before splitting, so placeholders are written as
            // %PROPERTYNAME% and literal text prints in capitals, while inserted values keep their
            // own case because they go in afterwards. Every readable public property of AddressDC
            // can serve as a placeholder.
            PropertyInfo[] props = typeof(AddressDC).GetProperties();
            for (int i = 0; i < formats.Length; i++)
            {
                // lineCopy receives the same removals with empty text, so after the loop it holds
                // only the template's fixed separators for this line.
                string formatLine = formats[i].Trim();

                //grab a copy so we can keep track of whether we have a result
                string lineCopy = formatLine;
                string toFind;
                string toReplace;

                foreach (PropertyInfo prop in props)
                {
                    if (prop.CanRead)
                    {
                        //setup our find/replace
                        toFind = string.Format("%{0}%", prop.Name.ToUpper());
                        toReplace = string.Empty;

                        //Get the value from the property
                        if (prop.GetValue(address, null) != null)
                        {
                            toReplace = prop.GetValue(address, null).ToString().Trim();
                        }

                        //Always replace on the main element
                        formatLine = formatLine.Replace(toFind, toReplace);

                        //replace the find pattern with an empty string, we need to know if this is just separators or actual text
                        lineCopy = lineCopy.Replace(toFind, string.Empty);
                    }
                }

                //Strip out double space characters
                formatLine = Regex.Replace(formatLine, @"\s{2,}", " ").Trim();
                lineCopy = Regex.Replace(lineCopy, @"\s{2,}", " ").Trim();

                //always add if we actaully had values
                if (formatLine != lineCopy)
                {
                    // A line is kept only when some placeholder contributed text. Example:
                    // "%CITY%, %POSTCODE%" with City X and an empty PostCode gives "X," against
                    // "," and is kept; with both empty, both sides are "," and the line is
                    // dropped.
                    retval.Add(formatLine);
                }
            }

            return retval.ToArray();
        }

        /// <summary>
        /// Formats an NHS Number and returns a string based on the flag
        /// </summary>
        /// <param name="nhsNumber"></param>
        /// <param name="keepIfInvalid"></param>
        /// <returns></returns>
        public static string FormatNHSNumber(string nhsNumber, bool keepIfInvalid)
        {
            string retval = string.Empty;
            try
            {
                // A valid number gets hyphens inserted at positions 3 and then 7 of the growing
                // string, so "1234567890" becomes "123-4567890" and then "123-456-7890". Any
                // exception, including one from the validator, gives an empty string.
                if (Validator.ValidateNHSNumber(nhsNumber) == Validator.NHSNumError.Valid_Number)
                {
                    retval = nhsNumber;
                    retval = retval.Insert(3, "-");
                    retval = retval.Insert(7, "-");
                }
                else
                {
                    //Keep the number?
                    if (keepIfInvalid)
                    {
                        // The number is passed through unformatted inside the InvalidNHSNumber
                        // resource text; without keepIfInvalid an invalid number gives an empty
                        // string.
                        retval = string.Format(Resources.InvalidNHSNumber, nhsNumber);
                    }
                }
            }
            catch
            {
                retval = "";
            }

            return retval;
        }

        /// <summary>
        /// Formats the full name for display.
        /// </summary>
        /// <param name="personName">the person object to format.</param>
        /// <param name="template">Returns an empty string if only comma separators are in the result</param>
        /// <returns></returns>
        public static string FormatFullName(PersonNameDC personName, string template = null)
        {
            // Template and default are both upper-cased and trimmed, so placeholders must be
            // %PROPERTYNAME% in capitals and literal text shows in capitals, while the inserted
            // values keep their case.
            string fullname = string.IsNullOrEmpty(template) ?
                Resources.FullNameFormat_Default.ToUpper().Trim() :
                template.ToUpper().Trim();
            // Copy that loses each placeholder without gaining a value, leaving only the
            // template's fixed text for the final comparison.
            string formatLineCopy = fullname;

            PropertyInfo[] props = typeof(PersonNameDC).GetProperties();
            string toFind;
            string toReplace;
            // Every readable public property of PersonNameDC is a possible placeholder; a null
            // value inserts an empty string.
            foreach (PropertyInfo prop in props)
            {
                if (prop.CanRead)
                {
                    //setup our find/replace
                    toFind = string.Format("%{0}%", prop.Name.ToUpper());
                    toReplace = string.Empty;

                    //Get the value from the property
                    if (prop.GetValue(personName, null) != null)
                    {
                        toReplace = prop.GetValue(personName, null).ToString().Trim();
                    }

                    //Always replace on the main element
                    fullname = fullname.Replace(toFind, toReplace);

                    //replace the find pattern with an empty string, we need to know if this is just separators or actual text
                    formatLineCopy = formatLineCopy.Replace(toFind, string.Empty);
                }
            }

            //Strip out double space characters
            fullname = Regex.Replace(fullname, @"\s{2,}", " ").Trim();
            formatLineCopy = Regex.Replace(formatLineCopy, @"\s{2,}", " ").Trim();

            //if our first and last name are empty, strip commas, semi colons
            if (string.IsNullOrEmpty(personName.FirstName) || string.IsNullOrEmpty(personName.LastName))
            {
                // With either name part missing, commas and semicolons are removed from both
                // strings so that no lone separator remains. Example: "%LASTNAME%, %FIRSTNAME%"
                // with only LastName X gives "X"; with both names empty, both strings become empty
                // and the method returns an empty string.
                fullname = Regex.Replace(fullname, @"[;,]", string.Empty).Trim();
                formatLineCopy = Regex.Replace(formatLineCopy, @"[;,]", string.Empty).Trim();
            }

            //Are there any values left in the copy? If our copies match no, otherwise yes
            return (fullname == formatLineCopy) ? string.Empty : fullname;
        }
    }
}
