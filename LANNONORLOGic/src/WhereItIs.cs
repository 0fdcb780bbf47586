using System;

namespace LANNONOR.LOGic
{
    /// <summary>
    /// Distance from a station to a far point. The station is given to the constructor, the far
    /// point to SetCoords; CalcDX then sets DXKm, the great-circle distance in kilometres.
    /// </summary>
    public class WhereItIs
    {
        const double EarthRadiusKm = 6371.0;

        double _lat, _lon, _dxLat, _dxLon;

        public WhereItIs(double lat, double lon)
        {
            _lat = lat;
            _lon = lon;
        }

        public double DXKm { get; private set; }

        public void SetCoords(double lat, double lon)
        {
            _dxLat = lat;
            _dxLon = lon;
        }

        public void CalcDX()
        {
            // Haversine formula, which stays accurate for short distances.
            double dLat = ToRadians(_dxLat - _lat);
            double dLon = ToRadians(_dxLon - _lon);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(ToRadians(_lat)) * Math.Cos(ToRadians(_dxLat)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            DXKm = EarthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
