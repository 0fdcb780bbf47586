/*
 * Entity for rows of the Prefixes set, split across this file and Prefix_Ext. Nullable checks are
 * re-enabled before the class, so the compiler treats plain string properties as non-null.
 * Prefix_Ext's BlankNullStringFields replaces nulls in many of them. Arrl_Buru, Third_Pty,
 * Timezone and Timezone_A are nullable value types.
 */
#nullable disable

using System;

#nullable enable

namespace LOGicModel
{
    public partial class Prefix
    {
        /// <summary>
        /// A non-null Dxcc_Pfx makes Source report Prefix when none of the four lookup properties
        /// below is set.
        /// </summary>
        public string Dxcc_Pfx { get; set; }
        public string Prefixes { get; set; }
        public string Dxcc { get; set; }
        public string Location { get; set; }
        public string Continent { get; set; }
        /// <summary>
        /// Read through Arrl_BuruNoNull and Third_PtyNoNull, which treat null as false.
        /// </summary>
        public bool? Arrl_Buru { get; set; }
        public bool? Third_Pty { get; set; }
        public string Cq_Zone { get; set; }
        public string Itu_Zone { get; set; }
        /// <summary>
        /// Shown by TimezoneDisplay, which returns an empty string when there is no value.
        /// </summary>
        public double? Timezone { get; set; }
        public string Timewarp { get; set; }
        public double? Timezone_A { get; set; }
        public double Lat { get; set; }
        public double Lon { get; set; }
        public string Sunrise { get; set; }
        public string Sunset { get; set; }
        public int Irc { get; set; }
        public System.DateTime Beg_Date { get; set; }
        public System.DateTime End_Date { get; set; }
        public string Comment { get; set; }
        public string Political { get; set; }
        public string Cia_Code { get; set; }
        public System.DateTime Sun_Upd { get; set; }
        public bool Qsl_Member { get; set; }
        public bool Ignore { get; set; }
        public bool User { get; set; }
        public bool Master { get; set; }
        public int Rec_No { get; set; }

        /// <summary>
        /// Common CTY callsign exception list column (pfxmaint)
        /// </summary>
        public string? CtyCallsignException { get; set; }
        /// <summary>
        /// LOGic callsign exception column (Callxcpt table)
        /// </summary>
        public string? LOGicCallsignException { get; set; }
        /// <summary>
        /// State (Placestatemaint)
        /// </summary>
        public string? LookupState { get; set; }
        /// <summary>
        /// Country (Placestatemaint)
        /// </summary>
        public string? LookupCountry { get; set; }
    }
}
