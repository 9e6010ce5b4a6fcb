/*
 * Writes whole byte or char arrays to a serial port and reads up to a requested count of bytes,
 * looping because one Read can return fewer bytes than asked.
 */
namespace System.IO.Ports
{
    public static class SerialPortExtension
    {
        #region 方法

        public static void Write(this SerialPort port, byte[] bytes)
        {
            port.Write(bytes, 0, bytes.Length);
        }

        public static void Write(this SerialPort port, char[] chars)
        {
            port.Write(chars, 0, chars.Length);
        }

        public static byte[] ReadBytes(this SerialPort port, int count)
        {
            // With nothing waiting, an empty array comes back at once whatever count is.
            if (port.BytesToRead == 0) return new byte[0];

            var buffer = new byte[count];

            for (var i = 0; i < buffer.Length; )
            {
                var r = port.Read(buffer, i, buffer.Length - i);

                // A zero-length read ends early, and Resize trims the buffer to the i bytes
                // received.
                if (r == 0)
                {
                    return buffer.Resize(i);
                }

                i += r;
            }

            return buffer;
        }

        #endregion
    }
}
