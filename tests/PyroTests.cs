using System.Net;
using Pyro;
using Xunit;

namespace Tests
{
    public class PyroTests
    {
        [Theory]
        [InlineData("192.168.1.17", "255.255.255.0", "192.168.1.255")]
        [InlineData("10.77.0.0", "255.255.255.254", "10.77.0.1")]
        [InlineData("10.77.0.1", "255.255.255.254", "10.77.0.1")]
        [InlineData("172.16.5.4", "255.240.0.0", "172.31.255.255")]
        public void BroadcastAddressSetsTheHostBitsOfTheInterface(string address, string mask, string expected)
        {
            Assert.Equal(IPAddress.Parse(expected), CommunicatorEthernet.GetBroadcastAddress(IPAddress.Parse(address), IPAddress.Parse(mask)));
        }
    }
}
