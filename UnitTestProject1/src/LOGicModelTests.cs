using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using LOGicModel;
using LOGicModel.HamObjects;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTestProject1
{
    /// <summary>
    /// Runs LOGicModel on a data file made from the stand-in provider's schema script.
    /// </summary>
    [TestClass]
    public class LOGicModelTests
    {
        static string dataFile;

        [ClassInitialize]
        public static void MakeDataFile(TestContext context)
        {
            dataFile = Path.GetTempFileName();
            using (DbConnection connection = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection())
            {
                connection.ConnectionString = "Data Source=" + dataFile;
                connection.Open();
                Execute(connection, File.ReadAllText(Path.Combine(StubServer.StubsFolder, "VfpEntityFrameworkProvider2", "schema.sql")));
                Insert(connection, "bandmstr", "Band", "6M", "Freq_L", 50.0, "Freq_H", 99.999);
                Insert(connection, "bandmstr", "Band", "1.25M", "Freq_L", 222.0, "Freq_H", 225.0);
                Insert(connection, "bandmstr", "Band", "4M", "Freq_L", 70.0, "Freq_H", 70.5);
                Insert(connection, "mode", "Actualmode", "PSK31", "Rigmode", " PKTUSB ");
                Insert(connection, "mode", "Actualmode", "FT8", "Rigmode", "");
                Insert(connection, "prefix", "Rec_No", 1, "Dxcc_Pfx", "DL", "Dxcc", "FEDERAL REPUBLIC OF GERMANY", "Location", "Federal Republic of Germany", "Timezone", 1.0);
                Insert(connection, "prefix", "Rec_No", 2, "Dxcc_Pfx", "VK9X", "Dxcc", "CHRISTMAS ISLAND", "Location", "INDIAN OCEAN", "Timezone", null);
            }
        }

        static void Execute(DbConnection connection, string sql, params object[] values)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i] ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
                command.ExecuteNonQuery();
            }
        }

        static void Insert(DbConnection connection, string table, params object[] columnsAndValues)
        {
            var columns = Enumerable.Range(0, columnsAndValues.Length / 2).Select(i => (string)columnsAndValues[2 * i]).ToArray();
            Execute(connection, "INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" +
                string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")",
                Enumerable.Range(0, columns.Length).Select(i => columnsAndValues[2 * i + 1]).ToArray());
        }

        [TestMethod]
        public void BandsFindTheBandOfAFrequency()
        {
            var bands = new Bands { DataSource = dataFile };
            Assert.AreEqual("6M", bands.GetBandName(50.1));
            // Overlapping ranges: the one with the highest low edge wins.
            Assert.AreEqual("4M", bands.GetBandName(70.2));
            Assert.AreEqual(70.5, bands.GetBand(70.5).Freq_H);
            Assert.AreEqual("1.25M", bands.GetBandName(222));
            Assert.IsNull(bands.GetBand(14.074));
            Assert.AreEqual("", bands.GetBandName(14.074));
        }

        [TestMethod]
        public void BandsAndModesReportAMissingDataFile()
        {
            string missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var ex = Assert.ThrowsException<Exception>(() => new Bands { DataSource = missing });
            StringAssert.Contains(ex.Message, "The underlying provider failed on Open." + Environment.NewLine);
            Assert.IsFalse(File.Exists(missing));
            Assert.ThrowsException<Exception>(() => new Modes { DataSource = missing });
        }

        [TestMethod]
        public void ModesGiveTheRigModeOfALoggedMode()
        {
            var modes = new Modes { DataSource = dataFile };
            Assert.AreEqual(" PKTUSB ", modes.GetByActualMode(" PSK31 ").Rigmode);
            Assert.AreEqual("PKTUSB", modes.GetRigModeFromActualMode("PSK31"));
            Assert.AreEqual("FT8", modes.GetRigModeFromActualMode("FT8 "), "a blank Rigmode falls back");
            Assert.AreEqual("psk31", modes.GetRigModeFromActualMode("psk31"), "no record: the mode itself");
        }

        [TestMethod]
        public void ModeComparableGroupsAndOrdersByBaseMode()
        {
            Assert.IsTrue((ModeComparable)"usb" == "LSB");
            Assert.IsTrue(new ModeComparable("CWR").Equals((ModeComparable)"CW"));
            Assert.AreEqual(new ModeComparable("RTTYU").GetHashCode(), new ModeComparable("RTTY").GetHashCode());
            Assert.IsTrue((ModeComparable)"USB" != "CW");
            Assert.AreEqual(-1, new ModeComparable(null).CompareTo("CW"));

            var sorted = new List<ModeComparable> { "USB", "CWR", "AM", "LSB", "CW" };
            sorted.Sort();
            CollectionAssert.AreEqual(new[] { "AM", "CW", "CWR", "LSB", "USB" }, sorted.Select(m => (string)m).ToArray());

            var mode = new Mode { ModeComparable = "cwn" };
            Assert.AreEqual("CWN", mode.Actualmode);
        }

        [TestMethod]
        public void PrefixHelpersOnLoadedRows()
        {
            List<Prefix> prefixes;
            using (var logic = new LOGicEntities(GetConnectionString.DataSource(dataFile)))
                prefixes = logic.Prefixes.ToList();
            Prefix dl = prefixes.Single(p => p.Dxcc_Pfx == "DL");
            Prefix vk9x = prefixes.Single(p => p.Dxcc_Pfx == "VK9X");

            Assert.AreEqual("Federal Republic Of Germany", dl.DxccProper);
            Assert.IsNull(dl.LocationUnique, "a location that repeats the DXCC name");
            Assert.IsNull(dl.LocationUniqueProper);
            Assert.AreEqual("INDIAN OCEAN", vk9x.LocationUnique);
            Assert.AreEqual("Indian Ocean", vk9x.LocationUniqueProper);
            Assert.AreEqual("+1", dl.TimezoneDisplay());
            Assert.AreEqual("", vk9x.TimezoneDisplay());
            Assert.AreEqual("Prefix", dl.SourceText);

            vk9x.LookupCountry = "Australia";
            Prefix copy = vk9x.Clone();
            copy.BlankNullStringFields();
            Assert.AreEqual("Australia", copy.LookupCountry);
            Assert.AreEqual("", copy.Comment);
            Assert.IsNull(vk9x.Comment);
            Assert.AreEqual(false, copy.Third_Pty);
        }

        [TestMethod]
        public void PrefixSourceFollowsItsPriority()
        {
            var prefix = new Prefix();
            Assert.AreEqual(Prefix.SourceEnum.NotFound, prefix.Source);
            Assert.AreEqual("Not found", prefix.SourceText);
            prefix.Dxcc_Pfx = "K";
            Assert.AreEqual(Prefix.SourceEnum.Prefix, prefix.Source);
            prefix.LookupCountry = "USA";
            Assert.AreEqual("Country: USA", prefix.SourceText);
            prefix.CtyCallsignException = "K1ABC";
            Assert.AreEqual("cty K1ABC", prefix.SourceText);
            prefix.LOGicCallsignException = "K1XYZ";
            Assert.AreEqual("LOGic K1XYZ", prefix.SourceText);
            prefix.LookupState = "CT";
            Assert.AreEqual(Prefix.SourceEnum.State, prefix.Source);
            Assert.AreEqual("State: CT", prefix.SourceText);
        }

        [TestMethod]
        public void VFPSQLQuoteTakesTheFirstQuoteNotInTheText()
        {
            Assert.AreEqual("\"abc\"", "abc".VFPSQLQuote());
            Assert.AreEqual("'a\"b'", "a\"b".VFPSQLQuote());
            Assert.AreEqual("[a\"b'c]", "a\"b'c".VFPSQLQuote());
            Assert.AreEqual("[a\"b'(c)]", "a\"b'[c]".VFPSQLQuote());
        }
    }
}
