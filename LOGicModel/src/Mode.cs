/*
 * Entity for rows of the Modes set. It is partial so Mode_Ext can add ModeComparable. Modes reads
 * Actualmode and Rigmode.
 */
#nullable disable

namespace LOGicModel
{

    public partial class Mode
    {
        public string Actualmode { get; set; }
        public string Awardmode { get; set; }
        public string Def_Rst { get; set; }
        public string Adifmode { get; set; }
        public string Spotmode { get; set; }
        public bool Spot { get; set; }
        public bool Disabled { get; set; }
        public string Rigmode { get; set; }
    }
}
