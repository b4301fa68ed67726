/*
 * Validates license keys. The key is stripped of dashes, hex-decoded and TripleDES-decrypted with
 * the constant key and IV, and the resulting text is parsed into a License. isValid then compares
 * the license's expiry with today's date.
 */
using System;
using System.Security.Cryptography;
using System.IO;
namespace BriviMex.classes.licenser
{
    static class Licenser
    {
        const string hashkey = "KEY_PLACEHOLDER";
        const string hashiv = "IV_PLHDR";

        public static bool isValid(string key)
        {
            try
            {
                License license = getLicense(key);
                if (license != null)
                {
                    // A null Expires never expires. Only dates are compared, so a license expiring
                    // on a given day is still valid throughout that day. Any failure in decoding
                    // or parsing yields false.
                    return license.Expires == null ? true : DateTime.Now.Date <= license.Expires.Value.Date;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static License getLicense(string key)
        {
            try
            {
                // Dashes only group the characters, so "AB12-CD34" decrypts exactly like
                // "AB12CD34".
                key = key.Replace("-", "");
                string decrypted = Decrypt(key);
                return License.FromString(decrypted);
            }
            catch (Exception)
            {
                throw;
            }
        }

        static string Decrypt(string message)
        {
            try
            {
                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
                // The key array is 24 bytes. Characters fill it from the start, and any remaining
                // bytes stay zero.
                tdes.Key = StringToByte(hashkey, 24);
                // The IV takes one byte per character, so the constant must be as long as the
                // TripleDES block size of 8 bytes.
                tdes.IV = StringToByte(hashiv);
                byte[] key = tdes.Key;
                byte[] iv = tdes.IV;

                var decryptor = tdes.CreateDecryptor(key, iv);

                var msDecrypt = new MemoryStream(HexStringToBytes(message));
                var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
                // With the provider's default CBC mode and PKCS7 padding, the padding is stripped
                // when the stream ends. Wrong input surfaces here as a CryptographicException.
                return ByteToString(csDecrypt);
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        static byte[] StringToByte(string StringToConvert)
        {
            char[] StringAsChar = StringToConvert.ToCharArray();
            byte[] ReturnBytes = new byte[StringAsChar.Length];

            for (int i = 0; i < StringAsChar.Length; i++)
                ReturnBytes[i] = Convert.ToByte(StringAsChar[i]);

            return ReturnBytes;
        }


        static byte[] StringToByte(string StringToConvert, int length)
        {
            char[] StringAsChar = StringToConvert.ToCharArray();
            byte[] ReturnBytes = new byte[length];

            // A string longer than length throws IndexOutOfRangeException.
            for (int i = 0; i < StringAsChar.Length; i++)
                ReturnBytes[i] = Convert.ToByte(StringAsChar[i]);

            return ReturnBytes;
        }

        static string ByteToString(CryptoStream buff)
        {
            string ConvertedByte = "";
            int val = 0;
            do
            {
                val = buff.ReadByte();
                if (val != -1)
                {
                    // Each byte maps to the char with the same code, so byte 65 gives 'A'.
                    ConvertedByte = ConvertedByte + Convert.ToChar(val);
                }
            } while (val != -1);


            return ConvertedByte;
        }


        static string ByteToString(byte[] buff)
        {
            string ConvertedByte = "";
            for (int i = 0; i < buff.Length; i++)
            {
                ConvertedByte = ConvertedByte + buff[i].ToString("X2");
            }
            return ConvertedByte;
        }

        static byte[] HexStringToBytes(string hexString)
        {
            if (hexString == null)
                throw new ArgumentNullException("hexString");
            if ((hexString.Length & 1) != 0)
                throw new ArgumentOutOfRangeException("hexString", "hexString must contain an even number of characters.");
            byte[] result = new byte[hexString.Length / 2];
            for (int i = 0; i < hexString.Length; i += 2)
                result[i / 2] = byte.Parse(hexString.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
            return result;
        }
    }
}
