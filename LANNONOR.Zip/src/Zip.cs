using System.IO;
using System.IO.Compression;

namespace LANNONOR.Zip
{
    public class Zip
    {
        /// <summary>
        /// Extracts the entry named entryName (its path inside the archive) from zipFile to
        /// outputFile, overwriting outputFile if it exists.
        /// </summary>
        public void UnzipEntryToFile(string zipFile, string entryName, string outputFile)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipFile))
            {
                ZipArchiveEntry entry = archive.GetEntry(entryName);
                if (entry == null)
                    throw new FileNotFoundException("Entry " + entryName + " not found in " + zipFile, entryName);
                entry.ExtractToFile(outputFile, true);
            }
        }
    }
}
