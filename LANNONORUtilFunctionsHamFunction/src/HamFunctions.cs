using LANNONOR.LOGic;
using System;

namespace LANNONOR.UtilFunctions.HamFunctions
{
    public static class HamFunctions
    {
        //************************************/
        // Purpose  : Determines if a call is valid.  This is a loose check
        // Notes    : Function that tests calls for valid call formats.
        //            Returns TRUE or FALSE.
        //************************************/

        public static bool IsCallsign(this String call)
        {
            // A null call throws here.
            call = call.Trim();
            if (String.IsNullOrEmpty(call))
            {
                return false;
            }

            // Mapping 1-9 to 0 turns any digit into '0', so one IndexOf finds whether a digit is
            // present.
            if (UtilFunctions.ChrTran(call, "123456789", "000000000").IndexOf('0') == -1) // a call needs at least one digit
            {
                return false;
            }

            // Text without letters reads the same in both cases and is rejected.
            if (call.ToLower() == call.ToUpper())
            {
                return false;
            }

            if (call.Length < 3)
            {
                return false;
            }

            /* this should find any illegal CHARS; lower-case letters count as upper-case */
            if (UtilFunctions.ChrTran(call.ToUpper(), "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789/-", "") != "")
            {
                return false;
            }

            return true;
        }
    }
}
