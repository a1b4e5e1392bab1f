/*
 * Tests the DiscoverInterfaces and GetConfiguration console tools. Each is run in-process through
 * its assembly's entry point with Console output captured. The test reads a device's address and
 * arguments from stubs/standins.txt and checks that each printed network setting matches them.
 * These tests run one at a time because the tools share the Console and a UDP port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs alone: the tools write to the one Console, and DiscoverInterfaces binds UDP port 12345.
    /// </summary>
    [CollectionDefinition("Network stand-in", DisableParallelization = true)]
    public class NetworkStandInCollection
    {
    }

    /// <summary>
    /// A pyrometer stand-in as stubs/standins.txt describes it (stubs/standin.sh starts them).
    /// </summary>
    public class StandIn
    {
        /// <summary>
        /// The address is the third field of the device's line in standins.txt.
        /// </summary>
        public string Address;
        /// <summary>
        /// Keys keep their "--" prefix, for example "--mac". A key without a value maps to an empty
        /// string.
        /// </summary>
        public Dictionary<string, string> Args = new Dictionary<string, string>();

        /// <summary>
        /// The repository root is found by walking up from the test binaries until
        /// stubs/standins.txt exists. If none does, the root is two folders above this source file.
        /// Single throws when no line, or more than one, starts with the name asked for.
        /// </summary>
        public static StandIn Get(string nameSpace, [CallerFilePath] string thisFile = "")
        {
            // The repository: above the test binaries, else above this source file.
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "stubs", "standins.txt")))
                dir = dir.Parent;
            string repository = dir?.FullName ?? Path.GetDirectoryName(Path.GetDirectoryName(thisFile));
            string[] fields = File.ReadAllLines(Path.Combine(repository, "stubs", "standins.txt"))
                .Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Single(f => f.Length > 0 && f[0] == nameSpace);
            StandIn standIn = new StandIn { Address = fields[2] };
            for (int i = 3; i < fields.Length; i++)
                standIn.Args[fields[i]] = i + 1 < fields.Length && !fields[i + 1].StartsWith("--") ? fields[++i] : "";
            return standIn;
        }
    }

    [Collection("Network stand-in")]
    public class NetworkToolTests
    {
        /// <summary>
        /// Output goes to a StringWriter while the tool runs, and the original writer is restored
        /// even if the tool throws. CRLF is turned into LF so the checks can use "\n".
        /// </summary>
        static string RunMain(string assembly, params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assembly.Load(assembly).EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString().Replace("\r\n", "\n");
        }

        [Theory]
        [InlineData("pyro-ratio")]
        [InlineData("pyro-ctxm")]
        public void DiscoverInterfacesPrintsTheStandInsSettings(string nameSpace)
        {
            StandIn s = StandIn.Get(nameSpace);

            string output = RunMain("DiscoverInterfaces", s.Address);

            // Exactly one device must be reported.
            Assert.Contains("Device : 1", output);
            Assert.DoesNotContain("Device : 2", output);
            Assert.Contains("actually IP :\t" + s.Address + "\n", output);
            // The tools print the MAC address in upper case, so the value from the file is
            // upper-cased to match.
            Assert.Contains("MAC address :\t" + s.Args["--mac"].ToUpperInvariant() + "\n", output);
            Assert.Contains("static IP :\t" + s.Args["--ip"] + "\n", output);
            // The mode is DHCP when the line has a --dhcp key, and STATIC otherwise.
            Assert.Contains("IP mode :\t" + (s.Args.ContainsKey("--dhcp") ? "DHCP" : "STATIC") + "\n", output);
            Assert.Contains("Netmask :\t" + s.Args["--netmask"] + "\n", output);
            Assert.Contains("PORT CFG :\t" + s.Args["--config-port"] + "\n", output);
            Assert.Contains("PORT CMD :\t" + s.Args["--command-port"] + "\n", output);
            Assert.Contains("PORT MODBUS :\t" + s.Args["--modbus-port"] + "\n", output);
        }

        [Theory]
        [InlineData("pyro-ratio")]
        [InlineData("pyro-ctxm")]
        public void GetConfigurationPrintsTheStandInsConfiguration(string nameSpace)
        {
            StandIn s = StandIn.Get(nameSpace);

            string output = RunMain("GetConfiguration", s.Address, s.Args["--config-port"]);

            Assert.Contains(" - Connection established !", output);
            Assert.Contains("MAC address :\t" + s.Args["--mac"].ToUpperInvariant() + ":\n", output);
            Assert.Contains("IP mode :\t" + (s.Args.ContainsKey("--dhcp") ? "DHCP" : "STATIC") + "\n", output);
            Assert.Contains("static IP :\t" + s.Args["--ip"] + "\n", output);
            Assert.Contains("Netmask :\t" + s.Args["--netmask"] + "\n", output);
            Assert.Contains("PORT CFG :\t" + s.Args["--config-port"] + "\n", output);
            Assert.Contains("PORT CMD :\t" + s.Args["--command-port"] + "\n", output);
            Assert.Contains("PORT MODBUS :\t" + s.Args["--modbus-port"] + "\n", output);
            Assert.DoesNotContain("ERROR", output);
            Assert.DoesNotContain("exception", output);
        }

        [Fact]
        public void GetConfigurationWithANonNumericPortReportsTheFormatError()
        {
            StandIn s = StandIn.Get("pyro-ratio");

            // A port that is not a number fails in parsing, before any connection is made; the
            // tool prints the FormatException.
            string output = RunMain("GetConfiguration", s.Address, "cfg");

            Assert.Contains("Unexpected exception : System.FormatException", output);
            Assert.DoesNotContain("Connection established", output);
        }
    }
}
