/*
 * Converts between latitude/longitude and Maidenhead-style gridsquares, and compares two grids by
 * distance. ToGrid builds a six-character locator from a LatLon. FromGrid turns a locator back
 * into a point near the centre of the square given by its first six characters.
 * ClosestGridSquareFromComment pulls the first two locators out of free text and passes them to
 * ClosestGridSquare, which converts each one with FromGrid and measures it from the caller's
 * position.
 */
using LANNONOR.LOGic;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace LANNONOR.UtilFunctions.HamFunctions
{
    public static class GridsquaresExtensions
    {
        // Checks for the gridsquare forms of four, six and eight characters
        public static bool IsGridSquare(this string str)
        {
            /* 6 digit grid Valid for levels 1, 2 and 3. Level 1 grid : first 2 characters, Level 2 grid : first 4 characters, Level 3 grid : all 6 characters. */
            /* accept 8 character form Valid for level 4 only.  */
            if (str == null) { return false;  }
            // Each pattern is anchored at both ends, so extra characters fail, and IgnoreCase lets
            // "jn55aa" pass as well as "JN55AA".
            if (Regex.Match(str, "^[A-R][A-R][0-9][0-9]$", RegexOptions.IgnoreCase).Success) { return true; }
            if (Regex.Match(str, "^[A-R][A-R][0-9][0-9][A-X][A-X]$", RegexOptions.IgnoreCase).Success) { return true; }
            if (Regex.Match(str, "^[A-R][A-R][0-9][0-9][A-X][A-X][0-9][0-9]$", RegexOptions.IgnoreCase).Success) { return true; }
            return false;
        }

    }
    public class GridSquares
    {
        /// <summary>
        /// Longitude fills the even positions and latitude the odd ones.
        /// </summary>
        public static string ToGrid(LatLon LatLon)
        {
            char[] Grid = new char[6];

            //****************************************
            //
            //   gridconv  -- fast lat-long to
            //   grid square conversion
            //
            //***************************************/

            var Lon = LatLon.Lon;

            // These two steps add 180 modulo 360, so the count starts at 180 west: -170 becomes
            // 190 and then 10, and 10 becomes 190.
            if (Lon < 0.0)
            {
                Lon += 360.0;
            }

            Lon = Lon < 180.0 ? Lon + 180.0 : Lon - 180.0;

            // Fields are 20 degrees wide, so 190 gives 9.5; the 0.0001 added before each
            // conversion guards against floating error just below a boundary.
            var Temp1 = Lon / 10.0 / 2.0;

            var Temp2 = LANNONORConvert.ToChar(Temp1 + 0.0001);
            Grid[0] = (char)(Temp2 + 65);

            // The remainder times ten picks the 2-degree square, and its remainder times 24 picks
            // the 5-minute subsquare, which is written as an upper-case letter.
            var Temp3 = (Temp1 - Temp2) * 10.0;

            Temp2 = LANNONORConvert.ToChar(Temp3 + 0.0001);
            Grid[2] = (char)(Temp2 + 48);

            Temp2 = LANNONORConvert.ToChar((Temp3 - Temp2) * 24.0 + 0.0001);
            Grid[4] = (char)(Temp2 + 65);

            // Latitude fields are 10 degrees wide and counted from the south pole, so 45 gives
            // 13.5.
            var Temp4 = (LatLon.Lat + 90.0) / 10.0;

            Temp2 = LANNONORConvert.ToChar(Temp4 + 0.0001);
            Grid[1] = (char)(Temp2 + 65);

            var Temp5 = (Temp4 - Temp2) * 10.0;

            Temp2 = LANNONORConvert.ToChar(Temp5 + 0.0001);
            Grid[3] = (char)(Temp2 + 48);

            Temp2 = LANNONORConvert.ToChar((Temp5 - Temp2) * 24.0 + 0.0001);
            Grid[5] = (char)(Temp2 + 65);

            return new string(Grid);
        }

        public static LatLon FromGrid(string Grid)
        {
            double Temp3;
            double Tempdegx1;

            Grid = Grid.Trim().ToUpper();
            // Trim runs before this check, so padded input is accepted, while odd lengths give
            // null.
            if (string.IsNullOrWhiteSpace(Grid) || Grid.Length % 2 != 0)  {  return null ; }

            // Short locators are padded toward the middle: two characters get 55AA and four get
            // LL.
            if (Grid.Length == 2)        {   Grid += "55AA";   }
            if (Grid.Length == 4)        {    Grid += "LL";   }

            var ALTgrid = Encoding.ASCII.GetBytes(Grid);
            var TMPgrid = new double[6];

            // The longitude sum is in units of 20 degrees; for "JN55AA" it is 9 + 0.5 + 0 = 9.5,
            // so Temp3 is 190.
            TMPgrid[4] = (ALTgrid[4] - 65) / 24.0 / 10.0;
            TMPgrid[2] = (ALTgrid[2] - 48) / 10.0;
            TMPgrid[0] = ALTgrid[0] - 65;

            Temp3 = (TMPgrid[0] + TMPgrid[2] + TMPgrid[4]) * 20.0;

            // Together these two lines subtract 180, which maps 190 to 10 and 0 to -180.
            Tempdegx1 = Temp3 >= 180.0 ? Temp3 - 180.0 : Temp3 + 180.0;
            Tempdegx1 = Tempdegx1 >= 180 ? Tempdegx1 - 360 : Tempdegx1;

            // Adds half a subsquare width (1/24 degree) so the result lands at the centre of the
            // subsquare.
            Tempdegx1 = Tempdegx1 + 0.041666666;

            TMPgrid[1] = ALTgrid[1] - 65;
            TMPgrid[3] = (ALTgrid[3] - 48) / 10.0;
            TMPgrid[5] = (ALTgrid[5] - 65) / 24.0 / 10.0;

            // For "JN55AA" this gives 13.5 × 10 - 90 + 0.0208 = 45.0208, where the last term is
            // half a subsquare height.
            var Tempdegy1 = (TMPgrid[1] + TMPgrid[3] + TMPgrid[5]) * 10.0 - 90.0 + 0.0208;

            return new LatLon(Tempdegy1, Tempdegx1);
        }

        public ClosestGridSquare ClosestGridSquare(double CallLat, double CallLon, string Grid1, string Grid2)
        {
            // One WhereItIs anchored at the caller is reused, so for each grid SetCoords and then
            // CalcDX must run before DXKm is read.
            var wiw = new WhereItIs(CallLat, CallLon);

            LatLon LL1 = FromGrid(Grid1);

            wiw.SetCoords(LL1.Lat, LL1.Lon);
            wiw.CalcDX();

            double Dist1km = wiw.DXKm;

            var LL2 = FromGrid(Grid2);
            wiw.SetCoords(LL2.Lat, LL2.Lon);
            wiw.CalcDX();

            double Dist2km = wiw.DXKm;

            var ans = new ClosestGridSquare();

            // The comparison is strict, so when the distances are equal Grid2 is reported as
            // closest.
            if(Dist1km < Dist2km)
            {
                ans.GridSquareClosest = Grid1;
                ans.DXKMClosest = Dist1km;
                ans.GridSquareFarthest = Grid2;
                ans.DXKMFarthest = Dist2km;
            }
            else
            {
                ans.GridSquareClosest = Grid2;
                ans.DXKMClosest = Dist2km;
                ans.GridSquareFarthest = Grid1;
                ans.DXKMFarthest = Dist1km;
            }

            return ans;
                    
        }

        public string[] ExtractGridSquaresFromComment(string Comment)
        {
            // A six-character locator fails the first alternative, because there is no word
            // boundary after its digits, and the second alternative matches it whole;
            // eight-character forms match neither.
            var rgx = new Regex(@"(\b[A-R]{2}\d{2}\b)|(\b[A-R]{2}\d{2}[A-X]{2}\b)", RegexOptions.IgnoreCase);
            var matches = rgx.Matches(Comment);

            // Only the first two matches in text order are used, duplicates included.
            if (matches.Count < 2)
            {
                return null;
            }
            else
            {
                return new string[] { matches[0].Value, matches[1].Value };
            }

        }


        public ClosestGridSquare ClosestGridSquareFromComment(double CallLat, double CallLon, string Comment)
        {
            var gridsquares = ExtractGridSquaresFromComment(Comment);
            if (gridsquares == null)
            {
                return null;
            }
            else
            {
                return ClosestGridSquare(CallLat, CallLon, gridsquares[0], gridsquares[1]);
            }
        }

        public bool IsGridSquare(string Grid)
        {
            // An extension call on null is legal, so a null Grid returns false.
            return Grid.IsGridSquare();
        }


    }
}
