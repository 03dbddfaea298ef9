// Stand-in for the game server: a small TCP server on 127.0.0.1 that stores and redeems CDK codes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Serves the redeem-code messages. A packet is a 4-byte little-endian length of the rest, a
    /// 2-byte little-endian opcode and a UTF-8 JSON body. Codes are kept in memory only.
    /// </summary>
    public sealed class CdkServer
    {
        public const ushort C2G_DuiH = 10001;
        public const ushort G2C_DuiH = 10002;
        public const ushort C2G_VipDuiH = 10003;
        public const ushort G2C_VipDuiH = 10004;
        public const ushort C2G_SetNewCDK = 10005;
        public const ushort C2G_SetVipCDK = 10006;

        /// <summary>
        /// Rewards of one gift code, as C2G_SetNewCDK sent them.
        /// </summary>
        private sealed class Gift
        {
            public long GetGold;
            public int GetDos;
            public string GetGoods;
            public string GetEqs;
            public string GetYaoshi;
            public bool Redeemed;
        }

        private readonly string password;
        private readonly TextWriter log;
        private readonly object sync = new object();
        private readonly Dictionary<string, Gift> gifts = new Dictionary<string, Gift>();
        private readonly HashSet<string> adFreeCodes = new HashSet<string>();
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private TcpListener listener;

        /// <summary>
        /// The port listened on; after Start it is the real one (useful when 0 asked for any free port).
        /// </summary>
        public int Port { get; private set; }

        public CdkServer(int port, string password, TextWriter log)
        {
            this.Port = port;
            this.password = password;
            this.log = log ?? TextWriter.Null;
        }

        public void Start()
        {
            this.listener = new TcpListener(IPAddress.Loopback, this.Port);
            this.listener.Start();
            this.Port = ((IPEndPoint)this.listener.LocalEndpoint).Port;
            this.Log($"listening on 127.0.0.1:{this.Port}");
            new Thread(this.AcceptLoop) { IsBackground = true, Name = "CdkServer accept" }.Start();
        }

        public void Stop()
        {
            TcpListener l = this.listener;
            this.listener = null;
            l?.Stop();
            lock (this.sync)
            {
                foreach (TcpClient client in this.clients)
                {
                    client.Close();
                }
                this.clients.Clear();
            }
        }

        private void AcceptLoop()
        {
            TcpListener l = this.listener;
            try
            {
                while (true)
                {
                    TcpClient client = l.AcceptTcpClient();
                    lock (this.sync)
                    {
                        this.clients.Add(client);
                    }
                    new Thread(() => this.ClientLoop(client)) { IsBackground = true, Name = "CdkServer client" }.Start();
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        private void ClientLoop(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                byte[] head = new byte[4];
                while (true)
                {
                    stream.ReadExactly(head, 0, 4);
                    int length = BitConverter.ToInt32(head, 0);
                    if (length < 2 || length > 1 << 20)
                    {
                        this.Log($"refused packet of length {length}");
                        break;
                    }
                    byte[] packet = new byte[length];
                    stream.ReadExactly(packet, 0, length);
                    ushort opcode = BitConverter.ToUInt16(packet, 0);
                    string json = Encoding.UTF8.GetString(packet, 2, length - 2);
                    this.Handle(stream, opcode, json);
                }
            }
            catch (Exception)
            {
                // The client went away or the server stopped.
            }
            finally
            {
                lock (this.sync)
                {
                    this.clients.Remove(client);
                }
                client.Close();
            }
        }

        private void Handle(NetworkStream stream, ushort opcode, string json)
        {
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json);
            }
            catch (JsonException)
            {
                this.Log($"refused opcode {opcode}: body is not JSON");
                return;
            }
            using (doc)
            {
                this.Handle(stream, opcode, doc.RootElement);
            }
        }

        private void Handle(NetworkStream stream, ushort opcode, JsonElement msg)
        {
            switch (opcode)
            {
                case C2G_DuiH:
                    this.Reply(stream, G2C_DuiH, this.Redeem(Int(msg, "RpcId"), Str(msg, "Cdk")));
                    break;
                case C2G_VipDuiH:
                    string code = Str(msg, "Cdk");
                    this.Log($"refused ad-free code {code}: the stand-in grants no ad-free status");
                    this.Reply(stream, G2C_VipDuiH, new Dictionary<string, object>
                    {
                        ["RpcId"] = Int(msg, "RpcId"), ["Error"] = 0, ["Message"] = "", ["Type"] = "1",
                    });
                    break;
                case C2G_SetNewCDK:
                    this.RegisterGift(msg);
                    break;
                case C2G_SetVipCDK:
                    this.RegisterAdFree(msg);
                    break;
                default:
                    this.Log($"refused unknown opcode {opcode}");
                    break;
            }
        }

        private Dictionary<string, object> Redeem(int rpcId, string code)
        {
            var reply = new Dictionary<string, object>
            {
                ["RpcId"] = rpcId, ["Error"] = 0, ["Message"] = "", ["Type"] = "0",
                ["GetGold"] = 0L, ["GetDos"] = 0, ["GetGoods"] = "0", ["GetEqs"] = "0", ["GetYaoshi"] = "0",
            };
            lock (this.sync)
            {
                if (code == null || !this.gifts.TryGetValue(code, out Gift gift))
                {
                    reply["Type"] = "1";
                    this.Log($"refused gift code {code}: unknown");
                    return reply;
                }
                if (gift.Redeemed)
                {
                    reply["Type"] = "2";
                    this.Log($"refused gift code {code}: already redeemed");
                    return reply;
                }
                gift.Redeemed = true;
                reply["GetGold"] = gift.GetGold;
                reply["GetDos"] = gift.GetDos;
                reply["GetGoods"] = gift.GetGoods;
                reply["GetEqs"] = gift.GetEqs;
                reply["GetYaoshi"] = gift.GetYaoshi;
            }
            this.Log($"redeemed {code}");
            return reply;
        }

        private void RegisterGift(JsonElement msg)
        {
            string code = Str(msg, "Cdk");
            if (!this.CheckPassword(msg, "gift", code))
            {
                return;
            }
            var gift = new Gift
            {
                GetGold = Long(msg, "GetGold"),
                GetDos = Int(msg, "GetDos"),
                GetGoods = Str(msg, "GetGoods") ?? "0",
                GetEqs = Str(msg, "GetEqs") ?? "0",
                GetYaoshi = Str(msg, "GetYaoshi") ?? "0",
            };
            lock (this.sync)
            {
                // A code already known keeps its first rewards and its redeemed state.
                if (!this.gifts.TryAdd(code, gift))
                {
                    this.Log($"refused gift code {code}: already registered");
                    return;
                }
            }
            this.Log($"registered gift code {code}");
        }

        private void RegisterAdFree(JsonElement msg)
        {
            // The ad-free code travels in State.
            string code = Str(msg, "State");
            if (!this.CheckPassword(msg, "ad-free", code))
            {
                return;
            }
            lock (this.sync)
            {
                this.adFreeCodes.Add(code);
            }
            this.Log($"registered ad-free code {code}");
        }

        private bool CheckPassword(JsonElement msg, string kind, string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                this.Log($"refused {kind} code registration: no code");
                return false;
            }
            if (string.IsNullOrEmpty(this.password) || Str(msg, "Pass") != this.password)
            {
                this.Log($"refused {kind} code {code}: wrong admin password");
                return false;
            }
            return true;
        }

        private void Reply(NetworkStream stream, ushort opcode, Dictionary<string, object> body)
        {
            byte[] json = JsonSerializer.SerializeToUtf8Bytes(body);
            byte[] packet = new byte[6 + json.Length];
            BitConverter.GetBytes(2 + json.Length).CopyTo(packet, 0);
            BitConverter.GetBytes(opcode).CopyTo(packet, 4);
            json.CopyTo(packet, 6);
            lock (stream)
            {
                stream.Write(packet, 0, packet.Length);
            }
        }

        private void Log(string line)
        {
            lock (this.log)
            {
                this.log.WriteLine(line);
                this.log.Flush();
            }
        }

        private static string Str(JsonElement msg, string name)
        {
            if (msg.ValueKind != JsonValueKind.Object || !msg.TryGetProperty(name, out JsonElement v))
            {
                return null;
            }
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? null : v.GetRawText();
        }

        private static long Long(JsonElement msg, string name)
        {
            return long.TryParse(Str(msg, name), out long n) ? n : 0;
        }

        private static int Int(JsonElement msg, string name)
        {
            return int.TryParse(Str(msg, name), out int n) ? n : 0;
        }
    }
}
