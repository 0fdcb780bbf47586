/*
 * Plain entity for rows of the Radiomems set on LOGicEntities. Freq and Filter are decimals, and
 * strings may be null.
 */
#nullable disable

namespace LOGicModel
{
    public class Radiomem
    {
        public string Category { get; set; }
        public decimal Freq { get; set; }
        public string Mode { get; set; }
        public decimal Filter { get; set; }
        public string Comment { get; set; }
        public bool Scan { get; set; }
        public int Channel { get; set; }
    }
}
