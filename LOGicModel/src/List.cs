/*
 * Plain entity for rows of the Lists set on LOGicEntities. Nullable checks are off, so its strings
 * may be null.
 */
#nullable disable

namespace LOGicModel
{
    public class List
    {
        public string Field_Name { get; set; }
        public string Value { get; set; }
        public string Descr { get; set; }
        public string Field_Type { get; set; }
        public string Comment { get; set; }
        public bool Deleted { get; set; }
        public bool Non_Edited { get; set; }
        public string Misc { get; set; }
        /// <summary>
        /// Progress and Progress1 to Progress7 are eight separate string columns.
        /// </summary>
        public string Progress { get; set; }
        public string Progress1 { get; set; }
        public string Progress2 { get; set; }
        public string Progress3 { get; set; }
        public string Progress4 { get; set; }
        public string Progress5 { get; set; }
        public string Progress6 { get; set; }
        public string Progress7 { get; set; }
        public bool Mult_Tag { get; set; }
        public string Mult_Prog { get; set; }
        public bool Unactivatd { get; set; }
    }
}
