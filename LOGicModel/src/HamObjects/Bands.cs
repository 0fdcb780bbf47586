using LANNONOR.UtilFunctions;
using System;
using System.Linq;
using System.Collections.Generic;

#nullable enable

namespace LOGicModel.HamObjects
{
    /// <summary>
    /// Holds the whole band table in memory; setting DataSource reloads it, and GetBand uses the
    /// cached list until then.
    /// </summary>
    public class Bands
    {
        List<Bandmstr>? BandMasterList;

        string? _dataSource;
        public string? DataSource
        {
            get { return _dataSource; }

            // The value is stored before the load, so if the load throws, DataSource already
            // reports the new path while BandMasterList keeps the old list.
            set
            {
                // Get bands
                _dataSource = value;
                using (var LOGic = new LOGicEntities(GetConnectionString.DataSource(value)))
                {
                    try
                    {
                        BandMasterList = LOGic.Bandmstrs.ToList();
                    }
                    catch (Exception ex)
                    {
                        // Only the expanded message is kept; the original exception type and stack
                        // are not carried into the new one.
                        throw new Exception(ex.ExpandExceptionToMessage());
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no band range contains the frequency; both ends of a range are
        /// inclusive.
        /// </summary>
        public Bandmstr? GetBand(double Frequency)
        {
            //* ------------------------------------------
            //* Given a frequency, the band must be determined.
            //* 
            //* I've found that there's a strange bug in ADO.net and it doesn't 
            //* properly gather ranges that overlap.  To overcome this overlap,
            //* returning records is done in reverse by low frequency to high, and it
            //* takes the first record returned that covers the spot frequency.  It is
            //* theoreatically possible that a high E layer spot between 6M and 1.25M
            //* could be identified as 1.25M because 6M has an upper frequency of 99.999
            //* but the 1.25M range begins at 50.
            //* --------------------------------------------

            var BLR = from x in BandMasterList
                      where (Frequency >= x.Freq_L && Frequency <= x.Freq_H)
                      orderby x.Freq_L descending
                      select x;

            // With ranges 50-99.999 and 222-225, a frequency of 222 matches only the second, while
            // 60 matches only the first.
            if (BLR.Count() == 0)
                return null;
            else
                return BLR.First();
        }

        /// <summary>
        /// Returns an empty string, not null, when no band covers the frequency.
        /// </summary>
        public string GetBandName(double Frequency)
        {
            // Plain old string, no need for comparable
            var Bandmstr = GetBand(Frequency);
            if (Bandmstr == null)
                return "";
            return Bandmstr.Band;
        }
    }
}
