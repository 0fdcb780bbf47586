/*
 * Holds the result of comparing two gridsquares against one point: the nearer and the farther
 * square, each with its distance in kilometres.
 */
using System;

namespace LANNONOR.UtilFunctions.HamFunctions
{
    public class ClosestGridSquare
    {
        public ClosestGridSquare()
        {

        }

        public String GridSquareClosest { get; set; }

        public double DXKMClosest { set; get; } = 0.0;

        public String GridSquareFarthest { get; set; }

        public double DXKMFarthest { set; get; } = 0.0;

    }
}
