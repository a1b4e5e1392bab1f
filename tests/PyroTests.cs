using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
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

        /// <summary>
        /// Burst frames from a device on Ethernet (0xAA 0xAA and 6 bytes) pass a ring of 256000
        /// bytes. The header of frame 31999 ends on the ring's first byte, in a chunk that ends
        /// inside the frame: the frame is delivered whole once the rest arrives, and so is the next.
        /// </summary>
        [Fact]
        public void AFrameWhoseHeaderWrapsAroundTheRingIsDelivered()
        {
            TcpListener device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            CommunicatorEthernet comm = new CommunicatorEthernet(new EthernetDevice());
            Assert.True(comm.ConnectEthernet(new EthernetDevice(IPAddress.Loopback, ((IPEndPoint)device.LocalEndpoint).Port)));
            List<byte[]> frames = new List<byte[]>();
            comm.SetBurstSize(6);
            comm.SetCallbacks((data, count, size) => { lock (frames) frames.Add(data.Skip(2).Take(6).ToArray()); }, e => { }, () => { });
            comm.Start(Communicator.Mode.Burst);
            // 7 bytes before frame 0 put the header of frame k at 7 + 8k, 255999 for k = 31999
            byte[] stream = new byte[7].Concat(Enumerable.Range(0, 32001).SelectMany(k => new byte[] { 0xAA, 0xAA, 1, 2, 3, 4, 5, (byte)(k % 100) })).ToArray();
            using (Socket socket = device.AcceptSocket())
            {
                // up to frame 31998, then that frame, the next header and one byte, then the rest
                int[] ends = { 7 + 8 * 31998, 7 + 8 * 31999 + 3, stream.Length };
                for (int i = 0, start = 0; i < ends.Length; start = ends[i++])
                {
                    socket.Send(stream, start, ends[i] - start, SocketFlags.None);
                    Thread.Sleep(300);
                }
                comm.Stop();
                comm.DisconnectEthernet();
            }
            device.Stop();

            lock (frames)
            {
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 99 }, frames[frames.Count - 2]);
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 0 }, frames[frames.Count - 1]);
            }
        }
    }
}
