using System;
using System.Linq;
using System.Text;

using Galsanor.Meters;
using Galsanor.Comms.Connections;

namespace Galsanor.Comms.Protocols.M4
{
    /// <summary>
    /// Frame: 10h NT FNC LEN data[LEN] CS, where CS is the inverted low byte of the sum of NT..data.
    /// A reply carries the answering meter's NT and the request's function, or FNC | 80h with an
    /// error text.
    /// </summary>
    public static class M4Frame
    {
        public const byte Broadcast = 0xFF;
        public const byte FncIdentify = 0x3F;
        public const byte FncSelectTV = 0x53;
        public const byte FncRead = 0x72;
        public const byte FncWrite = 0x77;
        public const byte FncError = 0x80;
        /// <summary>Channel byte of a request: the general channel, or the ТВ selected before.</summary>
        public const byte ChannelGeneral = 0;
        public const byte ChannelTV = 1;

        public static byte[] Encode(byte nt, byte fnc, byte[] data)
        {
            var frame = new byte[] { 0x10, nt, fnc, (byte)data.Length }.Concat(data).ToArray();
            return frame.Concat(new[] { Checksum(frame) }).ToArray();
        }

        /// <summary>
        /// Reads one whole frame, skipping bytes before its start.
        /// </summary>
        public static byte[] Read(Func<int> readByte)
        {
            while (readByte() != 0x10) { }
            var head = new byte[] { 0x10, (byte)readByte(), (byte)readByte(), (byte)readByte() };
            var rest = Enumerable.Range(0, head[3] + 1).Select(x => (byte)readByte()).ToArray();
            return head.Concat(rest).ToArray();
        }

        public static bool ChecksumOk(byte[] frame)
        {
            return Checksum(frame.Take(frame.Length - 1).ToArray()) == frame[frame.Length - 1];
        }

        public static byte Nt(byte[] frame) => frame[1];
        public static byte Fnc(byte[] frame) => frame[2];
        public static byte[] Data(byte[] frame) => frame.Skip(4).Take(frame[3]).ToArray();

        static byte Checksum(byte[] frame)
        {
            return (byte)~frame.Skip(1).Aggregate(0, (s, b) => s + b);
        }
    }

    /// <summary>
    /// The M4 bus to one Galsanor4 meter. The first exchange of a session identifies the meter;
    /// parameters of a ТВ channel are addressed after that channel is selected.
    /// </summary>
    public class M4Bus : IBus
    {
        /// <summary>
        /// The meter ends a session after this long without an exchange.
        /// </summary>
        public static readonly TimeSpan SessionIdleLimit = TimeSpan.FromSeconds(30);

        readonly Connection connection;
        readonly byte? nt;
        readonly BaudRate baudRate;

        public BusState State { get; } = new BusState();

        /// <summary>
        /// A null NT is «Авто»: the session starts with the broadcast address and then uses the
        /// NT the meter answers from.
        /// </summary>
        public M4Bus(Connection connection, byte? nt, BaudRate baudRate)
        {
            this.connection = connection;
            this.nt = nt;
            this.baudRate = baudRate;
        }

        public bool Serves(Meter m) => m is Galsanor4;

        public Meter Identify()
        {
            StartSession();
            return State.meter;
        }

        public void ReadTag(DataTag tag)
        {
            SelectChannel(tag);
            var reply = Encoding.UTF8.GetString(Exchange(M4Frame.FncRead, Request(tag, ""))).Split('\t');
            tag.Value = reply[0];
            tag.Oper = reply.Length > 1 && reply[1] == "1";
            tag.EU = reply.Length > 2 ? reply[2] : "";
        }

        public void WriteTag(DataTag tag)
        {
            SelectChannel(tag);
            Exchange(M4Frame.FncWrite, Request(tag, "\t" + tag.Value + "\t" + (tag.Oper ? "1" : "0")));
        }

        public void Close()
        {
            connection.Close();
        }

        byte[] Request(DataTag tag, string tail)
        {
            var channel = tag.Channel.Name.StartsWith("ТВ") ? M4Frame.ChannelTV : M4Frame.ChannelGeneral;
            return new[] { channel }.Concat(Encoding.UTF8.GetBytes(tag.Address + tail)).ToArray();
        }

        /// <summary>
        /// Starts the session if needed and selects the tag's ТВ channel.
        /// </summary>
        void SelectChannel(DataTag tag)
        {
            StartSession();
            if (tag.Channel.Name.StartsWith("ТВ"))
            {
                byte tv = byte.Parse(tag.Channel.Name.Substring(2));
                if (State.selectedTV != tv)
                {
                    Exchange(M4Frame.FncSelectTV, new[] { tv });
                    State.selectedTV = tv;
                }
            }
        }

        void StartSession()
        {
            if (State.meter != null && DateTime.Now - State.lastIOTime > SessionIdleLimit)
            {
                State.Reset();
            }
            if (State.meter != null)
            {
                return;
            }
            State.Reset();
            var reply = Exchange(M4Frame.FncIdentify, new byte[0]);
            var meter = reply.Length > 0 ? Meter.FromCode(reply[0]) as Galsanor4 : null;
            if (meter == null)
            {
                throw new BusException("Ответил прибор, не поддерживаемый протоколом М4");
            }
            State.devReply = reply;
            State.meter = meter;
            State.initialBaudRate = baudRate == BaudRate.Auto ? (BaudRate?)null : baudRate;
            State.currentBaudRate = State.initialBaudRate;
        }

        byte[] Exchange(byte fnc, byte[] data)
        {
            byte address = State.activeNT ?? nt ?? M4Frame.Broadcast;
            byte[] frame;
            try
            {
                if (!connection.IsOpen)
                    connection.Open();
                connection.DiscardInput();
                connection.Write(M4Frame.Encode(address, fnc, data));
                frame = M4Frame.Read(connection.ReadByte);
            }
            catch (TimeoutException e)
            {
                throw new BusException("Прибор не отвечает", e);
            }
            catch (Exception e) when (e is System.IO.IOException || e is System.Net.Sockets.SocketException)
            {
                throw new BusException("Ошибка связи: " + e.Message, e);
            }
            if (!M4Frame.ChecksumOk(frame))
                throw new BusException("Ошибка контрольной суммы");
            if (address != M4Frame.Broadcast && M4Frame.Nt(frame) != address)
                throw new BusException("Ответ с другого адреса: " + M4Frame.Nt(frame));
            if (M4Frame.Fnc(frame) == (fnc | M4Frame.FncError))
                throw new BusException("Прибор отклонил запрос: " + Encoding.UTF8.GetString(M4Frame.Data(frame)));
            if (M4Frame.Fnc(frame) != fnc)
                throw new BusException("Неверный ответ прибора");
            State.activeNT = M4Frame.Nt(frame);
            State.lastIOTime = DateTime.Now;
            return M4Frame.Data(frame);
        }
    }
}
