namespace System.Security.Verification {
    /// <summary>
    /// Parameterized 16-bit CRC that shifts the register most significant bit first. XorIn is the
    /// starting register value and XorOut is applied last. RefIn and RefOut choose whether each
    /// input byte and the final register go through Reverse. Create returns a new instance on every
    /// call, so changing its properties affects only that instance.
    /// </summary>
    public class CRC16 {
        /// <summary>
        /// The table from CreateTable depends only on Polynomial, so a table built before
        /// Polynomial changes no longer matches this instance.
        /// </summary>
        public ushort Polynomial { get; set; }
        public ushort XorIn { get; set; }
        public ushort XorOut { get; set; }
        public bool RefIn { get; set; }
        public bool RefOut { get; set; }
        public CRC16(ushort polynomial) {
            Polynomial = polynomial;
        }
        public CRC16(ushort polynomial, ushort xorIn, ushort xorOut)
            : this(polynomial) {
                XorIn = xorIn;
                XorOut = xorOut;
            }
        public CRC16(ushort polynomial, ushort xorIn, ushort xorOut, bool refIn, bool refOut)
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
        public ushort[] CreateTable() {
            // Entry i is the register after feeding byte i into a zero register. For i = 1 the
            // register stays zero for seven bits and the last bit XORs in the polynomial, so entry
            // 1 always equals Polynomial.
            ushort[] result = new ushort[256];
            for(int i = 0; i < 256; i++) {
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
        public ushort GetChecksum(byte b, ushort checksum) {
            // Moves the byte into the top eight bits so its bits line up with the register's most
            // significant bit as it shifts out.
            ushort ab = (ushort)(b << 8);
            for(int i = 0; i < 8; i++, ab <<= 1) {
                // Both operands fit in 16 bits, so comparing with 0x7FFF tests only bit 15 of the
                // register XOR the current input bit.
                if((ab ^ checksum) > ushort.MaxValue >> 1) {
                    // The cast drops the bit pushed past bit 15 by the shift.
                    checksum = (ushort)((checksum << 1) ^ Polynomial);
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
        public ushort GetChecksum(byte[] bytes) {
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
        public ushort GetChecksum(byte[] bytes, int index, int count) {
            // XorIn is loaded as is, whether or not RefIn is set. With no bytes the result is
            // XorIn, reversed if RefOut, XOR XorOut. For CRC-16/USB that is 0xFFFF reversed, which
            // is 0xFFFF, XOR 0xFFFF, giving 0x0000.
            ushort checksum = XorIn;
            // Runs exactly count times over bytes[index] to bytes[index + count - 1]. A count of
            // zero or less reads nothing, and a range past the array end throws
            // IndexOutOfRangeException.
            for(int i = index; --count >= 0; i++) {
                checksum = GetChecksum(RefIn? bytes[i].Reverse(): bytes[i], checksum);
            }
            return (ushort)((RefOut? checksum.Reverse(): checksum) ^ XorOut);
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
        public ushort GetChecksum(byte[] bytes, ushort[] table) {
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
        public ushort GetChecksum(byte[] bytes, int index, int count, ushort[] table) {
            ushort checksum = XorIn;
            for(int i = index; --count >= 0; i++) {
                // Shift binds tighter than ^, so the index is (checksum >> 8) ^ byte and always
                // falls in 0 to 255. With a table from CreateTable on the same Polynomial this
                // gives the same register as the bitwise overload. The cast drops the high byte
                // pushed out by checksum << 8.
                checksum = (ushort)(table[checksum >> 8 ^ (RefIn? bytes[i].Reverse(): bytes[i])] ^ (checksum << 8));
            }
            return (ushort)((RefOut? checksum.Reverse(): checksum) ^ XorOut);
        }
        /// <summary>
        ///     Creates a <see cref="CRC16" /> based on the name of the algorithm.
        /// </summary>
        /// <param name="algName">
        ///     The name of the algorithm.
        /// </param>
        /// <returns>
        ///     The <see cref="CRC16" /> object.
        /// </returns>
        public static CRC16 Create(string algName) {
            // Names are matched case-sensitively, and an unknown or null name returns null, so
            // callers must check the result. Arguments are polynomial, XorIn, XorOut, RefIn,
            // RefOut.
            switch(algName) {
                case "ARC":
                case "CRC-16":
                case "CRC-IBM":
                case "CRC-16/ARC":
                case "CRC-16/LHA":
                    return new CRC16(0x8005, 0x0, 0x0, true, true);
                case "CRC-16/AUG-CCITT":
                case "CRC-16/SPI-FUJITSU":
                    return new CRC16(0x1021, 0x1D0F, 0x0, false, false);
                case "CRC-16/BUYPASS":
                case "CRC-16/VERIFONE":
                    return new CRC16(0x8005, 0x0, 0x0, false, false);
                case "CRC-16/CCITT-FALSE":
                    return new CRC16(0x1021, 0xFFFF, 0x0, false, false);
                case "CRC-16/CDMA2000":
                    return new CRC16(0xC867, 0xFFFF, 0x0, false, false);
                case "CRC-16/DDS-110":
                    return new CRC16(0x8005, 0x800D, 0x0, false, false);
                case "CRC-16/DECT-R":
                case "R-CRC-16":
                    return new CRC16(0x0589, 0x0, 0x1, false, false);
                case "CRC-16/DECT-X":
                case "X-CRC-16":
                    return new CRC16(0x0589, 0x0, 0x0, false, false);
                case "CRC-16/DNP":
                    return new CRC16(0x3D65, 0x0, 0xFFFF, true, true);
                case "CRC-16/EN-13757":
                    return new CRC16(0x3D65, 0x0, 0xFFFF, false, false);
                case "CRC-16/GENIBUS":
                case "CRC-16/EPC":
                case "CRC-16/I-CODE":
                case "CRC-16/DARC":
                    return new CRC16(0x1021, 0xFFFF, 0xFFFF, false, false);
                case "CRC-16/MAXIM":
                    return new CRC16(0x8005, 0x0, 0xFFFF, true, true);
                case "CRC-16/MCRF4XX":
                    return new CRC16(0x1021, 0xFFFF, 0x0, true, true);
                case "CRC-16/RIELLO":
                    return new CRC16(0x1021, 0xB2AA, 0x0, true, true);
                case "CRC-16/T10-DIF":
                    return new CRC16(0x8BB7, 0x0, 0x0, false, false);
                case "CRC-16/TELEDISK":
                    return new CRC16(0xA097, 0x0, 0x0, false, false);
                case "CRC-16/TMS37157":
                    return new CRC16(0x1021, 0x89EC, 0x0, true, true);
                case "CRC-16/USB":
                    return new CRC16(0x8005, 0xFFFF, 0xFFFF, true, true);
                case "CRC-A":
                    return new CRC16(0x1021, 0xC6C6, 0x0, true, true);
                case "KERMIT":
                case "CRC-16/CCITT":
                case "CRC-16/CCITT-TRUE":
                case "CRC-CCITT":
                    return new CRC16(0x1021, 0x0, 0x0, true, true);
                case "MODBUS":
                    return new CRC16(0x8005, 0xFFFF, 0x0, true, true);
                case "X-25":
                case "CRC-16/IBM-SDLC":
                case "CRC-16/ISO-HDLC":
                case "CRC-B":
                    return new CRC16(0x1021, 0xFFFF, 0xFFFF, true, true);
                case "XMODEM":
                case "ZMODEM":
                case "CRC-16/ACORN":
                    return new CRC16(0x1021, 0x0, 0x0, false, false);
                default:
                    return null;
            }
        }
    }
}
