using System.Net;
using Pyro;
using Xunit;

namespace Tests
{
    public class PyroTests
    {
        /// <summary>
        /// Discovery sends to each interface's computed broadcast; on a /31 link (the stand-ins')
        /// that is the peer's address.
        /// </summary>
        [Theory]
        [InlineData("192.168.1.17", "255.255.255.0", "192.168.1.255")]
        [InlineData("10.77.0.0", "255.255.255.254", "10.77.0.1")]
        public void BroadcastAddressSetsTheHostBitsOfTheInterface(string address, string mask, string expected)
        {
            Assert.Equal(IPAddress.Parse(expected), CommunicatorEthernet.GetBroadcastAddress(IPAddress.Parse(address), IPAddress.Parse(mask)));
        }
    }
}
