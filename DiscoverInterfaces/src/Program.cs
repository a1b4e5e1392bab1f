/*
 * Sends one UDP broadcast request on port 12345, then listens for one second and prints every
 * reply that is exactly 39 bytes long and contains the request text. From fixed offsets in each
 * reply it reads a MAC address, a configured IP, the IP mode, a netmask and three ports. One
 * socket, bound to any local address on that port, both sends and receives. Any receive error,
 * including a timeout, is ignored so that the loop keeps running until the deadline.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;

class Program
{
    static void Main(string[] args)
    {
        try
        {
            string BroadcastIP = "255.255.255.255";

            // A first argument, such as a subnet broadcast address, replaces the default
            // limited-broadcast address.
            if (args.Length > 0)
                BroadcastIP = args[0];

            Console.WriteLine("Discover CT-TCP/IP interfaces (Broadcast IP " + BroadcastIP + ")...");

            const int port = 12345;

            UdpClient udpReceiver = new UdpClient();
            // Binding to the fixed port before sending is what lets replies addressed to port
            // 12345 arrive on this socket.
            udpReceiver.Client.Bind(new IPEndPoint(IPAddress.Any, port));
            // A 50 ms timeout makes Receive return or throw often, so the 1000 ms deadline is
            // checked even when no device answers.
            udpReceiver.Client.ReceiveTimeout = 50;

            // Each Receive overwrites this with the sender's address, which is printed as the
            // actual IP.
            IPEndPoint RecvIPEndPoint = new IPEndPoint(IPAddress.Any, 0);

            // BROADCAST REQUEST
            byte[] RequestData = Encoding.UTF8.GetBytes("IR-MODUL-BROADCAST");
            udpReceiver.Send(RequestData, RequestData.Length, BroadcastIP, port);

            // WAIT RESPONSE
            UInt16 cnt = 0;
            byte[] ResponseData;

            Stopwatch sw = new Stopwatch();
            sw.Start();

            // 1000msec = 1 SEC
            while (sw.ElapsedMilliseconds < 1000)
            {
                try
                {
                    // If the socket receives its own 18-byte request, the length check below
                    // rejects it.
                    ResponseData = udpReceiver.Receive(ref RecvIPEndPoint);
                    // The 18 bytes of echoed request text plus 21 bytes of fields make 39; the
                    // last field ends at offset 38.
                    if (ResponseData.Length == 39)
                    {
                        string ResponseBuffer = Encoding.UTF8.GetString(ResponseData);
                        if (ResponseBuffer.Contains("IR-MODUL-BROADCAST"))
                        {
                            // RESPONSE PARSING...
                            // 18(Offset) + 6bytes(MAC Address)
                            string strMAC = string.Format("{0:X02}:{1:X02}:{2:X02}:{3:X02}:{4:X02}:{5:X02}", ResponseData[18], ResponseData[19], ResponseData[20], ResponseData[21], ResponseData[22], ResponseData[23]);
                            // 24(Offset) + 4bytes(SET IP Address)
                            string strIP = string.Format("{0}.{1}.{2}.{3}", ResponseData[24], ResponseData[25], ResponseData[26], ResponseData[27]);
                            // 28(Offset))
                            string strCFG = (ResponseData[28] == 1) ? "DHCP" : "STATIC";
                            // 29(Offset) + 4bytes(SET Netmask)
                            string strNM = string.Format("{0}.{1}.{2}.{3}", ResponseData[29], ResponseData[30], ResponseData[31], ResponseData[32]);
                            // 33(Offset) + 2bytes(CONFIG port)
                            int CfgPort = ResponseData[33] * 256 + ResponseData[34];
                            // 35(Offset) + 2bytes(CMD port)
                            int CmdPort = ResponseData[35] * 256 + ResponseData[36];
                            // 37(Offset) + 2bytes(MODBUS port)
                            int ModPort = ResponseData[37] * 256 + ResponseData[38];

                            // The prefix increment numbers the first device 1, and the custom
                            // format embeds that number in the label.
                            Console.WriteLine((++cnt).ToString("Device : 0"));
                            Console.WriteLine("\t\tactually IP :\t" + RecvIPEndPoint.Address.ToString());
                            Console.WriteLine("\t\tMAC address :\t" + strMAC);
                            Console.WriteLine("\t\tstatic IP :\t" + strIP);
                            Console.WriteLine("\t\tIP mode :\t" + strCFG);
                            Console.WriteLine("\t\tNetmask :\t" + strNM);
                            // Ports are read high byte first, so bytes 0x30 0x39 give 48*256+57 =
                            // 12345.
                            Console.WriteLine("\t\t" + CfgPort.ToString("PORT CFG :\t0"));
                            Console.WriteLine("\t\t" + CmdPort.ToString("PORT CMD :\t0"));
                            Console.WriteLine("\t\t" + ModPort.ToString("PORT MODBUS :\t0"));
                        }
                    }
                }
                catch (Exception)
                {
                    // ignore
                }
            }
            sw.Stop();

            udpReceiver.Close();
        }
        catch (Exception excpt)
        {
            // Reports failures outside the receive loop, for example a bind that fails because the
            // port is already in use.
            Console.WriteLine("Unexpected exception : {0}", excpt.ToString());
        }
    }
}
