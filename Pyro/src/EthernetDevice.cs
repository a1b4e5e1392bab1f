/*
 * Holds an IP address and port for an Ethernet device; the default instance uses IPAddress.None
 * and port 0.
 */
using System.Net;

namespace Pyro
{
	public class EthernetDevice
	{
		public IPAddress currentIPaddress;
		public int currentPort;

		public EthernetDevice()
		{
			currentIPaddress = IPAddress.None;
			currentPort = 0;
		}

		public EthernetDevice(IPAddress locIPaddress, int locPort)
		{
			currentIPaddress = locIPaddress;
			currentPort = locPort;
		}
	}
}
