using System.IO;
using System.Linq;
using HamBands;
using LANNONOR.Spots;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTestProject1
{
    [TestClass]
    public class SpotsTests
    {
        static string SpotLine(int id, string dx, double kHz, string time, string info)
            => "{\"id\": " + id + ", \"de_call\": \"DL1XY-@\", \"dx_call\": \"" + dx + "\", \"frequency\": " + kHz.ToString(System.Globalization.CultureInfo.InvariantCulture) +
               ", \"time\": \"2026-12-13T" + time + "\", \"info\": \"" + info + "\", \"dx_country\": \"x\"}\n";

        [TestMethod]
        public void RequestReturnsOnlySpotsNotSeenBefore()
        {
            string data = Path.GetTempFileName();
            File.WriteAllText(data, SpotLine(1, "VP8ABC", 14025, "11:58:00", "QSL VIA EA5XX") + SpotLine(2, "3Y0J", 7005.5, "11:59:00", "") +
                SpotLine(3, "F5ABC", 50313, "12:00:00", "tnx qso"));
            using (var summit = new DXSummit { Limit = 2 })
            {
                using (var server = StubServer.Stub("dxsummit_server.py", "--spots \"" + data + "\""))
                {
                    summit.Host = "127.0.0.1:" + server.Port;
                    Spot[] spots = summit.Request();
                    CollectionAssert.AreEqual(new[] { "F5ABC", "3Y0J" }, spots.Select(s => s.Call).ToArray());
                    Assert.AreEqual(7.0055, spots[1].Freq, 1e-9);
                    Assert.AreEqual(2, summit.LastDownloadCount);
                    StringAssert.StartsWith(summit.StatusText, "2 spots at ");

                    File.AppendAllText(data, SpotLine(4, "ZL9X", 21074, "12:01:00", "QSL via M0OXO"));
                    spots = summit.Request();
                    Assert.AreEqual("ZL9X", spots.Single().Call);
                    CollectionAssert.AreEqual(new[] { "M0OXO" }, spots[0].QSLVia);
                    StringAssert.StartsWith(summit.StatusText, "1 spot at ");

                    File.AppendAllText(data, SpotLine(5, "K1BAD", 3505, "late", ""));
                    spots = summit.Request();
                    Assert.AreEqual(default(System.DateTime), spots.Single().Spot_datet, "a time that does not parse");
                }
                Assert.IsNull(summit.Request());
                Assert.AreEqual("", summit.StatusCode);
                Assert.IsFalse(string.IsNullOrEmpty(summit.StatusMessage));
            }
            File.Delete(data);
        }

        [TestMethod]
        public void QSLInformationIsReadFromTheComment()
        {
            Assert.IsNull(QSL.Process("tnx qso 599"));
            Assert.IsNull(QSL.Process(null));
            Assert.AreEqual("QSL VIA K1ABC OR LOTW", QSL.Process("up 2, qsl via k1abc or lotw"));
            Assert.AreEqual("K1ABC 73", QSL.FindVia("QSL VIA K1ABC 73"));
            Assert.AreEqual("M0OXO OQRS", QSL.FindVia("QSL: M0OXO OQRS"));
            Assert.AreEqual("LOTW", QSL.FindVia("LOTW"));
            Assert.AreEqual("EA5XX", QSL.FindVia("QSL via:EA5XX"));
            Assert.AreEqual("EA5XX", QSL.GetViaFromQSLInfo("EA5XX, direct"));
            Assert.IsNull(QSL.GetViaFromQSLInfo("LOTW"));
            Assert.IsNull(QSL.GetViaFromQSLInfo("BURO"));
            Assert.IsNull(QSL.GetViaFromQSLInfo(""));

            var spot = new Spot { Spot_by = "K1ABC-@/QRP", Comment = "QSL via W1AW OR via K1ABC OR LOTW" };
            CollectionAssert.AreEqual(new[] { "W1AW", "K1ABC" }, spot.QSLVia);
            Assert.AreEqual("K1ABC", spot.QSLSource);
            var none = new Spot { Spot_by = "G3XYZ", Comment = "QSL via LOTW" };
            Assert.AreEqual(0, none.QSLVia.Count);
            Assert.IsNull(none.QSLSource);
            CollectionAssert.AreEqual(new[] { "EA5XX" }, new Spot { Spot_by = "G3XYZ", Comment = "QSL VIA EA5XX OR ;" }.QSLVia);
        }
    }
}
