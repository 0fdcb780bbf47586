/*
 * Plain entity for rows of the Qslmen set on LOGicEntities. Info_Date is required, while
 * Valid_From, Valid_To and any string may be null.
 */
#nullable disable

namespace LOGicModel
{
    public class Qslman
    {
        public string Call { get; set; }
        public string Via { get; set; }
        public string Comment { get; set; }
        public string Address { get; set; }
        public System.DateTime Info_Date { get; set; }
        public string Moral { get; set; }
        public string Source { get; set; }
        public System.Nullable<System.DateTime> Valid_From { get; set; }
        public System.Nullable<System.DateTime> Valid_To { get; set; }
        public bool Factory { get; set; }
    }
}
