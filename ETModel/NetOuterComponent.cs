/*
 * Create connects a TcpClient, wraps it in a Session, records it and starts its receive thread.
 * Those threads push packets into a concurrent queue through Enqueue. Update drains the queue on
 * the main thread and calls each session's ReceiveCallback. A disposed session leaves the list
 * through Remove.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;

namespace ETModel
{
    /// <summary>
    /// Opens TCP sessions and hands their received packets on, in Update on the main thread.
    /// Disposing it closes every session it opened.
    /// </summary>
    public sealed class NetOuterComponent : Component
    {
        private readonly ConcurrentQueue<(Session Session, ushort Opcode, byte[] Body)> received = new ConcurrentQueue<(Session, ushort, byte[])>();
        private readonly List<Session> sessions = new List<Session>();

        /// <summary>
        /// Connects to "host:port" synchronously; throws if the connection fails.
        /// </summary>
        public Session Create(string address)
        {
            // Splits at the last colon: "host:1234" gives host "host" and port 1234. Without a
            // colon, Substring(0, -1) throws, and a non-numeric port makes int.Parse throw.
            int colon = address.LastIndexOf(':');
            string host = address.Substring(0, colon);
            int port = int.Parse(address.Substring(colon + 1));
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(host, port);
                client.NoDelay = true;
            }
            catch
            {
                // On a failed connect the client is disposed so no socket is left open, and the
                // original exception reaches the caller.
                client.Dispose();
                throw;
            }
            // The session is listed before its thread starts, so disposing this component closes
            // it.
            Session session = new Session(this, client);
            this.sessions.Add(session);
            session.Start();
            return session;
        }

        internal void Enqueue(Session session, ushort opcode, byte[] body)
        {
            this.received.Enqueue((session, opcode, body));
        }

        internal void Remove(Session session)
        {
            this.sessions.Remove(session);
        }

        public void Update()
        {
            // Dequeues until empty, so packets that receive threads add during the drain are
            // delivered in this same call.
            while (this.received.TryDequeue(out var packet))
            {
                // Packets still queued when their session was disposed are dropped.
                if (packet.Session.IsDisposed)
                {
                    continue;
                }
                // A throwing callback is logged, and the remaining packets are still delivered.
                try
                {
                    packet.Session.ReceiveCallback?.Invoke(packet.Opcode, packet.Body);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            // Iterates over a copy, because each Session.Dispose calls Remove, which changes the
            // list.
            foreach (Session session in this.sessions.ToArray())
            {
                session.Dispose();
            }
            this.sessions.Clear();
            // Packets already received but not yet delivered are discarded.
            this.received.Clear();
        }
    }
}
