using System;
using System.IO;
using System.Linq;
using LANNONOR.LOGic.UploadeQSL;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using StringParser = LANNONOR.StringParser.StringParser;

namespace UnitTestProject1
{
    [TestClass]
    public class UploadeQSLTests
    {
        [TestMethod]
        public void SendCountsAddedRecordsAndReportsWarnings()
        {
            string adif = Path.GetTempFileName();
            File.WriteAllText(adif, "test <EOH>\n<CALL:5>K1ABC <QSO_DATE:8>20240115 <TIME_ON:4>1200 <BAND:3>20m <MODE:3>SSB <EOR>\n" +
                "<CALL:5>DL1XY <QSO_DATE:8>20240116 <TIME_ON:4>1300 <BAND:3>40m <MODE:2>CW <EOR>\n<CALL:4>G3XY <BAND:3>40m <EOR>\n");
            using (var server = StubServer.Stub("eqsl_server.py", "--user K1ABC --password secret"))
            {
                var first = new UploadeQSL { URL = server.Address + "qslcard/ImportADIF.cfm" };
                first.Send(adif, "K1ABC", "secret");
                Assert.AreEqual("2 out of 3 records added", first.Result);
                Assert.AreEqual(2, first.RecordsAdded);
                var undated = first.Warnings.Cast<WarningRec>().Single();
                Assert.IsNull(undated.Date);
                Assert.AreEqual("G3XY", undated.CallSign);

                var again = new UploadeQSL { URL = first.URL };
                again.Send(adif, "K1ABC", "secret");
                Assert.AreEqual(0, again.RecordsAdded);
                var duplicate = (WarningRec)again.Warnings[0];
                Assert.AreEqual(new DateTime(2024, 1, 15), duplicate.Date);
                Assert.AreEqual("K1ABC", duplicate.CallSign);
                Assert.AreEqual("Duplicate of a QSO already uploaded", duplicate.Message);
                Assert.AreEqual(3, again.Warnings.Count);

                first.Send(adif, "K1ABC", "wrong");
                Assert.IsNull(first.Result);
                Assert.AreEqual(0, first.RecordsAdded);
                StringAssert.Contains(first.Warnings.Cast<WarningRec>().Last().Message, "No match on EQSL_USER/EQSL_PSWD");
            }
            File.Delete(adif);
        }

        [TestMethod]
        public void StringParserSearchesAndExtractsFromItsPosition()
        {
            var parser = new StringParser("Error: one\nResult: 1 out<BR> ERROR: two\nend");
            string text = "unchanged";
            Assert.IsTrue(parser.skipToEndOfNoCaseFromEnd("error:"));
            Assert.IsTrue(parser.extractTo("\n", ref text));
            Assert.AreEqual(" two", text);
            Assert.IsFalse(parser.skipToEndOfNoCaseFromEnd("result:"), "the last match lies before the position");
            Assert.IsFalse(parser.extractTo("\n", ref text));
            Assert.AreEqual(" two", text);
            Assert.AreEqual("", parser.extractTo("\n"));
            Assert.AreEqual("end", parser.extractToEnd());

            parser.resetPosition();
            Assert.IsTrue(parser.skipToEndOfNoCase("RESULT:"));
            Assert.IsFalse(parser.skipToEndOf("error:"));
            Assert.IsTrue(parser.extractToNoCase("<br", ref text));
            Assert.AreEqual(" 1 out", text);

            var warning = new StringParser("Y=2024 M=01 D=15 K1ABC Duplicate");
            Assert.AreEqual("01", warning.ExtractBetweenNoCase("m=", " ", false));
            Assert.AreEqual("2024", warning.ExtractBetweenNoCase("y=", " ", true));
            Assert.IsNull(warning.ExtractBetweenNoCase("x=", " ", true));
            Assert.AreEqual("15", warning.ExtractBetweenNoCase("d=", " ", true));
            Assert.AreEqual("K1ABC", warning.extractTo(" "));
            Assert.AreEqual("Duplicate", warning.extractToEnd());
        }
    }
}
