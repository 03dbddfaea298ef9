using System;
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Threading;

namespace ETModel
{
    /// <summary>
    /// One TCP connection. A packet is a 4-byte little-endian length of the rest, a 2-byte
    /// little-endian opcode, then the body. A background thread reads packets; NetOuterComponent
    /// hands them to ReceiveCallback on the main thread.
    /// </summary>
    public sealed class Session : Component
    {
        private const int MaxPacketSize = 16 * 1024 * 1024;

        private readonly NetOuterComponent network;
        private readonly TcpClient client;
        private readonly NetworkStream stream;

        /// <summary>
        /// Called on the main thread with (opcode, body) for each received packet.
        /// </summary>
        public Action<ushort, byte[]> ReceiveCallback;

        internal Session(NetOuterComponent network, TcpClient client)
        {
            this.network = network;
            this.client = client;
            this.stream = client.GetStream();
            this.Parent = network;
        }

        internal void Start()
        {
            Thread thread = new Thread(this.ReceiveLoop) { IsBackground = true, Name = "Session receive" };
            thread.Start();
        }

        public void Send(ushort opcode, byte[] body)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(nameof(Session));
            }
            body = body ?? Array.Empty<byte>();
            byte[] packet = new byte[6 + body.Length];
            BinaryPrimitives.WriteInt32LittleEndian(packet, 2 + body.Length);
            BinaryPrimitives.WriteUInt16LittleEndian(packet.AsSpan(4), opcode);
            body.CopyTo(packet, 6);
            this.stream.Write(packet, 0, packet.Length);
        }

        /// <summary>
        /// Runs on the background thread until the connection ends.
        /// </summary>
        private void ReceiveLoop()
        {
            byte[] header = new byte[4];
            try
            {
                while (true)
                {
                    this.stream.ReadExactly(header, 0, 4);
                    int length = BinaryPrimitives.ReadInt32LittleEndian(header);
                    if (length < 2 || length > MaxPacketSize)
                    {
                        break;
                    }
                    byte[] packet = new byte[length];
                    this.stream.ReadExactly(packet, 0, length);
                    ushort opcode = BinaryPrimitives.ReadUInt16LittleEndian(packet);
                    this.network.Enqueue(this, opcode, packet.AsSpan(2).ToArray());
                }
            }
            catch (Exception)
            {
                // The connection was closed, by either side.
            }
        }

        /// <summary>
        /// Closes the socket; packets not yet handed on are dropped.
        /// </summary>
        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            this.ReceiveCallback = null;
            this.client.Close();
            this.network.Remove(this);
        }
    }
}
