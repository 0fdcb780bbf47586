/*
 * Adds derived views of a prefix row: which lookup produced it, title-cased and de-duplicated
 * location text, null-free flags, a timezone label, null blanking and a reflection-based copy.
 * Source checks the lookup properties in a fixed priority, and SourceText formats the winner.
 */
using System;
using LANNONOR.UtilFunctions;

#nullable enable

namespace LOGicModel
{
    public partial class Prefix
    {
        public enum SourceEnum
        {
            NotFound,
            Prefix,
            LOGicCallsignException,
            CTYCallsignException,
            Country,
            State
        }

        public SourceEnum Source
        {
            get
            {
                // Priority runs State, LOGic exception, CTY exception, Country, then Prefix. A row
                // with both LookupCountry and CtyCallsignException reports CTYCallsignException.
                if (LookupState != null)
                    return SourceEnum.State;
                if (LOGicCallsignException != null)
                    return SourceEnum.LOGicCallsignException;
                if (CtyCallsignException != null)
                    return SourceEnum.CTYCallsignException;
                if (LookupCountry != null)
                    return SourceEnum.Country;
                if (Dxcc_Pfx != null)
                    return SourceEnum.Prefix;

                return SourceEnum.NotFound;
            }
        }

        public string? SourceText
        {
            get
            {
                switch (Source)
                {
                    case SourceEnum.Prefix: return "Prefix";
                    case SourceEnum.Country: return $"Country: {LookupCountry}";
                    case SourceEnum.State: return $"State: {LookupState}";
                    case SourceEnum.CTYCallsignException: return $"cty {CtyCallsignException}";
                    case SourceEnum.LOGicCallsignException: return $"LOGic {LOGicCallsignException}";
                    case SourceEnum.NotFound: return "Not found";
                }
                // Reached only if Source returned an undefined value, which its getter does not.
                return null;
            }
        }

        public string? LocationUniqueProper
        {
            get
            {
                // Returns null when Location repeats Dxcc ignoring case, e.g. Dxcc "ALASKA" with
                // Location "Alaska". Dxcc must be non-null whenever Location is.
                if ((Location == null) || (Dxcc.ToUpper() == Location.ToUpper()))
                    return null;
                else
                    return LocationProper;
            }
        }

        public string? LocationUnique
        {
            get
            {
                if ((Location == null) || (Dxcc.ToUpper() == Location.ToUpper()))
                    return null;
                else
                    return Location;
            }
        }

        public bool Arrl_BuruNoNull => Arrl_Buru ?? false;

        public bool Third_PtyNoNull => Third_Pty ?? false;

        /// <summary>
        /// Proper lowercases, then title-cases with the current thread culture, so "UNITED STATES"
        /// becomes "United States". Null stays null.
        /// </summary>
        public string DxccProper => Dxcc.Proper();

        public string? LocationProper => Location.Proper();

        public string? CommentProper => Comment.Proper();

        public string? TimezoneDisplay()
        {
            if (!Timezone.HasValue) return "";
            // Formats with a sign and up to two decimals: 5.5 gives "+5.5", -3 gives "-3" and zero
            // gives "0". The decimal separator follows the current culture.
            return $"{Timezone:+0.##;-0.##;0}";
        }

        /// <summary>
        /// Ensure no string database columns are null in case system can't deal with nulls
        /// </summary>
        public void BlankNullStringFields()
        {
            // Covers thirteen string columns and Third_Pty. Arrl_Buru, the timezones and the four
            // lookup properties keep any null. Afterwards Dxcc_Pfx is non-null, so Source reports
            // at least Prefix.
            Cia_Code = Cia_Code ?? "";
            Comment = Comment ?? "";
            Continent = Continent ?? "";
            Cq_Zone = Cq_Zone ?? "";
            Dxcc = Dxcc ?? "";
            Dxcc_Pfx = Dxcc_Pfx ?? "";
            Itu_Zone = Itu_Zone ?? "";
            Location = Location ?? "";
            Political = Political ?? "";
            Prefixes = Prefixes ?? "";
            Sunrise = Sunrise ?? "";
            Sunset = Sunset ?? "";
            Timewarp = Timewarp ?? "";
            Third_Pty = Third_Pty ?? false;
        }

        /// <summary>
        /// CloneObject creates a new Prefix and copies each writable property. The read-only
        /// derived properties are recomputed, not copied.
        /// </summary>
        public Prefix Clone() => (Prefix)this.CloneObject();
    }
}
