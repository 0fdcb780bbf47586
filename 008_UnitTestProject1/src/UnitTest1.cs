using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace UnitTestProject1
{
    /// <summary>
    /// Runs against fixed local drive paths, so it only passes where that archive exists.
    /// </summary>
    [TestClass]
    public class UnitTest1
    {
        [TestMethod]
        public void TestMethod1()
        {
            LANNONOR.Zip.Zip zip = new LANNONOR.Zip.Zip();
            // No assertion follows; the test fails only if this call throws.
            zip.UnzipEntryToFile(@"F:\tmp\loggerfiles.zip", "focCallHistory.txt", @"f:\tmpx\xxx.txt");
        }
    }
}
