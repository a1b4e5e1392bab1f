// Stand-in for the DFU download tool (not the real tool, and no USB access): the firmware updater
// starts DfuTool\DfuTool.exe with the device family ("CTratio" or "CTxM") and the path of the
// firmware file and waits for it to end. This program reads that file and reports each step and
// the result on the console; its exit code is 0 when the file was taken, 1 otherwise.
using System;
using System.IO;

namespace DfuTool
{
    public static class Program
    {
        private const int BlockSize = 2048;

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: DfuTool <CTratio|CTxM> <firmware file>");
                return 1;
            }

            string family = args[0];
            string file = args[1];
            if (family != "CTratio" && family != "CTxM")
            {
                Console.WriteLine("Unknown device family: \"" + family + "\"");
                return 1;
            }
            if (!File.Exists(file))
            {
                Console.WriteLine("Firmware file not found: " + file);
                return 1;
            }

            byte[] firmware = File.ReadAllBytes(file);
            if (firmware.Length == 0)
            {
                Console.WriteLine("Firmware file is empty: " + file);
                return 1;
            }

            Console.WriteLine("Device family: " + family);
            Console.WriteLine("Firmware: " + firmware.Length + " bytes");
            int blocks = (firmware.Length + BlockSize - 1) / BlockSize;
            uint checksum = 0;
            for (int block = 0; block < blocks; block++)
            {
                int start = block * BlockSize;
                int end = Math.Min(start + BlockSize, firmware.Length);
                for (int i = start; i < end; i++)
                {
                    checksum += firmware[i];
                }
                Console.WriteLine("Download block " + (block + 1) + "/" + blocks + " (" + ((block + 1) * 100 / blocks) + "%)");
            }
            Console.WriteLine("Checksum: 0x" + checksum.ToString("X8"));
            Console.WriteLine("Download done, leaving DFU mode.");
            return 0;
        }
    }
}
