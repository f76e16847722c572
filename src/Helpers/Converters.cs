using Microsoft.Xna.Framework;
using System;

namespace Ninja_Desktop.Helpers
{
    public static class Converters
    {
        /// <summary>
        /// Converts a bool array (lengh up to 8) to its byte representation (1 == true, 0 == false)
        /// </summary>
        /// <param name="source">Bool Array</param>
        /// <returns>Converted byte</returns>
        static byte ConvertBoolArrayToByte(bool[] source)
        {
            byte result = 0;

            // Bits fill from the low end: a 3-element array starts at bit 2, so [true, false,
            // true] gives 5 (binary 101).
            int index = 8 - source.Length;
            foreach (bool b in source)
            {
                result |= (byte) ((b ? 1 : 0) << (7 - index));

                index++;
            }

            return result;
        }

        /// <summary>
        /// Converts a byte to a boolean array (1 == true, 0 == false)
        /// </summary>
        /// <param name="b">Byte source</param>
        /// <returns>bool[8]</returns>
        static bool[] ConvertByteToBoolArray(byte b)
        {
            // Prepare the return result
            bool[] result = new bool[8];

            // Check if each bit is set or not
            for (int i = 0; i < 8; i++)
            {
                // Element i takes bit i, and the reverse below puts the most significant bit
                // first: 5 ends as five false, then true, false, true.
                result[i] = (b & (1 << i)) != 0;
            }

            // reverse the array
            System.Array.Reverse(result);

            return result;
        }
    }
}
