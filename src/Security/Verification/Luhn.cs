/*
 * Computes the Luhn check digit to append to a digit string.
 */
namespace System.Security.Verification
{
    public class Luhn
    {
        #region Methods

        public virtual int GetChecksum(string s)
        {
            int checksum = 0;
            // Position 1 is the rightmost character and is doubled, as are positions 3, 5 and so
            // on. A doubled digit of 5 or more has 9 taken off, so 7 adds 5.
            for (int i = 1; i <= s.Length; i++)
            {
                var digit = s[s.Length - i] - 48;
                // Any non-digit returns -1, and an empty string gives 0.
                if (digit < 0 || digit > 9) return -1;
                if ((i & 1) != 0)
                {
                    if (digit >= 5)
                    {
                        checksum += (digit << 1) - 9;
                    }
                    else
                    {
                        checksum += (digit << 1);
                    }
                }
                else
                {
                    checksum += digit;
                }
            }
            // Gives the digit that brings the total to a multiple of 10: for "1" the sum is 2, 2 *
            // 9 % 10 = 8, and "18" passes the check.
            return ((checksum * 9) % 10);
        }

        #endregion
    }
}
