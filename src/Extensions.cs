/*
 * Extension helpers for three jobs: converting database values to typed values with defaults,
 * formatting numbers in a fixed British culture, and reading big-endian 16-bit words from a binary
 * stream.
 */
using System;
using System.Globalization;
using System.IO;

namespace BriviMex.classes
{
    internal static class Extensions
    {
        public static T Convert<T>(this Object value, T defaultValue)
        {
            if (value == null || value == DBNull.Value)
            {
                return defaultValue;
            }
            // ChangeType cannot target Nullable<T>, so the underlying type is used. For example,
            // Convert<int?>("5") converts to int 5, which then casts to int?. Bad input throws
            // instead of returning defaultValue.
            return (T)System.Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }

        public static T Convert<T>(this Object value)
        {
            return Convert<T>(value, default(T));
        }

        public static bool CanConvert<T>(this Object value)
        {
            if (value == null || value == DBNull.Value)
            {
                // Null and DBNull count as convertible because Convert returns the default for
                // them.
                return true;
            }
            try
            {
                System.Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
                return true;
            } 
            catch (Exception)
            {
                return false;
            }
        }

        public static string ToGBString(this decimal value)
        {
            // en-GB uses '.' as the decimal separator, so 1.5m gives "1.5" whatever the current
            // thread culture is.
            return value.ToString(CultureInfo.GetCultureInfo("en-GB"));
        }

        public static string ToGBString(this double value)
        {
            return value.ToString(CultureInfo.GetCultureInfo("en-GB"));
        }

        public static string ToGBString(this float value)
        {
            return value.ToString(CultureInfo.GetCultureInfo("en-GB"));
        }

        public static UInt16 Swap(this UInt16 word)
        {
            int low = word & 0xFF;
            int high = (word >> 8) & 0xFF;
            // Exchanges the two bytes, for example 0x1234 gives low 0x34 and high 0x12, so the
            // result is 0x3412.
            return (UInt16)((low << 8) | high);
        }

        //reads UInt16 in Big-endian format and performs Big-endian to Little-endian translation
        public static UInt16 ReadBigEndianUInt16(this BinaryReader br)
        {
            // BinaryReader reads little-endian, so the stream bytes 12 34 arrive as 0x3412 and are
            // swapped back to 0x1234.
            return Swap(br.ReadUInt16());
        }
    }
}
