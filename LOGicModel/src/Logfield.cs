/*
 * Plain entity for rows of the Logfields set on LOGicEntities. Nullable checks are off, so strings
 * may be null. Many columns come in numbered sets whose sixth and seventh members are declared
 * after the first five.
 */
#nullable disable

namespace LOGicModel
{
    public class Logfield
    {
        public string Field_Name { get; set; }
        public string Field_Type { get; set; }
        public string Descr { get; set; }
        public string Comment { get; set; }
        public bool User { get; set; }
        public bool Trackaward { get; set; }
        public bool List { get; set; }
        public bool Non_Edited { get; set; }
        /// <summary>
        /// Subaward1 to Subaward7 are numbered like Subdescr1 to Subdescr7. The sixth and seventh
        /// of each are declared after Membership.
        /// </summary>
        public string Subaward1 { get; set; }
        public string Subdescr1 { get; set; }
        public string Subaward2 { get; set; }
        public string Subdescr2 { get; set; }
        public string Subaward3 { get; set; }
        public string Subdescr3 { get; set; }
        public string Subaward4 { get; set; }
        public string Subdescr4 { get; set; }
        public string Subaward5 { get; set; }
        public string Subdescr5 { get; set; }
        /// <summary>
        /// Spot is followed by Spot1 to Spot7. Lotw_Ok and Eqsl_Ok each likewise have numbered
        /// copies from one to seven further down.
        /// </summary>
        public bool Spot { get; set; }
        public bool Spot1 { get; set; }
        public bool Spot2 { get; set; }
        public bool Spot3 { get; set; }
        public bool Spot4 { get; set; }
        public bool Spot5 { get; set; }
        public bool Spot_Mult { get; set; }
        public string Adif_Name { get; set; }
        public bool Export { get; set; }
        public bool Import { get; set; }
        public bool Upshift { get; set; }
        public decimal Width { get; set; }
        public decimal Dec { get; set; }
        public string Membcopyex { get; set; }
        public bool Membership { get; set; }
        public string Subaward6 { get; set; }
        public string Subaward7 { get; set; }
        public string Subdescr6 { get; set; }
        public string Subdescr7 { get; set; }
        public bool Spot6 { get; set; }
        public bool Spot7 { get; set; }
        public bool Exportlotw { get; set; }
        public bool Lotw_Ok { get; set; }
        public bool Lotw_Ok1 { get; set; }
        public bool Lotw_Ok2 { get; set; }
        public bool Lotw_Ok3 { get; set; }
        public bool Lotw_Ok4 { get; set; }
        public bool Lotw_Ok5 { get; set; }
        public bool Lotw_Ok6 { get; set; }
        public bool Lotw_Ok7 { get; set; }
        public bool Membcopyna { get; set; }
        public bool Eqsl_Ok { get; set; }
        public bool Eqsl_Ok1 { get; set; }
        public bool Eqsl_Ok2 { get; set; }
        public bool Eqsl_Ok3 { get; set; }
        public bool Eqsl_Ok4 { get; set; }
        public bool Eqsl_Ok5 { get; set; }
        public bool Eqsl_Ok6 { get; set; }
        public bool Eqsl_Ok7 { get; set; }
        public string Calcfldex { get; set; }
        public bool Enabled { get; set; }
        public string Calcfltrex { get; set; }
        public string Multvdelim { get; set; }
        /// <summary>
        /// DXCCState is the only int column in this entity. Width and Dec are decimals.
        /// </summary>
        public int DXCCState { get; set; }
    }
}
