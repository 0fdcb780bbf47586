using System;

namespace LANNONOR.LOGic
{
    public static class LANNONORConvert
    {
        /// <summary>
        /// Converts like a C (char) cast: the fraction is truncated toward zero, so 6.9 gives
        /// (char)6.
        /// </summary>
        public static char ToChar(double value)
        {
            return (char)value;
        }
    }
}
