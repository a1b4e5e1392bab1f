// Stand-in for the Ethernet interface of an infrared pyrometer: not the device and not its
// firmware, a small program that lets the project's code run against something on the network.
// It answers
//   - UDP discovery "IR-MODUL-BROADCAST" on ports 55555 and 12345 with the 39-byte reply,
//   - the configuration port (TCP): "IR-MODUL-CONF" + {op, selector, FF FF FF FF} -> 4 bytes,
//   - the command port (TCP): "IR-MODUL-INFO" and "IR-MODUL-CMD" + command + {00, replySize, 00, 32},
//     whose answers, and the burst frames it streams on its own, come from DeviceState.
// Its device family and network settings come from the command line; stubs/standin.sh runs it in
// a network namespace of its own.
//   --family ratio|ctxm  --mac 02:00:00:00:00:01  --dhcp | --static  --ip 10.77.0.1  --netmask 255.255.255.254
//   --config-port 55001  --command-port 55002  --modbus-port 502 (reported only, not served)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

class Program
{
    static byte[] Mac = { 0x02, 0x00, 0x00, 0x00, 0x00, 0x01 };
    static bool Dhcp = false;
    static byte[] Ip = { 10, 77, 0, 1 };
    static byte[] Netmask = { 255, 255, 255, 254 };
    static int ConfigPort = 55001;
    static int CommandPort = 55002;
    static int ModbusPort = 502;
    static bool Ratio = true;

    static DeviceState Device;

    static readonly byte[] Tag = Encoding.ASCII.GetBytes("IR-MODUL-");

