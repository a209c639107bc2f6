// Stand-in for Play Games' real-time rooms: two programs on one machine meet over TCP on 127.0.0.1 (port from PLAYGAMES_PORT, default 47800).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// A room is one TCP link. The invitation screen listens, the inbox connects, a quick game connects
    /// and else listens. Once linked, each side sends a hello with its random participant id, then
    /// OnPeersConnected and OnRoomConnected(true) follow. Frames are a 4-byte little-endian length, a
    /// kind byte (0 hello, 1 reliable, 2 unreliable) and the payload. A background thread per room
    /// sets up the link and reads; every listener callback runs on the main thread via EngineHost.Post.
    /// </summary>
    internal class LocalRealTimeClient : IRealTimeMultiplayerClient
    {
        private const string PortVariable = "PLAYGAMES_PORT";
        private const int DefaultPort = 47800;
        private const byte KindHello = 0, KindReliable = 1, KindUnreliable = 2;
        private const int MaxFrame = 16 * 1024 * 1024;

        private enum Mode { Listen, Connect, Quick }

        private class Room
        {
            public RealTimeMultiplayerListener listener;
            public Mode mode;
            public int port;
            public Participant self;
            public Participant peer;          // set on the main thread when the link is up
            public bool connected;            // main thread only
            public volatile bool left;        // left, replaced or reset: no more callbacks
            public TcpListener server;
            public TcpClient client;
            public NetworkStream stream;
            public readonly object sendLock = new object();
            public readonly object socketLock = new object();
        }

        private Room current;
        private bool alive = true;

        public void CreateWithInvitationScreen(uint minOpponents, uint maxOppponents, uint variant, RealTimeMultiplayerListener listener)
        {
            Open(Mode.Listen, listener);
        }

        public void AcceptFromInbox(RealTimeMultiplayerListener listener)
        {
            Open(Mode.Connect, listener);
        }

        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            Open(Mode.Quick, listener);
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            if (PlayGamesPlatform.Sent != null) PlayGamesPlatform.Sent(data);
            Room room = current;
            if (room == null || !room.connected || data == null) return;
            try
            {
                WriteFrame(room, reliable ? KindReliable : KindUnreliable, data);
            }
            catch (Exception)
            {
                CloseSockets(room); // the reader sees the link drop and reports the peer gone
            }
        }

        public List<Participant> GetConnectedParticipants()
        {
            List<Participant> list = new List<Participant>();
            Room room = current;
            if (room != null && room.connected)
            {
                list.Add(room.self);
                list.Add(room.peer);
            }
            return list;
        }

        public Participant GetSelf()
        {
            return current == null ? null : current.self;
        }

        public bool IsRoomConnected()
        {
            return current != null && current.connected;
        }

        /// <summary>Closes the link (the peer sees it drop) and raises OnLeftRoom.</summary>
        public void LeaveRoom()
        {
            Room room = current;
            if (room == null) return;
            current = null;
            room.left = true;
            room.connected = false;
            CloseSockets(room);
            Post(() => { if (alive) Call(() => room.listener.OnLeftRoom()); });
        }

        internal void Shutdown()
        {
            alive = false;
            Room room = current;
            current = null;
            if (room != null)
            {
                room.left = true;
                room.connected = false;
                CloseSockets(room);
            }
        }

        private void Open(Mode mode, RealTimeMultiplayerListener listener)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (current != null)
            {
                // A new room replaces the old one without callbacks.
                current.left = true;
                current.connected = false;
                CloseSockets(current);
            }
            string id = Guid.NewGuid().ToString("N");
            Room room = new Room
            {
                listener = listener,
                mode = mode,
                port = Port(),
                self = new Participant(id)
            };
            current = room;
            Thread thread = new Thread(() => Run(room)) { IsBackground = true, Name = "PlayGames room" };
            thread.Start();
        }

        private static int Port()
        {
            string value = Environment.GetEnvironmentVariable(PortVariable);
            int port;
            if (!string.IsNullOrEmpty(value) && int.TryParse(value, out port) && port > 0 && port < 65536) return port;
            return DefaultPort;
        }

        // Room thread: make the link, exchange hellos, then read messages until the link drops.
        private void Run(Room room)
        {
            Post(() => { if (Live(room)) Call(() => room.listener.OnRoomSetupProgress(20f)); });

            TcpClient client = Link(room);
            if (client == null)
            {
                Fail(room);
                return;
            }
            lock (room.socketLock)
            {
                if (room.left) { client.Close(); return; }
                client.NoDelay = true;
                room.client = client;
                room.stream = client.GetStream();
            }

            string peerId;
            try
            {
                client.ReceiveTimeout = 5000;
                WriteFrame(room, KindHello, Encoding.UTF8.GetBytes(room.self.ParticipantId));
                byte kind;
                byte[] hello = ReadFrame(room.stream, out kind);
                if (hello == null || kind != KindHello || hello.Length == 0) throw new IOException("no hello from peer");
                peerId = Encoding.UTF8.GetString(hello);
                if (peerId == room.self.ParticipantId) throw new IOException("linked to itself");
                client.ReceiveTimeout = 0;
            }
            catch (Exception)
            {
                CloseSockets(room);
                Fail(room);
                return;
            }

            Post(() =>
            {
                if (!Live(room)) return;
                room.peer = new Participant(peerId);
                room.connected = true;
                Call(() => room.listener.OnPeersConnected(new[] { peerId }));
                if (Live(room)) Call(() => room.listener.OnRoomConnected(true));
            });

            try
            {
                while (true)
                {
                    byte kind;
                    byte[] data = ReadFrame(room.stream, out kind);
                    if (data == null) break;
                    if (kind != KindReliable && kind != KindUnreliable) continue;
                    bool reliable = kind == KindReliable;
                    Post(() =>
                    {
                        if (Live(room) && room.connected)
                            Call(() => room.listener.OnRealTimeMessageReceived(reliable, peerId, data));
                    });
                }
            }
            catch (Exception)
            {
                // link dropped or closed
            }
            CloseSockets(room);
            Post(() => PeerLost(room));
        }

        // Returns the connected socket, or null when no link could be made (or the room was left).
        private TcpClient Link(Room room)
        {
            if (room.mode == Mode.Connect) return TryConnect(room.port);
            if (room.mode == Mode.Listen) return Accept(room, Listen(room));

            // Quick game: connect to a waiting player, else wait for one. If both programs miss each
            // other and race to listen, the one that cannot bind tries connecting again.
            System.Random random = new System.Random();
            for (int attempt = 0; attempt < 20 && !room.left; attempt++)
            {
                TcpClient client = TryConnect(room.port);
                if (client != null) return client;
                TcpListener server = Listen(room);
                if (server != null) return Accept(room, server);
                Thread.Sleep(20 + random.Next(80));
            }
            return null;
        }

        private static TcpClient TryConnect(int port)
        {
            TcpClient client = new TcpClient(AddressFamily.InterNetwork);
            try
            {
                // Linux can link a loopback socket to itself when its own port is the target: not a peer.
                if (client.ConnectAsync(IPAddress.Loopback, port).Wait(3000) &&
                    !client.Client.LocalEndPoint.Equals(client.Client.RemoteEndPoint)) return client;
            }
            catch (Exception)
            {
                // refused: nobody is waiting
            }
            client.Close();
            return null;
        }

        private static TcpListener Listen(Room room)
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, room.port);
            try
            {
                server.Start(1);
            }
            catch (SocketException)
            {
                return null; // port taken
            }
            lock (room.socketLock)
            {
                if (room.left) { server.Stop(); return null; }
                room.server = server;
            }
            return server;
        }

        // Waits for one player, then stops listening. Leaving the room stops the wait.
        private static TcpClient Accept(Room room, TcpListener server)
        {
            if (server == null) return null;
            try
            {
                return server.AcceptTcpClient();
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                lock (room.socketLock)
                {
                    server.Stop();
                    room.server = null;
                }
            }
        }

        private void Fail(Room room)
        {
            Post(() =>
            {
                if (!Live(room)) return;
                current = null;
                room.left = true;
                Call(() => room.listener.OnRoomConnected(false));
            });
        }

        // The peer closed the link (or it broke): the room is no longer connected.
        private void PeerLost(Room room)
        {
            if (!Live(room) || !room.connected) return;
            room.connected = false;
            Participant peer = room.peer;
            Call(() => room.listener.OnPeersDisconnected(new[] { peer.ParticipantId }));
            if (Live(room)) Call(() => room.listener.OnParticipantLeft(peer));
        }

        private bool Live(Room room)
        {
            return alive && !room.left && current == room;
        }

        private static void WriteFrame(Room room, byte kind, byte[] payload)
        {
            byte[] frame = new byte[5 + payload.Length];
            int length = 1 + payload.Length;
            frame[0] = (byte)length;
            frame[1] = (byte)(length >> 8);
            frame[2] = (byte)(length >> 16);
            frame[3] = (byte)(length >> 24);
            frame[4] = kind;
            Buffer.BlockCopy(payload, 0, frame, 5, payload.Length);
            lock (room.sendLock)
            {
                NetworkStream stream = room.stream;
                if (stream == null) throw new IOException("not linked");
                stream.Write(frame, 0, frame.Length);
            }
        }

        // Returns one frame's payload, or null at the end of the stream.
        private static byte[] ReadFrame(Stream stream, out byte kind)
        {
            kind = 0;
            byte[] header = new byte[5];
            if (!ReadFully(stream, header)) return null;
            int length = header[0] | (header[1] << 8) | (header[2] << 16) | (header[3] << 24);
            if (length < 1 || length > MaxFrame) throw new IOException("bad frame length " + length);
            kind = header[4];
            byte[] payload = new byte[length - 1];
            if (!ReadFully(stream, payload)) return null;
            return payload;
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        private static void CloseSockets(Room room)
        {
            lock (room.socketLock)
            {
                if (room.server != null) { try { room.server.Stop(); } catch (Exception) { } room.server = null; }
                if (room.client != null) { try { room.client.Close(); } catch (Exception) { } }
            }
        }

        private static void Post(Action action)
        {
            EngineHost.Post(action);
        }

        // Game code called back from here: what it throws is reported by the host, as in Unity.
        private static void Call(Action action)
        {
            try { action(); }
            catch (Exception e) { EngineHost.ReportException(e); }
        }
    }
}
