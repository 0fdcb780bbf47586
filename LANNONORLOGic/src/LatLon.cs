using System;

namespace LANNONOR.LOGic
{
    /// <summary>
    /// A point on the earth in decimal degrees: latitude north positive, longitude east positive.
    /// </summary>
    public class LatLon
    {
        public LatLon(double lat, double lon)
        {
            Lat = lat;
            Lon = lon;
        }

        public double Lat { get; set; }
        public double Lon { get; set; }
    }
}
