// Stand-in for the DFU download tool (not the real tool, and no USB access): the firmware updater
// starts DfuTool\DfuTool.exe with the device family ("CTratio" or "CTxM") and the path of the
// firmware file and waits for it to end; it reads neither the output nor the exit code. This
// program reads the file and ends with 0, or 1 when the file is missing.
using System.IO;

namespace DfuTool
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || !File.Exists(args[1]))
            {
                return 1;
            }
            File.ReadAllBytes(args[1]);
            return 0;
        }
    }
}
