/*
 * Signals a file that cannot be read as a JPEG, and can wrap the exception behind it.
 */
using System;

namespace BriviMex.classes
{
    public class JpegException : Exception
    {
        public JpegException(string message) : base(message)
        { }

        public JpegException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
