/*
 * Checks how JpegHelper reads JPEG sizes and fits them within a bound, and also checks small
 * conversion and formatting extensions. The JPEG cases use files written by System.Drawing, so the
 * expected dimensions are known.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BriviMex.classes;
using Xunit;

namespace Stromy.Tests
{
    public class HelperTests
    {
        static string Jpeg(int width, int height)
        {
            // Writes a blank bitmap of the given size as a JPEG to a new temp file.
            string file = Path.GetTempFileName();
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                bitmap.Save(file, ImageFormat.Jpeg);
            }
            return file;
        }

        [Fact]
        public void JpegSizeIsRead()
        {
            Assert.Equal(new Size(1600, 900), JpegHelper.GetJpegImageSize(Jpeg(1600, 900)));
        }

        [Fact]
        public void JpegSizeFailsOnOtherAndCutFiles()
        {
            string text = Path.GetTempFileName();
            File.WriteAllText(text, "not a picture");
            // Plain text fails with a message of its own.
            Assert.Equal("This is not a JPEG file", Assert.Throws<JpegException>(() => JpegHelper.GetJpegImageSize(text)).Message);
            string cut = Jpeg(10, 10);
            // Keeping only 20 bytes cuts the file short, and the reader's EndOfStreamException
            // must come back wrapped as the inner exception.
            File.WriteAllBytes(cut, File.ReadAllBytes(cut).Take(20).ToArray());
            Assert.IsType<EndOfStreamException>(Assert.Throws<JpegException>(() => JpegHelper.GetJpegImageSize(cut)).InnerException);
        }

        [Fact]
        public void NewSizeKeepsTheRatioWithinTheBound()
        {
            // The longer side is scaled to 800 and the other side follows the ratio. A picture
            // already within 800 is not enlarged.
            Assert.Equal(new Size(800, 600), JpegHelper.getNewSize(new Size(1600, 1200), 800));
            Assert.Equal(new Size(600, 800), JpegHelper.getNewSize(new Size(1200, 1600), 800));
            Assert.Equal(new Size(640, 480), JpegHelper.getNewSize(new Size(640, 480), 800));
        }

        [Fact]
        public void ConvertGivesTheDefaultForNoValue()
        {
            // Null and DBNull give the supplied default or the type's default, and text that does
            // not parse makes CanConvert return false.
            Assert.Equal(5, ((object)null).Convert<int>(5));
            Assert.Null(DBNull.Value.Convert<int?>());
            Assert.Equal(12, "12".Convert<int>());
            Assert.False("dub".CanConvert<int>());
        }

        [Fact]
        public void ToGBStringWritesADecimalPoint()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Czech culture uses a decimal comma, so this proves ToGBString ignores the current
            // culture. The finally block restores the culture for the other tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
            try
            {
                Assert.Equal("2.5", 2.5.ToGBString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CertificatePolicyAcceptsACertificateWithAProblem()
        {
            Assert.True(new TrustAllCertificatePolicy().CheckValidationResult(null, null, null, -2146762487));
        }
    }
}
