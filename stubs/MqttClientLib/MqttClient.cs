// Stand-in for the MQTT client library (MqttClientLib) that CommonServer.Common.MqttManage uses:
// only the members MqttManage calls, over a plain TCP connection speaking MQTT 3.1.1
// (CONNECT/CONNACK, SUBSCRIBE, PUBLISH with QoS 0-2 both ways, PINGREQ keep-alive).
using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace MqttClientLib
{
    public class MqttMsgPublishEventArgs : EventArgs
    {
        public MqttMsgPublishEventArgs(string topic, byte[] message)
        {
            Topic = topic;
            Message = message;
        }

        public string Topic { get; private set; }
        public byte[] Message { get; private set; }
    }

    public class MqttClient
    {
        public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);
        public delegate void ConnectionedEventHandler(object sender, EventArgs e);
        public delegate void ConnectionClosedEventHandler(object sender, EventArgs e);

        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;
        public event ConnectionedEventHandler Connectioned;
        public event ConnectionClosedEventHandler ConnectionClosed;

        private readonly string host;
        private readonly int port;
        private TcpClient tcp;
        private Stream stream;
        private readonly object sendLock = new object();
        private int nextId;
        private Timer pinger;

        public MqttClient(string brokerHostName, int brokerPort, bool secure, X509Certificate caCert)
        {
            if (secure)
                throw new NotSupportedException("MqttClientLib stand-in: TLS is not supported");
            host = brokerHostName;
            port = brokerPort;
        }

        public bool IsConnected { get; private set; }

        /// <summary>Connects and returns the broker's CONNACK return code (0 = accepted).</summary>
        public byte Connect(string clientId, string username, string password, bool willRetain, byte willQosLevel,
            bool willFlag, string willTopic, string willMessage, bool cleanSession, ushort keepAlivePeriod)
        {
            tcp = new TcpClient(host, port);
            stream = tcp.GetStream();
            MemoryStream body = new MemoryStream();
            WriteString(body, "MQTT");
            body.WriteByte(4);
            byte flags = 0;
            if (username != null) flags |= 0x80;
            if (password != null) flags |= 0x40;
            if (willFlag) flags |= (byte)(0x04 | ((willQosLevel & 3) << 3) | (willRetain ? 0x20 : 0));
            if (cleanSession) flags |= 0x02;
            body.WriteByte(flags);
            body.WriteByte((byte)(keepAlivePeriod >> 8));
            body.WriteByte((byte)keepAlivePeriod);
            WriteString(body, clientId);
            if (willFlag)
            {
                WriteString(body, willTopic);
                WriteString(body, willMessage);
            }
            if (username != null) WriteString(body, username);
            if (password != null) WriteString(body, password);
            Send(0x10, body.ToArray());

            int type;
            byte[] ack = ReadPacket(out type);
            if ((type >> 4) != 2 || ack.Length < 2)
                throw new IOException("MqttClientLib: no CONNACK");
            if (ack[1] != 0)
            {
                tcp.Close();
                return ack[1];
            }
            IsConnected = true;
            new Thread(ReceiveLoop) { IsBackground = true }.Start();
            if (keepAlivePeriod > 0)
                pinger = new Timer(_ => { try { Send(0xC0, new byte[0]); } catch { } }, null, keepAlivePeriod * 1000, keepAlivePeriod * 1000);
            Connectioned?.Invoke(this, EventArgs.Empty);
            return 0;
        }

        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            ushort id = NextId();
            MemoryStream body = new MemoryStream();
            WriteId(body, id);
            for (int i = 0; i < topics.Length; i++)
            {
                WriteString(body, topics[i]);
                body.WriteByte(qosLevels[i]);
            }
            Send(0x82, body.ToArray());
            return id;
        }

        public ushort Publish(string topic, byte[] message, byte qosLevel, bool retain)
        {
            ushort id = qosLevel > 0 ? NextId() : (ushort)0;
            MemoryStream body = new MemoryStream();
            WriteString(body, topic);
            if (qosLevel > 0)
                WriteId(body, id);
            body.Write(message, 0, message.Length);
            Send((byte)(0x30 | (qosLevel << 1) | (retain ? 1 : 0)), body.ToArray());
            return id;
        }

        private void ReceiveLoop()
        {
            try
            {
                while (true)
                {
                    int type;
                    byte[] body = ReadPacket(out type);
                    switch (type >> 4)
                    {
                        case 3: // PUBLISH
                            int qos = (type >> 1) & 3;
                            int topicLength = (body[0] << 8) | body[1];
                            string topic = Encoding.UTF8.GetString(body, 2, topicLength);
                            int start = 2 + topicLength + (qos > 0 ? 2 : 0);
                            if (qos == 1) Send(0x40, new[] { body[2 + topicLength], body[3 + topicLength] });
                            if (qos == 2) Send(0x50, new[] { body[2 + topicLength], body[3 + topicLength] });
                            byte[] message = new byte[body.Length - start];
                            Array.Copy(body, start, message, 0, message.Length);
                            MqttMsgPublishReceived?.Invoke(this, new MqttMsgPublishEventArgs(topic, message));
                            break;
                        case 5: // PUBREC of our QoS 2 publish
                            Send(0x62, body);
                            break;
                        case 6: // PUBREL of the broker's QoS 2 publish
                            Send(0x70, body);
                            break;
                    }
                }
            }
            catch
            {
            }
            IsConnected = false;
            if (pinger != null)
                pinger.Dispose();
            try { tcp.Close(); } catch { }
            ConnectionClosed?.Invoke(this, EventArgs.Empty);
        }

        private ushort NextId()
        {
            return (ushort)(Interlocked.Increment(ref nextId) % 65535 + 1);
        }

        private void Send(byte header, byte[] body)
        {
            MemoryStream packet = new MemoryStream();
            packet.WriteByte(header);
            int length = body.Length;
            do
            {
                byte digit = (byte)(length % 128);
                length /= 128;
                packet.WriteByte(length > 0 ? (byte)(digit | 0x80) : digit);
            } while (length > 0);
            packet.Write(body, 0, body.Length);
            lock (sendLock)
                packet.WriteTo(stream);
        }

        private byte[] ReadPacket(out int type)
        {
            type = ReadByte();
            int length = 0, multiplier = 1, digit;
            do
            {
                digit = ReadByte();
                length += (digit & 0x7F) * multiplier;
                multiplier *= 128;
            } while ((digit & 0x80) != 0);
            byte[] body = new byte[length];
            for (int read = 0; read < length;)
            {
                int n = stream.Read(body, read, length - read);
                if (n <= 0) throw new IOException("MqttClientLib: connection closed");
                read += n;
            }
            return body;
        }

        private int ReadByte()
        {
            int b = stream.ReadByte();
            if (b < 0) throw new IOException("MqttClientLib: connection closed");
            return b;
        }

        private static void WriteString(Stream s, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            s.WriteByte((byte)(bytes.Length >> 8));
            s.WriteByte((byte)bytes.Length);
            s.Write(bytes, 0, bytes.Length);
        }

        private static void WriteId(Stream s, ushort id)
        {
            s.WriteByte((byte)(id >> 8));
            s.WriteByte((byte)id);
        }
    }
}
