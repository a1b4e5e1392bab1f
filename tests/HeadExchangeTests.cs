using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using CompactPlusConnect.HeadCaliexchange;
using Xunit;

namespace Tests
{
    public class HeadExchangeTests
    {
        // One entry of each table: 3 + 8 + 7 = 18 table lines after the nine header lines.
        internal static readonly string[] CalibrationFileLines =
        {
            "1 4660", "31337 CTM-3SF75", "-50 120", "975.5 60", "-20 3", "85 2", "1", "1", "1",
            "0.5", "1.25", "-3", "100", "200.5", "300", "400", "500", "600", "700", "800",
            "0.001", "0.002", "0.003", "0.004", "0.005", "0.006", "0.007"
        };

        [Fact]
        public void CalibrationFileIsReadAndWrittenBackUnchanged()
        {
            string folder = Path.Combine(Path.GetTempPath(), "HeadExchangeTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // A comma-decimal culture: the file is read with the invariant culture all the same.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                string source = Path.Combine(folder, "source.cal");
                File.WriteAllLines(source, CalibrationFileLines);

                CTv2CalibrationData data = new CTv2CalibrationData(source);

                Assert.Equal(4660, data.ModelWord);
                Assert.Equal(31337, data.HeadSerialNumber);
                Assert.Equal("CTM-3SF75", data.ModelString);
                Assert.Equal(975.5f, data.MaxObjTemp);
                Assert.Equal(60, data.LaserTHeadMax);
                Assert.Equal(3, data.HeadFastOffset);
                Assert.Equal(2, data.HeadType);
                Assert.Equal(18, data.CaliTable.Length);
                Assert.Equal(200.5f, data.CaliTable[4]);

                string copy = Path.Combine(folder, "copy.cal");
                data.SaveCTv2CalibrationDataDatatoFile(copy);
                Assert.Equal(CalibrationFileLines, File.ReadAllLines(copy));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Directory.Delete(folder, true);
            }
        }

        [Theory]
        [InlineData(4, 4)]
        [InlineData(2, 2)]
        public void QuadruplesFromTheDeviceStopAtTheFirstNaN(int valid, int expectedCopied)
        {
            CTv2CalibrationData data = new CTv2CalibrationData(4660) { CaliTable = Enumerable.Repeat(-1f, 8).ToArray() };
            float[] quad = Enumerable.Range(1, 4).Select(i => i <= valid ? (float)i : float.NaN).ToArray();

            data.Addquadruple(4, quad);

            Assert.Equal(expectedCopied, data.CaliTable.Skip(4).Count(v => v > 0));
            Assert.All(data.CaliTable.Take(4), v => Assert.Equal(-1f, v));
        }
    }
}
