using System.Net;
using Pyro;
using Xunit;

namespace Tests
{
    public class PyroTests
    {
        /// <summary>
        /// Discovery sends to each interface's computed broadcast.
        /// </summary>
        [Theory]
        [InlineData("192.168.1.17", "255.255.255.0", "192.168.1.255")]
        public void BroadcastAddressSetsTheHostBitsOfTheInterface(string address, string mask, string expected)
        {
            Assert.Equal(IPAddress.Parse(expected), CommunicatorEthernet.GetBroadcastAddress(IPAddress.Parse(address), IPAddress.Parse(mask)));
        }
    }
}
