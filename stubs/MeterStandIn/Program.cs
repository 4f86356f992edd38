// Stand-in for a meter (a device): plays one model on a loopback TCP and UDP port, answering the
// M4 bus for Galsanor4 models and the СПСеть bus for Galsanor6. It keeps the parameter values in
// memory, starting from the model list's defaults, and prints one line per request served.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using Galsanor.Comms.Device_protocols;
using Galsanor.Comms.Protocols.M4;
using Galsanor.Meters;

namespace MeterStandIn
{
    public class StandIn
    {
        readonly Meter meter;
        readonly byte address;
        readonly List<DataTag> tags;
        readonly object sync = new object();
        byte? selectedTV;
        DateTime lastRequest = DateTime.MinValue;

        public StandIn(Meter meter, byte address)
        {
            this.meter = meter;
            this.address = address;
            tags = meter.CreateTags().SelectMany(x => x is DataTag6Container c ? c.tags : new[] { x }).ToList();
        }

        /// <summary>
        /// Serves TCP and UDP on the loopback port until the process ends.
        /// </summary>
        public void Start(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            new Thread(() =>
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => ServeTcp(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var remote = new IPEndPoint(IPAddress.Any, 0);
                    byte[] datagram;
                    try
                    {
                        datagram = udp.Receive(ref remote);
                    }
                    catch (SocketException)
                    {
                        continue;
                    }
                    int pos = 0;
                    try
                    {
                        var reply = Serve(ReadFrame(() => datagram[pos++]), "UDP " + remote);
                        if (reply != null)
                            udp.Send(reply, reply.Length, remote);
                    }
                    catch (IndexOutOfRangeException) { }
                }
            }) { IsBackground = true }.Start();
        }

        void ServeTcp(TcpClient client)
        {
            var remote = "TCP " + client.Client.RemoteEndPoint;
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        var reply = Serve(ReadFrame(() =>
                        {
                            int b = stream.ReadByte();
                            if (b < 0) throw new System.IO.EndOfStreamException();
                            return b;
                        }), remote);
                        if (reply != null)
                            stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (System.IO.IOException) { }
            }
        }

        byte[] ReadFrame(Func<int> readByte)
        {
            return meter is Galsanor4 ? M4Frame.Read(readByte) : SPFrame.Read(readByte);
        }

        /// <summary>
        /// The reply to one request frame, or null when the meter stays silent.
        /// </summary>
        public byte[] Serve(byte[] frame, string from)
        {
            lock (sync)
            {
                var reply = meter is Galsanor4 ? ServeM4(frame, out string line) : ServeSP(frame, out line);
                Console.WriteLine(from + " " + line);
                return reply;
            }
        }

        byte[] ServeM4(byte[] frame, out string line)
        {
            if (!M4Frame.ChecksumOk(frame) || (M4Frame.Nt(frame) != address && M4Frame.Nt(frame) != M4Frame.Broadcast))
            {
                line = "M4: ignored (checksum or address)";
                return null;
            }
            if (DateTime.Now - lastRequest > M4Bus.SessionIdleLimit)
                selectedTV = null;
            lastRequest = DateTime.Now;
            byte fnc = M4Frame.Fnc(frame);
            var data = M4Frame.Data(frame);
            string answer;
            try
            {
                switch (fnc)
                {
                    case M4Frame.FncIdentify:
                        line = "M4 identify -> " + meter;
                        return M4Frame.Encode(address, fnc, new[] { meter.Code });
                    case M4Frame.FncSelectTV:
                        selectedTV = data[0];
                        line = "M4 select ТВ" + selectedTV;
                        return M4Frame.Encode(address, fnc, new byte[0]);
                    case M4Frame.FncRead:
                    case M4Frame.FncWrite:
                        var text = Encoding.UTF8.GetString(data, 1, data.Length - 1).Split('\t');
                        if (data[0] == M4Frame.ChannelTV && selectedTV == null)
                            throw new InvalidOperationException("ТВ не выбран");
                        var channel = data[0] == M4Frame.ChannelTV ? "ТВ" + selectedTV : "ОБЩ";
                        var tag = tags.FirstOrDefault(x => x.Channel.Name == channel && x.Address == text[0]);
                        if (tag == null)
                            throw new InvalidOperationException("нет параметра " + channel + "/" + text[0]);
                        if (fnc == M4Frame.FncWrite)
                        {
                            tag.Value = text[1];
                            tag.Oper = text[2] == "1";
                        }
                        answer = fnc == M4Frame.FncWrite ? "" : tag.Value + "\t" + (tag.Oper ? "1" : "0") + "\t" + tag.EU;
                        line = "M4 " + (fnc == M4Frame.FncWrite ? "write " : "read ") + channel + "/" + tag.Name + " = " + tag.Value;
                        return M4Frame.Encode(address, fnc, Encoding.UTF8.GetBytes(answer));
                    default:
                        throw new InvalidOperationException("неизвестная функция " + fnc);
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is IndexOutOfRangeException)
            {
                line = "M4 error: " + e.Message;
                return M4Frame.Encode(address, (byte)(fnc | M4Frame.FncError), Encoding.UTF8.GetBytes(e.Message));
            }
        }

        byte[] ServeSP(byte[] frame, out string line)
        {
            if (!SPFrame.CrcOk(frame) || (SPFrame.Dad(frame) != address && SPFrame.Dad(frame) != SPFrame.Broadcast))
            {
                line = "СПСеть: ignored (CRC or address)";
                return null;
            }
            byte fnc = SPFrame.Fnc(frame);
            byte to = SPFrame.Sad(frame);
            var text = Encoding.UTF8.GetString(SPFrame.Data(frame)).Split('\t');
            if (fnc == SPFrame.FncIdentify)
            {
                line = "СПСеть identify -> " + meter;
                return SPFrame.Encode(to, address, fnc, new[] { meter.Code });
            }
            var tag = tags.FirstOrDefault(x => x.Address == text[0]);
            if ((fnc != SPFrame.FncRead && fnc != SPFrame.FncWrite) || tag == null || (fnc == SPFrame.FncWrite && text.Length < 2))
            {
                line = "СПСеть error: " + text[0];
                return SPFrame.Encode(to, address, SPFrame.FncError, Encoding.UTF8.GetBytes("нет параметра " + text[0]));
            }
            if (fnc == SPFrame.FncWrite)
                tag.Value = text[1];
            line = "СПСеть " + (fnc == SPFrame.FncWrite ? "write " : "read ") + tag.Address + " = " + tag.Value;
            return SPFrame.Encode(to, address, fnc, Encoding.UTF8.GetBytes(fnc == SPFrame.FncWrite ? "" : tag.Value + "\t" + tag.EU));
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            var meter = args.Length >= 2 ? Meter.FromName(args[0]) : null;
            if (meter == null || !int.TryParse(args[1], out int port))
            {
                Console.Error.WriteLine("MeterStandIn <model> <port> [device address]");
                Console.Error.WriteLine("models: " + string.Join(", ", Meter.All.Select(x => x.ToString())));
                return 2;
            }
            byte address = args.Length > 2 ? byte.Parse(args[2]) : (byte)0;
            new StandIn(meter, address).Start(port);
            Console.WriteLine(meter + " on localhost:" + port + " (TCP, UDP), address " + address);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
