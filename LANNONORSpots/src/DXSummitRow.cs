using System;
using System.Runtime.Serialization;

namespace LANNONOR.Spots
{
  [DataContract]
  public class DXSummitRow
  {
    [DataMember(Name = "info")]
    public string info { get; set; }

    [DataMember(Name = "dx_country")]
    public string dx_country { get; set; }

    [DataMember(Name = "de_call")]
    public string de_call { get; set; }

    [DataMember(Name = "frequency")]
    public double frequency { get; set; }

    [DataMember(Name = "time")]
    public string time { get; set; }

    [DataMember(Name = "dx_call")]
    public string dx_call { get; set; }

    [DataMember(Name = "id")]
    public int id { get; set; }

    public DateTime Spot_datet
    {
      // Parsed on every read using current culture rules. A null or unrecognized time string
      // gives DateTime.MinValue, so the row still makes a spot.
      get
      {
        DateTime datet;
        DateTime.TryParse(time, out datet);
        return datet;
      }
    }
  }
}