    static void Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            string value = i + 1 < args.Length ? args[i + 1] : "";
            switch (args[i])
            {
                case "--mac": Mac = value.Split(':', '-').Select(b => Convert.ToByte(b, 16)).ToArray(); i++; break;
                case "--dhcp": Dhcp = true; break;
                case "--static": Dhcp = false; break;
                case "--ip": Ip = IPAddress.Parse(value).GetAddressBytes(); i++; break;
                case "--netmask": Netmask = IPAddress.Parse(value).GetAddressBytes(); i++; break;
                case "--config-port": ConfigPort = int.Parse(value); i++; break;
                case "--command-port": CommandPort = int.Parse(value); i++; break;
                case "--modbus-port": ModbusPort = int.Parse(value); i++; break;
                case "--family": Ratio = value.ToLowerInvariant() != "ctxm"; i++; break;
            }
        }
        if (Mac.Length != 6)
            throw new ArgumentException("--mac needs six bytes");
        Device = new DeviceState(Ratio);

        foreach (int port in new[] { 55555, 12345 })
        {
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, port));
            udp.EnableBroadcast = true;
            Start(() => AnswerDiscovery(udp, port));
        }
        Listen(ConfigPort, ServeConfiguration);
        Listen(CommandPort, ServeCommands);

        Console.WriteLine("pyrometer stand-in: MAC {0}, {1}, IP {2}, netmask {3}, ports CFG {4} CMD {5} MODBUS {6}",
            BitConverter.ToString(Mac).Replace('-', ':'), Dhcp ? "DHCP" : "STATIC", new IPAddress(Ip),
            new IPAddress(Netmask), ConfigPort, CommandPort, ModbusPort);
        Thread.Sleep(Timeout.Infinite);
    }

    static void Start(ThreadStart work)
    {
        new Thread(work) { IsBackground = true }.Start();
    }

    /// <summary>The 39-byte discovery reply: request text, MAC, IP, DHCP flag, netmask, CFG, CMD
    /// and Modbus ports (big-endian).</summary>
    static byte[] DiscoveryReply()
    {
        List<byte> reply = new List<byte>(Encoding.ASCII.GetBytes("IR-MODUL-BROADCAST"));
        reply.AddRange(Mac);
        reply.AddRange(Ip);
        reply.Add((byte)(Dhcp ? 1 : 0));
        reply.AddRange(Netmask);
        foreach (int port in new[] { ConfigPort, CommandPort, ModbusPort })
        {
            reply.Add((byte)(port >> 8));
            reply.Add((byte)port);
        }
        return reply.ToArray();
    }

    static void AnswerDiscovery(UdpClient udp, int port)
    {
        while (true)
        {
            IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
            byte[] request = udp.Receive(ref sender);
            if (!Encoding.ASCII.GetString(request).Contains("IR-MODUL-BROADCAST"))
                continue;
            byte[] reply = DiscoveryReply();
            // Back to the requester's address, on the port the request was sent to.
            try { udp.Send(reply, reply.Length, new IPEndPoint(sender.Address, port)); }
            catch (SocketException e) { Console.WriteLine(e.Message); }
            Console.WriteLine("discovery from {0} on port {1}", sender, port);
        }
    }

    static void Listen(int port, Action<Socket> serve)
    {
        TcpListener listener = new TcpListener(IPAddress.Any, port);
        listener.Start();
        Start(() =>
        {
            while (true)
            {
                Socket client = listener.AcceptSocket();
                client.NoDelay = true;
                Console.WriteLine("connection from {0} on port {1}", client.RemoteEndPoint, port);
                Start(() =>
                {
                    try { serve(client); }
                    catch (Exception e) when (!(e is SocketException || e is ObjectDisposedException)) { Console.WriteLine(e); }
                    catch (Exception) { }
                    client.Close();
                });
            }
        });
    }

    /// <summary>
    /// Reads requests from the connection and hands each one, from its "IR-MODUL-" tag up to the
    /// next tag, to answer. A request whose end has not arrived yet waits for the next read.
    /// </summary>
    static void ReadRequests(Socket client, Func<string, byte[], bool> answer)
    {
        List<byte> pending = new List<byte>();
        byte[] buffer = new byte[4096];
        while (true)
        {
            int count = client.Receive(buffer);
            if (count == 0)
                return;
            pending.AddRange(buffer.Take(count));
            while (true)
            {
                int start = IndexOfTag(pending, 0);
                if (start < 0)
                {
                    pending.Clear();
                    break;
                }
                int next = IndexOfTag(pending, start + Tag.Length);
                byte[] request = pending.Skip(start).Take((next < 0 ? pending.Count : next) - start).ToArray();
                string text = Encoding.ASCII.GetString(request);
                if (!answer(text, request) && next < 0)
                {
                    pending.RemoveRange(0, start);
                    break;
                }
                pending.RemoveRange(0, next < 0 ? pending.Count : next);
            }
        }
    }

    static int IndexOfTag(List<byte> data, int from)
    {
        for (int i = from; i + Tag.Length <= data.Count; i++)
        {
            int k = 0;
            while (k < Tag.Length && data[i + k] == Tag[k])
                k++;
            if (k == Tag.Length)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// "IR-MODUL-CONF" + {op, selector, mask x4}: selectors 0 and 1 are the MAC halves (in bytes
    /// 3..1), 2 the IP mode (1 = DHCP), 3 the IP, 4 the netmask, 5/6/7 the CMD/Modbus/CFG ports
    /// (bytes 2-3, big-endian). Every reply is 4 bytes; the settings are only read.
    /// </summary>
    static void ServeConfiguration(Socket client)
    {
        ReadRequests(client, (text, request) =>
        {
            if (!text.StartsWith("IR-MODUL-CONF"))
                return true;
            if (request.Length < 13 + 6)
                return false;
            byte[] reply;
            switch (request[14])
            {
                case 0: reply = new byte[] { 0, Mac[2], Mac[1], Mac[0] }; break;
                case 1: reply = new byte[] { 0, Mac[5], Mac[4], Mac[3] }; break;
                case 2: reply = new byte[] { 0, 0, 0, (byte)(Dhcp ? 1 : 0) }; break;
                case 3: reply = (byte[])Ip.Clone(); break;
                case 4: reply = (byte[])Netmask.Clone(); break;
                case 5: reply = PortBytes(CommandPort); break;
                case 6: reply = PortBytes(ModbusPort); break;
                case 7: reply = PortBytes(ConfigPort); break;
                default: return true;
            }
            client.Send(reply);
            return true;
        });
    }

    static byte[] PortBytes(int port)
    {
        return new byte[] { 0, 0, (byte)(port >> 8), (byte)port };
    }

    /// <summary>
    /// "IR-MODUL-INFO": 7 bytes, bit 0 of byte 6 = burst capable. "IR-MODUL-CMD" + command +
    /// {00, replySize, 00, 32}: DeviceState's answer in one write (nothing when it has none).
    /// While DeviceState streams, its burst frames go out about every 10 ms on their own.
    /// </summary>
    static void ServeCommands(Socket client)
    {
        object sendLock = new object();
        bool open = true;
        Start(() =>
        {
            while (open)
            {
                // Under sendLock, so a frame never goes out between the answer that turns the
                // stream on and that answer's own send.
                lock (sendLock)
                {
                    byte[] frame = null;
                    lock (Device)
                    {
                        if (Device.Streaming)
                            frame = Device.NextBurstFrame();
                    }
                    if (frame != null)
                    {
                        try { client.Send(frame); }
                        catch (Exception) { return; }
                    }
                }
                Thread.Sleep(10);
            }
        });
        try
        {
            ReadRequests(client, (text, request) =>
            {
                byte[] reply = null;
                if (text.StartsWith("IR-MODUL-INFO"))
                {
                    lock (Device)
                        reply = new byte[] { 0, 0, 0, 0, 0, 0, 1 };   // burst capable
                }
                else if (text.StartsWith("IR-MODUL-CMD"))
                {
                    int length = request.Length - 12;
                    if (length < 5 || request[request.Length - 1] != 0x32)
                        return false;
                    byte[] command = request.Skip(12).Take(length - 4).ToArray();
                    int replySize = request[request.Length - 3];
                    lock (sendLock)
                    {
                        lock (Device)
                            reply = Device.Answer(command, replySize);
                        if (reply != null && reply.Length > 0)
                            client.Send(reply);
                    }
                    return true;
                }
                if (reply != null && reply.Length > 0)
                {
                    lock (sendLock)
                        client.Send(reply);
                }
                return true;
            });
        }
        finally
        {
            open = false;
        }
    }
}
