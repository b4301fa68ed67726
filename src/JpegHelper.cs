using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace BriviMex.classes
{
    public static class JpegHelper
    {
        /// <summary>
        /// gets the size of an (hopefully) JPEG image
        /// </summary>
        /// <returns>image size as a Size structure; throws a JpegException if the file is not a JPEG or it hits the end of the file without figuring it out.</returns>
        public static System.Drawing.Size GetJpegImageSize(String filename)
        {
            FileStream fs = null;
            BinaryReader binaryReader = null;
            UInt16 marker;
            UInt16 height = 0, width = 0;

            bool found;

            try
            {
                //setup the file reader and make sure it's really a valid JPEG image
                fs = File.OpenRead(filename);
                binaryReader = new BinaryReader(fs);
                // JPEG stores multi-byte fields big-endian, so the start-of-image marker must read
                // as 0xFFD8 here; a plain little-endian read would reject every file.
                marker = binaryReader.ReadBigEndianUInt16();

                if (marker != 0xFFD8)  //valid jpeg magic number
                    throw new JpegException("This is not a JPEG file");

                //we can assume it's a good jpeg, now figure out the dimensions
                found = false;

                marker = binaryReader.ReadByte();

                do
                {
                    // Skip any bytes up to the next 0xFF marker prefix; this runs before each
                    // marker so stray data between segments does not stop the scan.
                    while (marker != 0xFF)
                    {
                        marker = binaryReader.ReadByte();
                    }

                    // A marker may be preceded by several 0xFF fill bytes, so keep reading until
                    // the actual marker code appears.
                    while (marker == 0xFF)
                    {
                        marker = binaryReader.ReadByte();
                    }



                    if (marker >= 0xc0 && marker <= 0xc3)
                    {
                        // Skip the 2-byte segment length and 1-byte sample precision so the next
                        // reads land on height, then width.
                        binaryReader.BaseStream.Seek(3, SeekOrigin.Current);

                        height = binaryReader.ReadBigEndianUInt16();
                        width = binaryReader.ReadBigEndianUInt16();

                        found = true;
                    }
                    else
                    {
                        UInt16 len = binaryReader.ReadBigEndianUInt16();

                        // The length field counts its own two bytes, so 2 is subtracted to land on
                        // the next marker.
                        binaryReader.BaseStream.Seek(len - 2, SeekOrigin.Current);
                    }
                } while (found == false);

            }
            catch (EndOfStreamException e)
            {
                // Reaching the end of the file before a frame marker is reported as a
                // JpegException, keeping the original error as the inner exception.
                throw new JpegException("Hit the end of the stream without finding the dimensions. This file may be corrupt.", e);
            }
            finally
            {
                if (binaryReader != null)
                    binaryReader.Close();

                if (fs != null)
                    fs.Close();
            }

            return new Size(width, height);
        }

        public static System.Drawing.Size getNewSize(System.Drawing.Size s, int maxD)
        {
            System.Drawing.Size s1 = new Size(s.Width, s.Height);
            if (s.Width > maxD || s.Height > maxD)
            {
                double ratio = (double)s.Width / s.Height;
                if (s.Width > s.Height)
                {
                    s1.Width = maxD;
                    // Example: 1600x1200 with maxD 800 gives ratio 1.333 and a height of 600; the
                    // cast truncates.
                    s1.Height = (int)(maxD / ratio);
                }
                else
                {
                    s1.Height = maxD;
                    s1.Width = (int)(maxD * ratio);
                }
            }

            return s1;
        }
    }
}
