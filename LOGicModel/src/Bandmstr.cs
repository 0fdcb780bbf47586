/*
 * Holds one row of the Bandmstrs set on LOGicEntities as plain settable properties. Nullable
 * checks are off, so any string here may be null. Bands loads every row into a list and matches
 * frequencies against Freq_L and Freq_H.
 */
#nullable disable

namespace LOGicModel
{

    public class Bandmstr
    {
        /// <summary>
        /// Freq_L and Freq_H bound the range inclusively. Where ranges overlap, Bands.GetBand picks
        /// the row with the highest Freq_L, so 28.5 inside both 1.8–30 and 28–29.7 resolves to the
        /// 28–29.7 row.
        /// </summary>
        public double Freq_L { get; set; }
        public double Freq_H { get; set; }
        public string Band { get; set; }
        public string Dflt_Mode { get; set; }
        /// <summary>
        /// Rotor_Offs is followed further down by the decimals Rotor_Off2 to Rotor_Off8 and the
        /// booleans Rotor_Use1 to Rotor_Use8.
        /// </summary>
        public decimal Rotor_Offs { get; set; }
        public string Dxcc { get; set; }
        public string Cqz { get; set; }
        public string Ituz { get; set; }
        public string Pfx { get; set; }
        public string Cont { get; set; }
        public string Miscpfx { get; set; }
        public string Bandcode { get; set; }
        public string Modecode { get; set; }
        public string Rttycode { get; set; }
        public string Stn_Info { get; set; }
        public string Iota { get; set; }
        public int Bandswitch { get; set; }
        public bool Spot { get; set; }
        public bool Disabled { get; set; }
        public double Freq_C { get; set; }
        public string Grid { get; set; }
        public decimal Rotor_Off2 { get; set; }
        public decimal Rotor_Off3 { get; set; }
        public decimal Rotor_Off4 { get; set; }
        public decimal Rotor_Off5 { get; set; }
        public decimal Rotor_Off6 { get; set; }
        public decimal Rotor_Off7 { get; set; }
        public decimal Rotor_Off8 { get; set; }
        public bool Rotor_Use1 { get; set; }
        public bool Rotor_Use2 { get; set; }
        public bool Rotor_Use3 { get; set; }
        public bool Rotor_Use4 { get; set; }
        public bool Rotor_Use5 { get; set; }
        public bool Rotor_Use6 { get; set; }
        public bool Rotor_Use7 { get; set; }
        public bool Rotor_Use8 { get; set; }
        public string State { get; set; }
        public string Bandswasc { get; set; }
        public string Rda { get; set; }
        public string Pota { get; set; }
    }
}
