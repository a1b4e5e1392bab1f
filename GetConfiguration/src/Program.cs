/*
 * Reads a device's network settings over TCP and prints them, using an IP address and port from
 * the command line or the built-in defaults. One command buffer is sent eight times, and only its
 * selector byte changes between sends. Each reply must be exactly four bytes before the next query
 * is sent. A reply of any other length ends the chain and prints the error message. Parse, connect
 * and socket exceptions fall through to the single catch block.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;

class Program
{
    static void Main(string[] args)
    {
        string iNetworkIp = "10.10.10.10";
        int iNetworkPort = 55001;
        try
        {
            // The port argument is read only when an address is also given; int.Parse throws on
            // non-numeric text, which the catch below reports.
            if (args.Length >= 1) {
                iNetworkIp = args[0];
                if (args.Length >= 2) iNetworkPort = int.Parse(args[1]);
            }

            // One receive buffer is reused for every reply, and only its first four bytes are ever
            // read.
            byte[] bytes = new byte[1024];
            Console.WriteLine("Get configuration (IP " + iNetworkIp + ")...");

            // Connect to a remote device
            IPAddress ipAddress = IPAddress.Parse(iNetworkIp);
            IPEndPoint ipEndPoint = new IPEndPoint(ipAddress, iNetworkPort);

            // Create a TCP/IP socket.
            Socket sender = new Socket(ipAddress.AddressFamily,
                SocketType.Stream, ProtocolType.Tcp);
            sender.Connect(ipEndPoint);
            // The timeout is in milliseconds and applies to each Receive; when it expires, Receive
            // throws a SocketException that lands in the catch block.
            sender.ReceiveTimeout = 100;

            if (sender.Connected)
            {
                Console.WriteLine(" - Connection established !\n");
                Console.WriteLine("current configuration :\n");

                List<byte> lCmdA = new List<byte>(Encoding.UTF8.GetBytes("IR-MODUL-CONF"));
                lCmdA.AddRange(new byte[]{0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF}); // 0x00 : query, 0xFF * 4 : mask

                sender.Send(lCmdA.ToArray());
                int bytesRec = sender.Receive(bytes);
                bool bError = true;
                if (bytesRec == 4)
                {
                    // The MAC octets come from reply bytes 3, 2, 1 in reverse order, and byte 0 is
                    // ignored; a reply 00 AA BB CC gives "CC:BB:AA:". Selector 0 yields the first
                    // three octets and selector 1 the last three, so the printed address keeps a
                    // trailing colon.
                    string sMac =  string.Format("{0:X02}:{1:X02}:{2:X02}:", bytes[3], bytes[2], bytes[1]);
                    // The buffer holds 19 bytes (13 text bytes plus 6), so Count - 5 is index 14,
                    // the byte just before the four mask bytes.
                    lCmdA[lCmdA.Count - 5] = 0x01;
                    sender.Send(lCmdA.ToArray());
                    bytesRec = sender.Receive(bytes);
                    if (bytesRec == 4)
                    {
                        sMac += string.Format("{0:X02}:{1:X02}:{2:X02}:", bytes[3], bytes[2], bytes[1]);
                        Console.WriteLine("\t\tMAC address :\t" + sMac);

                        lCmdA[lCmdA.Count - 5] = 0x02;
                        sender.Send(lCmdA.ToArray());
                        bytesRec = sender.Receive(bytes);
                        if (bytesRec == 4)
                        {
                            // Only the value 1 prints DHCP; every other value prints STATIC.
                            string sMode = (bytes[3] == 1 ? "DHCP" : "STATIC");
                            Console.WriteLine("\t\tIP mode :\t" + sMode);

                            lCmdA[lCmdA.Count - 5] = 0x03;
                            sender.Send(lCmdA.ToArray());
                            bytesRec = sender.Receive(bytes);
                            if (bytesRec == 4)
                            {
                                // Unlike the MAC address, the IP address is read in byte order 0
                                // to 3.
                                string sIp = string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]);
                                Console.WriteLine("\t\tstatic IP :\t" + sIp);

                                lCmdA[lCmdA.Count - 5] = 0x04;
                                sender.Send(lCmdA.ToArray());
                                bytesRec = sender.Receive(bytes);
                                if (bytesRec == 4)
                                {
                                    string sNetmask = string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]);
                                    Console.WriteLine("\t\tNetmask :\t" + sNetmask);

                                    lCmdA[lCmdA.Count - 5] = 0x07;
                                    sender.Send(lCmdA.ToArray());
                                    bytesRec = sender.Receive(bytes);
                                    if (bytesRec == 4)
                                    {
                                        // The port is big-endian in bytes 2 and 3, with bytes 0
                                        // and 1 ignored; D6 D9 gives 214 * 256 + 217 = 55001.
                                        int iPort = bytes[2] * 256 + bytes[3];
                                        // In this custom numeric format, everything except the
                                        // final 0 placeholder is copied literally, so the label
                                        // prints before the number.
                                        Console.WriteLine(iPort.ToString("\t\tPORT CFG :\t0"));

                                        // The port selectors are queried in the order 7, 5, 6.
                                        lCmdA[lCmdA.Count - 5] = 0x05;
                                        sender.Send(lCmdA.ToArray());
                                        bytesRec = sender.Receive(bytes);
                                        if (bytesRec == 4)
                                        {
                                            int iPort2 = bytes[2] * 256 + bytes[3];
                                            Console.WriteLine(iPort2.ToString("\t\tPORT CMD :\t0"));

                                            lCmdA[lCmdA.Count - 5] = 0x06;
                                            sender.Send(lCmdA.ToArray());
                                            bytesRec = sender.Receive(bytes);
                                            if (bytesRec == 4)
                                            {
                                                int iPort3 = bytes[2] * 256 + bytes[3];
                                                Console.WriteLine(iPort3.ToString("\t\tPORT MODBUS :\t0"));
                                                // The error flag clears only after all eight replies
                                                // were four bytes long.
                                                bError = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if(bError) Console.WriteLine("ERROR : receive timeout !");
                sender.Close();
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine("Unexpected exception : {0}", ex.ToString());
        }
    }
}
