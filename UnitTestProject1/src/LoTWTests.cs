using System;
using System.IO;
using LANNONOR.LOGic.ImportLoTW;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTestProject1
{
    [TestClass]
    public class LoTWTests
    {
        [TestMethod]
        public void DownloadGetsTheQSOsOfTheQuery()
        {
            string qsos = Path.GetTempFileName();
            File.WriteAllText(qsos, "log <EOH>\n" +
                "<CALL:5>DL1XY <QSO_DATE:8>20240110 <STATION_CALLSIGN:5>K1ABC <QSL_RCVD:1>Y <QSLRDATE:8>20240301 <EOR>\n" +
                "<CALL:4>G3XY <QSO_DATE:8>20240215 <STATION_CALLSIGN:5>K1ABC <QSL_RCVD:1>N <EOR>\n" +
                "<CALL:6>JA1AAA <QSO_DATE:8>20231105 <STATION_CALLSIGN:7>K1ABC/P <QSL_RCVD:1>Y <QSLRDATE:8>20231201 <EOR>\n");
            string saved = Path.GetTempFileName();
            string report;
            using (var server = StubServer.Stub("lotw_server.py", "--qsos \"" + qsos + "\" --user K1ABC --password secret"))
            {
                report = server.Address + "lotwuser/lotwreport.adi";
                var import = new Import(saved) { ReportURL = server.Address + "missing" };
                Assert.IsNull(import.Download("K1ABC", "secret"));
                StringAssert.Contains(import.ErrorResponse, "404");
                import.ReportURL = report;
                string adif = import.Download("K1ABC", "secret", null, new DateTime(2024, 1, 1));
                Assert.IsNull(import.ErrorMessage);
                StringAssert.Contains(adif, "<CALL:5>DL1XY");
                Assert.IsFalse(adif.Contains("G3XY") || adif.Contains("JA1AAA"));

                adif = import.Download("K1ABC", "secret", "K1ABC/P", new DateTime(2023, 1, 1), true);
                StringAssert.Contains(adif, "<CALL:6>JA1AAA");
                Assert.IsFalse(adif.Contains("DL1XY"));

                adif = import.DownloadToFile("K1ABC", "secret", "K1ABC", null, true);
                Assert.AreEqual(File.ReadAllText(saved), adif);
                StringAssert.Contains(adif, "<CALL:4>G3XY");

                import.Download("K1ABC", "wrong");
                Assert.AreEqual("Username/password incorrect.", import.ErrorMessage);
                Assert.IsNull(import.ErrorResponse);
            }
            var stopped = new Import(saved) { ReportURL = report };
            Assert.IsNull(stopped.Download("K1ABC", "secret"));
            Assert.IsNotNull(stopped.ErrorResponse);
            File.Delete(qsos);
            File.Delete(saved);
        }

        [TestMethod]
        public void GetURLAndAdifErrorFollowTheirRules()
        {
            var import = new Import(" file.adi ");
            Assert.AreEqual("file.adi", import.DownloadFileName);
            string url = import.GetURL("K1 ABC", "p&ss", " K1ABC ");
            Assert.AreEqual("https://lotw.arrl.org/lotwuser/lotwreport.adi?login=K1+ABC&password=p%26ss&qso_query=1&qso_withown=yes" +
                "&qso_qsl=yes&qso_qsldetail=yes&qso_owncall=K1ABC&qso_qslsince=1900-01-01", url);
            Assert.AreEqual(url, import.URL);
            StringAssert.EndsWith(import.GetURL("K1ABC", "x", null, new DateTime(2024, 2, 3), true), "&qso_qsl=no&qso_qsldetail=yes&qso_owncall=&qso_startdate=2024-02-03");

            Assert.IsNull(import.AdifError("<programid:4>LoTW\n<eoh>\n"));
            Assert.IsNull(import.AdifError("<PROGRAMID:4>LoTW <EOH> <COMMENT:27>username/password incorrect <EOR>"));
            Assert.AreEqual("Username/password incorrect.", import.AdifError("<p>Username/password incorrect</p>"));
            string notAdif = "Returned results are not ADIF.  Check the returned HTML for error messages.";
            Assert.AreEqual(notAdif, import.AdifError("<PROGRAMID:4>LoTW no header end"));
            Assert.AreEqual(notAdif, import.AdifError("<PROGRAMID:5>Other <EOH>"));
            Assert.AreEqual(notAdif, import.AdifError(""));
        }
    }
}
