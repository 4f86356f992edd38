// Stand-in for the maker's СПСеть bus (Galsanor.Comms.Device_protocols) for Galsanor6 meters:
// own framing, written for this project, not the maker's protocol. The meter stand-in answers it.
using System;
using System.Linq;
using System.Text;
using Galsanor.Comms.Connections;
using Galsanor.Meters;

namespace Galsanor.Comms.Device_protocols
{
    /// <summary>
    /// Frame: 10h 01h DAD SAD FNC LEN data[LEN] CRC (CRC-16/CCITT over DAD..data, high byte
    /// first). A reply carries the request's SAD as its DAD and the meter's address as its SAD.
    /// </summary>
    public static class SPFrame
    {
        public const byte Broadcast = 0xFF;
        public const byte FncIdentify = 0x3F;
        public const byte FncRead = 0x1D;
        public const byte FncWrite = 0x03;
        public const byte FncError = 0x21;

        public static byte[] Encode(byte dad, byte sad, byte fnc, byte[] data)
        {
            var frame = new byte[] { 0x10, 0x01, dad, sad, fnc, (byte)data.Length }.Concat(data).ToArray();
            ushort crc = Crc(frame, 2, frame.Length - 2);
            return frame.Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray();
        }

        /// <summary>
        /// Reads one whole frame, skipping bytes before its start.
        /// </summary>
        public static byte[] Read(Func<int> readByte)
        {
            int b;
            do
            {
                while ((b = readByte()) != 0x10) { }
                b = readByte();
            }
            while (b != 0x01);
            var head = new byte[] { 0x10, 0x01, (byte)readByte(), (byte)readByte(), (byte)readByte(), (byte)readByte() };
            var rest = Enumerable.Range(0, head[5] + 2).Select(x => (byte)readByte()).ToArray();
            return head.Concat(rest).ToArray();
        }

        public static bool CrcOk(byte[] frame)
        {
            ushort crc = Crc(frame, 2, frame.Length - 4);
            return frame[frame.Length - 2] == (byte)(crc >> 8) && frame[frame.Length - 1] == (byte)crc;
        }

        public static byte Dad(byte[] frame) => frame[2];
        public static byte Sad(byte[] frame) => frame[3];
        public static byte Fnc(byte[] frame) => frame[4];
        public static byte[] Data(byte[] frame) => frame.Skip(6).Take(frame[5]).ToArray();

        static ushort Crc(byte[] data, int offset, int count)
        {
            ushort crc = 0;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int j = 0; j < 8; j++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }
    }

    public class SPBus : IBus
    {
        readonly Connection connection;
        readonly byte ownAddress;
        byte deviceAddress;

        /// <summary>
        /// Null addresses are «Авто»: own address 0, the device reached by broadcast, after which
        /// the address it answers from is used.
        /// </summary>
        public SPBus(Connection connection, byte? ownAddress, byte? deviceAddress)
        {
            this.connection = connection;
            this.ownAddress = ownAddress ?? 0;
            this.deviceAddress = deviceAddress ?? SPFrame.Broadcast;
        }

        public bool Serves(Meter m) => m is Galsanor6;

        public Meter Identify()
        {
            var data = Exchange(SPFrame.FncIdentify, new byte[0]);
            return data.Length > 0 ? Meter.FromCode(data[0]) : null;
        }

        public void ReadTag(DataTag tag)
        {
            var reply = Encoding.UTF8.GetString(Exchange(SPFrame.FncRead, Encoding.UTF8.GetBytes(tag.Address))).Split('\t');
            tag.Value = reply[0];
            tag.EU = reply.Length > 1 ? reply[1] : "";
        }

        public void WriteTag(DataTag tag)
        {
            Exchange(SPFrame.FncWrite, Encoding.UTF8.GetBytes(tag.Address + "\t" + tag.Value));
        }

        public void Close()
        {
            connection.Close();
        }

        byte[] Exchange(byte fnc, byte[] data)
        {
            byte[] frame;
            try
            {
                if (!connection.IsOpen)
                    connection.Open();
                connection.DiscardInput();
                connection.Write(SPFrame.Encode(deviceAddress, ownAddress, fnc, data));
                frame = SPFrame.Read(connection.ReadByte);
            }
            catch (TimeoutException e)
            {
                throw new BusException("Прибор не отвечает", e);
            }
            catch (Exception e) when (e is System.IO.IOException || e is System.Net.Sockets.SocketException)
            {
                throw new BusException("Ошибка связи: " + e.Message, e);
            }
            if (!SPFrame.CrcOk(frame))
                throw new BusException("Ошибка контрольной суммы");
            if (SPFrame.Dad(frame) != ownAddress || (deviceAddress != SPFrame.Broadcast && SPFrame.Sad(frame) != deviceAddress))
                throw new BusException("Ответ с другого адреса: " + SPFrame.Sad(frame));
            if (SPFrame.Fnc(frame) == SPFrame.FncError)
                throw new BusException("Прибор отклонил запрос: " + Encoding.UTF8.GetString(SPFrame.Data(frame)));
            if (SPFrame.Fnc(frame) != fnc)
                throw new BusException("Неверный ответ прибора");
            deviceAddress = SPFrame.Sad(frame);
            return SPFrame.Data(frame);
        }
    }
}
