// Stand-in for the maker's Galsanor.Comms connections: serial port, TCP, UDP and the modem link,
// doing real I/O through System.IO.Ports and sockets. Not the maker's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;

namespace Galsanor.Comms.Connections
{
    /// <summary>
    /// 0 is «Авто»; the others are rates in bit/s.
    /// </summary>
    public enum BaudRate
    {
        Auto = 0,
        Baud1200 = 1200,
        Baud2400 = 2400,
        Baud4800 = 4800,
        Baud9600 = 9600,
        Baud19200 = 19200,
        Baud38400 = 38400,
        Baud57600 = 57600,
        Baud115200 = 115200,
    }

    public enum StopBits
    {
        One = 1,
        Two = 2,
    }

    /// <summary>
    /// A byte link to a meter. ReadByte waits at most Timeout milliseconds and then throws
    /// TimeoutException.
    /// </summary>
    public abstract class Connection
    {
        public int Timeout { get; set; }

        protected Connection(int timeout)
        {
            if (timeout <= 0)
                throw new ArgumentOutOfRangeException(nameof(timeout));
            Timeout = timeout;
        }

        public abstract bool IsOpen { get; }
        public abstract void Open();
        public abstract void Close();
        public abstract void Write(byte[] data);
        public abstract int ReadByte();
        public abstract void DiscardInput();
    }

    public class SerialPortConnection : Connection
    {
        readonly SerialPort port;

        public SerialPortConnection(int timeout, string portName, BaudRate baud, StopBits stopBits) : base(timeout)
        {
            if (string.IsNullOrWhiteSpace(portName))
                throw new ArgumentException("port name");
            // «Авто» starts at the common 9600 bit/s.
            port = new SerialPort(portName, baud == BaudRate.Auto ? 9600 : (int)baud, Parity.None, 8,
                stopBits == StopBits.Two ? System.IO.Ports.StopBits.Two : System.IO.Ports.StopBits.One);
        }

        public override bool IsOpen => port.IsOpen;

        public override void Open()
        {
            port.ReadTimeout = Timeout;
            port.WriteTimeout = Timeout;
            port.Open();
        }

        public override void Close()
        {
            port.Close();
        }

        public override void Write(byte[] data)
        {
            port.Write(data, 0, data.Length);
        }

        public override int ReadByte()
        {
            port.ReadTimeout = Timeout;
            return port.ReadByte();
        }

        public override void DiscardInput()
        {
            port.DiscardInBuffer();
        }
    }

    public class TCPConnection : Connection
    {
        readonly string host;
        readonly ushort port;
        TcpClient client;
        NetworkStream stream;

        public TCPConnection(int timeout, string host, ushort port) : base(timeout)
        {
            if (string.IsNullOrWhiteSpace(host))
                throw new ArgumentException("host");
            if (port == 0)
                throw new ArgumentOutOfRangeException(nameof(port));
            this.host = host.Trim();
            this.port = port;
        }

        public override bool IsOpen => client != null && client.Connected;

        public override void Open()
        {
            Close();
            client = new TcpClient();
            bool connected;
            try
            {
                connected = client.ConnectAsync(host, port).Wait(Timeout);
            }
            catch (AggregateException e)
            {
                Close();
                throw e.InnerException;
            }
            if (!connected)
            {
                Close();
                throw new TimeoutException("Нет соединения с " + host + ":" + port);
            }
            client.NoDelay = true;
            stream = client.GetStream();
        }

        public override void Close()
        {
            stream?.Dispose();
            client?.Close();
            stream = null;
            client = null;
        }

        public override void Write(byte[] data)
        {
            stream.Write(data, 0, data.Length);
        }

        public override int ReadByte()
        {
            stream.ReadTimeout = Timeout;
            try
            {
                int b = stream.ReadByte();
                if (b < 0)
                    throw new IOException("Соединение закрыто");
                return b;
            }
            // Mono reports a read timeout as WouldBlock.
            catch (IOException e) when (e.InnerException is SocketException se
                && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock))
            {
                throw new TimeoutException("Нет ответа", e);
            }
        }

        public override void DiscardInput()
        {
            while (stream.DataAvailable)
                stream.ReadByte();
        }
    }

    public class UDPConnection : Connection
    {
        readonly string host;
        readonly ushort port;
        UdpClient client;
        readonly Queue<byte> received = new Queue<byte>();

        public UDPConnection(int timeout, string host, ushort port) : base(timeout)
        {
            if (string.IsNullOrWhiteSpace(host))
                throw new ArgumentException("host");
            if (port == 0)
                throw new ArgumentOutOfRangeException(nameof(port));
            this.host = host.Trim();
            this.port = port;
        }

        public override bool IsOpen => client != null;

        public override void Open()
        {
            Close();
            client = new UdpClient();
            client.Connect(host, port);
        }

        public override void Close()
        {
            client?.Close();
            client = null;
            received.Clear();
        }

        public override void Write(byte[] data)
        {
            client.Send(data, data.Length);
        }

        public override int ReadByte()
        {
            if (received.Count == 0)
            {
                client.Client.ReceiveTimeout = Timeout;
                var remote = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
                try
                {
                    foreach (var b in client.Receive(ref remote))
                        received.Enqueue(b);
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut || e.SocketErrorCode == SocketError.WouldBlock)
                {
                    throw new TimeoutException("Нет ответа", e);
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionReset)
                {
                    throw new IOException("Порт закрыт", e);
                }
            }
            return received.Dequeue();
        }

        public override void DiscardInput()
        {
            received.Clear();
            var remote = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
            while (client.Available > 0)
                client.Receive(ref remote);
        }
    }

    /// <summary>
    /// Stand-in for a modem link: "dialling" opens a TCP link to a meter stand-in on this
    /// machine whose loopback port is the number dialled.
    /// </summary>
    public class ModemConnection : TCPConnection
    {
        public ModemConnection(int timeout, string modemName, string phone)
            : base(timeout, "localhost", ushort.Parse(phone.Trim()))
        {
            if (!Win.ModemManager.Instance.Modems.Any(x => x.Name == modemName))
                throw new ArgumentException("modem");
        }
    }
}
