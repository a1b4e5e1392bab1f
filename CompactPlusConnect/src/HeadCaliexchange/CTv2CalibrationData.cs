/*
 * Holds calibration data for a sensor head and reads or writes it as a line-based text file. The
 * path constructor reads nine header lines of space-separated values. It then reads one float per
 * line for a table of XtcEntries*3 + IrEntries*8 + CorrEntries*7 entries.
 * SaveCTv2CalibrationDataDatatoFile writes the same layout back. Addquadruple and Addremainder
 * overwrite parts of that table, stopping at the first NaN. The int constructor leaves CaliTable
 * null, so a table must be assigned before the fill or save methods are called.
 */
using System;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Linq;

namespace CompactPlusConnect.HeadCaliexchange
{


    public class CTv2CalibrationData
    {

        public int ModelWord;
        public int HeadSerialNumber;
        public float MinObjTemp;
        public float MaxObjTemp;
        public float MinHeadTemp;
        public float MaxHeadTemp;
        public int XtcEntries;
        public int IrEntries;
        public int CorrEntries;
        public int LaserTHeadMax;
        public int HeadFastOffset;
        public int HeadType;
        public int MinADVavg;
        public string ModelString;
        public float[] CaliTable;
        public string[] ModelStrings;

        public CTv2CalibrationData(int loc_ModelWord)
        {
            ModelWord = loc_ModelWord;
            MinObjTemp = 0;
            MaxObjTemp = 0;
            MinHeadTemp = 0;
            MaxHeadTemp = 0;
            XtcEntries = 0;
            IrEntries = 0;
            CorrEntries = 0;
            LaserTHeadMax = 0;
            HeadFastOffset = 0;
            HeadType = 0;
            MinADVavg = 0;
            ModelString = null;
            HeadFastOffset = 0;
        }

        public CTv2CalibrationData(string caliDataFilePath)
        {

            // int.Parse and float.Parse use the current culture, so the thread is switched to
            // invariant to read '.' decimals. The change stays on the calling thread after the
            // constructor returns.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            StreamReader sr = new StreamReader(caliDataFilePath);

            // The first token of line one is skipped, and ModelWord is the second.
            var textLine = sr.ReadLine();

            ModelWord = ParseSecondInteger(textLine);
            textLine = sr.ReadLine();
            // Line two holds the serial number followed by the model string.
            HeadSerialNumber = ParseFirstInteger(textLine);
            ModelString = ParseSecondString(textLine);
            textLine = sr.ReadLine();
            // Lines three to six each hold a float followed by an int.
            MinObjTemp = ParseFirstFloat(textLine);
            MinADVavg = ParseSecondInteger(textLine);
            textLine = sr.ReadLine();
            MaxObjTemp = ParseFirstFloat(textLine);
            LaserTHeadMax = ParseSecondInteger(textLine);
            textLine = sr.ReadLine();
            MinHeadTemp = ParseFirstFloat(textLine);
            HeadFastOffset = ParseSecondInteger(textLine);
            textLine = sr.ReadLine();
            MaxHeadTemp = ParseFirstFloat(textLine);
            HeadType = ParseSecondInteger(textLine);
            textLine = sr.ReadLine();
            XtcEntries = ParseFirstInteger(textLine);
            textLine = sr.ReadLine();
            IrEntries = ParseFirstInteger(textLine);
            textLine = sr.ReadLine();
            CorrEntries = ParseFirstInteger(textLine);

            // For example, 2 Xtc, 3 Ir and 1 Corr entries give 6 + 24 + 7 = 37 table lines.
            int numberOfTableEntries = XtcEntries * 3 + IrEntries * 8 + CorrEntries * 7;

            CaliTable = new float[numberOfTableEntries];

            for (int i = 0; i < numberOfTableEntries; i++)
            {
                // If the file has fewer lines, ReadLine returns null and the split in
                // ParseFirstNumber throws.
                textLine = sr.ReadLine();
                CaliTable[i] = ParseFirstFloat(textLine);
            }
            sr.Close();

        }


        /// <summary>
        /// Copies quadfloat[0..3] into CaliTable starting at quadindex. {1, 2, NaN, 4} at index 8
        /// writes slots 8 and 9 and leaves 10 and 11 unchanged. quadfloat needs four elements
        /// unless a NaN comes first.
        /// </summary>
        public void Addquadruple(int quadindex, float[] quadfloat)
        {
            for (int i = 0; i < 4; i++)
            {
                if (float.IsNaN(quadfloat[i]))
                {
                    break;
                }
                else
                {
                    CaliTable[quadindex + i] = quadfloat[i];
                }
            }
        }

        /// <summary>
        /// Works like Addquadruple but copies counter values, which allows a final group shorter
        /// than four.
        /// </summary>
        public void Addremainder(int quadindex, int counter, float[] quadfloat)
        {
            for (int i = 0; i < counter; i++)
            {
                if (float.IsNaN(quadfloat[i]))
                {
                    break;
                }
                else
                {
                    CaliTable[quadindex + i] = quadfloat[i];
                }
            }
        }

        public void SaveCTv2CalibrationDataDatatoFile(string filename)
        {
            int tableindex;
            FileStream writerFileStream = File.Open(filename, FileMode.Create);
            StreamWriter writer = new StreamWriter(writerFileStream);
            // The first token is always written as "1". The reader ignores it, so only ModelWord
            // round-trips.
            writer.WriteLine("1 " + ModelWord.ToString(CultureInfo.InvariantCulture));
            // A null ModelString writes just the trailing space, and ParseSecondString reads that
            // back as null.
            writer.WriteLine(HeadSerialNumber.ToString(CultureInfo.InvariantCulture) + " " + ModelString);
            writer.WriteLine(MinObjTemp.ToString(CultureInfo.InvariantCulture) + " " + MinADVavg.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(MaxObjTemp.ToString(CultureInfo.InvariantCulture) + " " + LaserTHeadMax.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(MinHeadTemp.ToString(CultureInfo.InvariantCulture) + " " + HeadFastOffset.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(MaxHeadTemp.ToString(CultureInfo.InvariantCulture) + " " + HeadType.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(XtcEntries.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(IrEntries.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(CorrEntries.ToString(CultureInfo.InvariantCulture));
            string textLine = null;
            for (tableindex = 0; tableindex < CaliTable.Length; tableindex++)
            {
                textLine = CaliTable[tableindex].ToString(CultureInfo.InvariantCulture);
                writer.WriteLine(textLine);
            }
            writer.Close();
        }



        static string ParseSecondString(string textLine)
        {
            string[] parts = textLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A line with a single token gives null.
            if (parts != null && parts.Length > 1 && parts[1] != null)
            {
                // Control characters are dropped from the token.
                return new string(parts[1].Where(c => !char.IsControl(c)).ToArray());
            }
            return null;
        }

        static int ParseFirstInteger(string textLine)
        {
            return int.Parse(ParseFirstNumber(textLine));
        }

        static int ParseSecondInteger(string textLine)
        {
            return int.Parse(ParseSecondNumber(textLine));
        }

        static float ParseFirstFloat(string textLine)
        {
            return float.Parse(ParseFirstNumber(textLine));
        }

        static string ParseFirstNumber(string textLine)
        {
            // Empty entries are removed, so repeated spaces are allowed. A line without the
            // requested token throws IndexOutOfRangeException.
            return textLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0];
        }

        static string ParseSecondNumber(string textLine)
        {
            return textLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1];
        }
    }
}
