using System;
using System.Globalization;

namespace BriviMex.classes.licenser
{
    class License
    {
        public DateTime? Expires { get; private set; }

        // The decrypted licence is one line: "EXPIRES=yyyy-MM-dd" (the last valid day), or "EXPIRES=" for no expiry.
        public static License FromString(string text)
        {
            if (!text.StartsWith("EXPIRES="))
                throw new FormatException("Not a licence.");
            License license = new License();
            string date = text.Substring("EXPIRES=".Length);
            if (date.Length > 0)
                license.Expires = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return license;
        }
    }
}
