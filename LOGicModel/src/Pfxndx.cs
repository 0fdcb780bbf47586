/*
 * Plain entity for rows of the Pfxndxes set on LOGicEntities. Beg_Date and End_Date are
 * non-nullable dates, and strings may be null.
 */
#nullable disable

namespace LOGicModel
{

    public class Pfxndx
    {
        public string Pfx { get; set; }
        public decimal Rec_No { get; set; }
        public System.DateTime Beg_Date { get; set; }
        public System.DateTime End_Date { get; set; }
        public string Pattern { get; set; }
        public int Length { get; set; }
        public int Priority { get; set; }
        public string Pfx1stltr { get; set; }
    }
}
