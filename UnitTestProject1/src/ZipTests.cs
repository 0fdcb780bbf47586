/*
 * Builds a two-entry zip in a fresh temporary folder, extracts one named entry with
 * LANNONOR.Zip.Zip, and checks that the output file holds only that entry's text.
 */
using System.IO;
using System.IO.Compression;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTestProject1
{
    /// <summary>
    /// Makes its own small archive in a temporary folder and extracts one entry from it.
    /// </summary>
    [TestClass]
    public class ZipTests
    {
        [TestMethod]
        public void UnzipEntryToFileExtractsTheNamedEntry()
        {
            // A random folder name keeps separate runs from sharing or overwriting files.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string zipFile = Path.Combine(dir, "loggerfiles.zip");
            // The archive is closed before extraction so its entries are fully written.
            using (ZipArchive archive = ZipFile.Open(zipFile, ZipArchiveMode.Create))
            {
                // A decoy entry comes first, so extracting the first entry instead of the named
                // one would fail the assertion.
                using (var w = new StreamWriter(archive.CreateEntry("other.txt").Open())) w.Write("not this one");
                using (var w = new StreamWriter(archive.CreateEntry("focCallHistory.txt").Open())) w.Write("K1ABC,FN42");
            }

            LANNONOR.Zip.Zip zip = new LANNONOR.Zip.Zip();
            zip.UnzipEntryToFile(zipFile, "focCallHistory.txt", Path.Combine(dir, "xxx.txt"));

            Assert.AreEqual("K1ABC,FN42", File.ReadAllText(Path.Combine(dir, "xxx.txt")));
            Directory.Delete(dir, true);
        }
    }
}
