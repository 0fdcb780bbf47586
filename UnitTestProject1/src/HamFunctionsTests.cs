using System;
using System.Xml;
using LANNONOR.LOGic;
using LANNONOR.UtilFunctions;
using LANNONOR.UtilFunctions.HamFunctions;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTestProject1
{
    [TestClass]
    public class HamFunctionsTests
    {
        [TestMethod]
        public void LocatorRoundTripsToItsOwnSquare()
        {
            Assert.AreEqual("JO62QM", GridSquares.ToGrid(new LatLon(52.5, 13.4)));
            Assert.AreEqual("JF96EC", GridSquares.ToGrid(new LatLon(-33.9, 18.4)));
            Assert.AreEqual("FN42AA", GridSquares.ToGrid(GridSquares.FromGrid("fn42aa")));

            LatLon centre = GridSquares.FromGrid("JO62");
            Assert.AreEqual("JO62LL", GridSquares.ToGrid(centre));
            Assert.AreEqual(GridSquares.FromGrid("JO62QM").Lat, GridSquares.FromGrid("JO62QM55").Lat, 1e-9);
            Assert.IsNull(GridSquares.FromGrid("JO6"));
            Assert.AreEqual(-179.9583, GridSquares.FromGrid("AA00aa").Lon, 1e-3);
        }

        [TestMethod]
        public void IsGridSquareAcceptsFourSixAndEightCharacterForms()
        {
            foreach (string grid in new[] { "JO62", "jo62qm", "JO62QM55" })
                Assert.IsTrue(grid.IsGridSquare(), grid);
            foreach (string grid in new[] { null, "JO", "JO62Q", "JS62", "JO62QY", "JO62QM5", "JO62QM55AA" })
                Assert.IsFalse(grid.IsGridSquare(), grid ?? "null");
        }

        [TestMethod]
        public void ClosestGridSquareFromCommentOrdersByGreatCircleDistance()
        {
            var gridSquares = new GridSquares();
            ClosestGridSquare closest = gridSquares.ClosestGridSquareFromComment(52.5, 13.4, "599 IO91WM to JO62QM tnx");
            Assert.AreEqual("JO62QM", closest.GridSquareClosest);
            Assert.AreEqual("IO91WM", closest.GridSquareFarthest);
            Assert.AreEqual(2.9, closest.DXKMClosest, 0.1);
            // Great-circle distance from 52.5N 13.4E to the centre of IO91WM, 51.5208N 0.125W.
            Assert.AreEqual(930.67, closest.DXKMFarthest, 0.01);

            Assert.IsNull(gridSquares.ClosestGridSquareFromComment(52.5, 13.4, "only JO62QM here, JO62QM55 is too long"));
        }

        [TestMethod]
        public void IsCallsignRejectsWhatIsNotACall()
        {
            Assert.IsTrue(HamFunctions.IsCallsign(" K1ABC "));
            Assert.IsTrue(HamFunctions.IsCallsign("vk9/G3abc"));
            foreach (string call in new[] { "", "K1", "KABC", "1234", "K1 ABC", "K1ABC!" })
                Assert.IsFalse(HamFunctions.IsCallsign(call), call);
        }

        [TestMethod]
        public void ChrTranReplacesByPlaceAndRemovesPastTheEndOfTo()
        {
            Assert.AreEqual("a0c0", UtilFunctions.ChrTran("a1c9", "123456789", "000000000"));
            Assert.AreEqual("XYc", UtilFunctions.ChrTran("abcde", "abde", "XY"));
            Assert.AreEqual("", UtilFunctions.ChrTran("K1/", "K1/", ""));
        }

        [TestMethod]
        public void ImportIOTATurnsGroupsIntoTheListXml()
        {
            string xml = "<iota>" +
                "<groupInfo><grpRef>EU-005</grpRef><grpName>Great Britain</grpName><prefixes>G;GM</prefixes><grpComment> main </grpComment>" +
                "<grpContent><island>Great Britain</island><island>Isle of Wight</island></grpContent>" +
                "<grpExcludes><island>Anglesey</island></grpExcludes><status>Unactivated</status><dxcc id=\"223\">England</dxcc></groupInfo>" +
                "<groupInfo><grpRef>AS-999</grpRef><grpName>Old</grpName><prefixes>various</prefixes><grpContent/><grpExcludes/>" +
                "<status>DELETED</status><dxcc>x</dxcc></groupInfo></iota>";

            var doc = new XmlDocument();
            doc.LoadXml(new ImportIOTA().Import(xml));
            XmlNodeList groups = doc.SelectNodes("/Groups/Group");
            Assert.AreEqual(2, groups.Count);

            Assert.AreEqual("EU-005", groups[0]["value"].InnerText);
            Assert.AreEqual("GREAT BRITAIN G  (MAIN)", groups[0]["Descr"].InnerText);
            Assert.AreEqual("GREAT BRITAIN, ISLE OF WIGHT", groups[0]["Comment"].InnerText);
            Assert.AreEqual("ANGLESEY", groups[0]["Excludes"].InnerText);
            Assert.AreEqual("false", groups[0]["Deleted"].InnerText);
            Assert.AreEqual("true", groups[0]["Unactivatd"].InnerText);
            Assert.AreEqual("223", groups[0]["Misc"].InnerText);

            Assert.AreEqual("OLD VARIOUS PREFIXES ", groups[1]["Descr"].InnerText);
            Assert.AreEqual("", groups[1]["Comment"].InnerText);
            Assert.AreEqual("true", groups[1]["Deleted"].InnerText);
            Assert.AreEqual("false", groups[1]["Unactivatd"].InnerText);
            Assert.AreEqual("", groups[1]["Misc"].InnerText);
        }
    }
}
