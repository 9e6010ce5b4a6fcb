namespace System.Security.Verification {
    /// <summary>
    /// 8-bit counterpart of CRC16 with the same property rules. XorIn seeds the register, RefIn and
    /// RefOut choose Reverse on input bytes and on the result, and XorOut is applied last.
    /// </summary>
    public class CRC8 {
        public byte Polynomial { get; set; }
        public byte XorIn { get; set; }
        public byte XorOut { get; set; }
        public bool RefIn { get; set; }
        public bool RefOut { get; set; }
        public CRC8(byte polynomial) {
            Polynomial = polynomial;
        }
        public CRC8(byte polynomial, byte xorIn, byte xorOut)
            : this(polynomial) {
                XorIn = xorIn;
                XorOut = xorOut;
            }
        public CRC8(byte polynomial, byte xorIn, byte xorOut, bool refIn, bool refOut)
            : this(polynomial, xorIn, xorOut) {
                RefIn = refIn;
                RefOut = refOut;
            }
        /// <summary>
        ///     Create a table whose index is the residue and the value is the checksum.
        /// </summary>
        /// <returns>
        ///     The table whose index is the residue and the value is the checksum.
        /// </returns>
        public byte[] CreateTable() {
            byte[] result = new byte[256];
            for(int i = 0; i < 256; i++) {
                // Entry i is the register after feeding byte i into a zero register, so entry 1
                // always equals Polynomial. A table made before Polynomial changes no longer
                // matches.
                result[i] = GetChecksum((byte)i, 0);
            }
            return result;
        }
        /// <summary>
        ///     Gets the checksum of a byte and a previous checksum without XorIn and XorOut.
        /// </summary>
        /// <param name="b">
        ///     The byte.
        /// </param>
        /// <param name="checksum">
        ///     The current checksum.
        /// </param>
        /// <returns>
        ///     The new checksum without XorIn and XorOut.
        /// </returns>
        public byte GetChecksum(byte b, byte checksum) {
            // No shift is needed because the byte already spans the whole 8-bit register.
            byte ab = b;
            for(int i = 0; i < 8; i++, ab <<= 1) {
                // Tests bit 7 of the register XOR the current input bit. The ab <<= 1 step
                // truncates to a byte, so input bits that have been shifted out drop away.
                if((ab ^ checksum) > (byte.MaxValue >> 1)) {
                    checksum = (byte)((checksum << 1) ^ Polynomial);
                }
                else {
                    checksum <<= 1;
                }
            }
            return checksum;
        }
        /// <summary>
        ///     Gets the checksum of a byte array.
        /// </summary>
        /// <param name="bytes">
        ///     The byte array.
        /// </param>
        /// <returns>
        ///     The checksum.
        /// </returns>
        public byte GetChecksum(byte[] bytes) {
            return GetChecksum(bytes, 0, bytes.Length);
        }
        /// <summary>
        ///     Gets the checksum of a byte array with ring index.
        /// </summary>
        /// <param name="bytes">
        ///     The byte array.
        /// </param>
        /// <param name="index">
        ///     The index.
        /// </param>
        /// <param name="count">
        ///     The count to calculate.
        /// </param>
        /// <returns>
        ///     The checksum.
        /// </returns>
        public byte GetChecksum(byte[] bytes, int index, int count) {
            // With no bytes the result is XorIn, reversed if RefOut, XOR XorOut. For
            // CRC-8/CDMA2000 that is 0xFF.
            byte checksum = XorIn;
            // Runs count times starting at bytes[index]. A zero or negative count reads nothing,
            // and reading past the array end throws IndexOutOfRangeException.
            for(int i = index; --count >= 0; i++) {
                checksum = GetChecksum(RefIn? bytes[i].Reverse(): bytes[i], checksum);
            }
            return (byte)((RefOut? checksum.Reverse(): checksum) ^ XorOut);
        }
        /// <summary>
        ///     Gets the checksum of a byte array with lookup table.
        /// </summary>
        /// <param name="bytes">
        ///     The byte array.
        /// </param>
        /// <param name="table">
        ///     The lookup table of the checksums of bytes.
        /// </param>
        /// <returns>
        ///     The checksum.
        /// </returns>
        public byte GetChecksum(byte[] bytes, byte[] table) {
            return GetChecksum(bytes, 0, bytes.Length, table);
        }
        /// <summary>
        ///     Gets the checksum of a byte array with ring index.
        /// </summary>
        /// <param name="bytes">
        ///     The byte array.
        /// </param>
        /// <param name="index">
        ///     The index.
        /// </param>
        /// <param name="count">
        ///     The count to calculate.
        /// </param>
        /// <param name="table">
        ///     The lookup table of the checksums of bytes.
        /// </param>
        /// <returns>
        ///     The checksum.
        /// </returns>
        public byte GetChecksum(byte[] bytes, int index, int count, byte[] table) {
            byte checksum = XorIn;
            for(int i = index; --count >= 0; i++) {
                // The register is one byte wide, so all of it shifts out each step. The index is
                // simply checksum ^ byte, with no leftover term as in CRC16.
                checksum = table[checksum ^ (RefIn? bytes[i].Reverse(): bytes[i])];
            }
            return (byte)((RefOut? checksum.Reverse(): checksum) ^ XorOut);
        }
        /// <summary>
        ///     Creates a <see cref="CRC8" /> based on the name of the algorithm.
        /// </summary>
        /// <param name="algName">
        ///     The name of the algorithm.
        /// </param>
        /// <returns>
        ///     The <see cref="CRC8" /> object.
        /// </returns>
        public static CRC8 Create(string algName) {
            // Names are case-sensitive, and unknown or null names return null. Arguments are
            // polynomial, XorIn, XorOut, RefIn, RefOut.
            switch(algName) {
                case "CRC-8":
                    return new CRC8(0x07, 0x00, 0x00, false, false);
                case "CRC-8/CDMA2000":
                    return new CRC8(0x9B, 0xFF, 0x00, false, false);
                case "CRC-8/DARC":
                    return new CRC8(0x39, 0x00, 0x00, true, true);
                case "CRC-8/EBU":
                    return new CRC8(0x1D, 0xFF, 0x00, true, true);
                case "CRC-8/I-CODE":
                    return new CRC8(0x1D, 0xFD, 0x00, false, false);
                case "CRC-8/ITU":
                    return new CRC8(0x07, 0x00, 0x55, false, false);
                case "CRC-8/MAXIM":
                case "DOW-CRC":
                    return new CRC8(0x31, 0x00, 0x00, true, true);
                case "CRC-8/ROHC":
                    return new CRC8(0x07, 0xFF, 0x00, true, true);
                case "CRC-8/WCDMA":
                    return new CRC8(0x9B, 0x00, 0x00, true, true);
                default:
                    return null;
            }
        }
    }
}
