/*
 * Returns a new array of count bytes filled by the given Random; a count of zero gives an empty
 * array.
 */
using System;

namespace System
{
    public static class RandomExtension
    {
        public static byte[] NextBytes(this Random random, int count)
        {
            var bytes = new byte[count];
            random.NextBytes(bytes);
            return bytes;
        }
    }
}
