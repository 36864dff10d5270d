// Stand-in for the game's servers: the TCP framing the client speaks (fcNetClient/fcPacketBase):
// little-endian header ushort size (whole packet), ushort type, byte key; the client XORs its
// bytes from 5 on with the key, the server sends plain bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
	/// <summary>
	/// Frames packets as a five-byte header (ushort size, ushort type, key byte) and a body:
	/// PacketWriter reserves the header and fills it in ToArray with key 0; PacketReader undoes the
	/// key XOR on the body and reads fields in order; Conn reads whole frames and serializes sends;
	/// TcpServer gives each accepted loopback connection a thread that sends AUTHORIZE_REQ first,
	/// answers keep-alives itself and handles every other packet under World.Lock.
	/// </summary>
	public class PacketWriter
	{
		readonly MemoryStream _ms = new MemoryStream();
		readonly BinaryWriter _w;
		readonly int _type;

		public PacketWriter(int type)
		{
			_type = type;
			_w = new BinaryWriter(_ms);
			_w.Write(new byte[5]);
		}
		public PacketWriter(fcE_PACKET_TYPE_GLOBAL t) : this((int)t) { }
		public PacketWriter(fcE_PACKET_TYPE_MATCHING t) : this((int)t) { }
		public PacketWriter(fcE_PACKET_TYPE_BATTLE t) : this((int)t) { }
		public PacketWriter(fcE_PACKET_TYPE_COMMUNITY t) : this((int)t) { }
		public PacketWriter(fcE_PACKET_TYPE_INVENTORY t) : this((int)t) { }

		public PacketWriter Int(int v) { _w.Write(v); return this; }
		public PacketWriter Long(long v) { _w.Write(v); return this; }
		public PacketWriter ULong(ulong v) { _w.Write(v); return this; }
		public PacketWriter UShort(ushort v) { _w.Write(v); return this; }
		public PacketWriter Float(float v) { _w.Write(v); return this; }
		public PacketWriter Bool(bool v) { _w.Write(v); return this; }
		// char[n]: n UTF-16 units, NUL padded, no length
		public PacketWriter Chars(string s, int n)
		{
			for (int i = 0; i < n; i++)
				_w.Write((ushort)(s != null && i < s.Length ? s[i] : '\0'));
			return this;
		}

		public byte[] ToArray()
		{
			byte[] b = _ms.ToArray();
			BitConverter.GetBytes((ushort)b.Length).CopyTo(b, 0);
			BitConverter.GetBytes((ushort)_type).CopyTo(b, 2);
			b[4] = 0;
			return b;
		}
	}

	public class PacketReader
	{
		readonly byte[] _b;
		int _pos = 5;
		public readonly int Type;

		// data: one whole packet as received; the body is XORed with byte 4
		public PacketReader(byte[] data)
		{
			_b = data;
			Type = BitConverter.ToUInt16(data, 2);
			for (int i = 5; i < _b.Length; i++)
				_b[i] ^= data[4];
		}

		public int Int() { int v = BitConverter.ToInt32(_b, _pos); _pos += 4; return v; }
		public long Long() { long v = BitConverter.ToInt64(_b, _pos); _pos += 8; return v; }
		public ulong ULong() { ulong v = BitConverter.ToUInt64(_b, _pos); _pos += 8; return v; }
		public ushort UShort() { ushort v = BitConverter.ToUInt16(_b, _pos); _pos += 2; return v; }
		public float Float() { float v = BitConverter.ToSingle(_b, _pos); _pos += 4; return v; }
		public bool Bool() { return _b[_pos++] != 0; }
		// char[n], each unit XORed with xor (5 for the encoded tokens), cut at the first NUL
		public string Chars(int n, int xor = 0)
		{
			StringBuilder sb = new StringBuilder();
			bool end = false;
			for (int i = 0; i < n; i++)
			{
				char c = (char)(BitConverter.ToUInt16(_b, _pos) ^ xor);
				_pos += 2;
				if (c == '\0') end = true;
				if (!end) sb.Append(c);
			}
			return sb.ToString();
		}
	}

	// one client connection
	public class Conn
	{
		public readonly TcpClient Client;
		public readonly int Id;
		public ulong AccountNo, PlayerNo;
		public object Tag;	// per-server state (e.g. the battle room seat)
		readonly NetworkStream _stream;
		readonly object _send_lock = new object();
		static int _next_id;

		public Conn(TcpClient c)
		{
			Client = c;
			_stream = c.GetStream();
			Id = Interlocked.Increment(ref _next_id);
		}

		public void Send(byte[] packet)
		{
			try { lock (_send_lock) _stream.Write(packet, 0, packet.Length); }
			catch (Exception) { Close(); }
		}
		public void Send(PacketWriter w) { Send(w.ToArray()); }

		// one whole packet, or null when the connection ends
		public byte[] Read()
		{
			byte[] head = ReadExact(5);
			if (head == null) return null;
			int size = BitConverter.ToUInt16(head, 0);
			// A size under five ends the connection like a failed read.
			if (size < 5) return null;
			byte[] rest = ReadExact(size - 5);
			if (rest == null) return null;
			byte[] all = new byte[size];
			head.CopyTo(all, 0);
			rest.CopyTo(all, 5);
			return all;
		}

		byte[] ReadExact(int n)
		{
			byte[] b = new byte[n];
			int got = 0;
			try
			{
				while (got < n)
				{
					int r = _stream.Read(b, got, n - got);
					if (r <= 0) return null;
					got += r;
				}
			}
			catch (Exception) { return null; }
			return b;
		}

		public void Close()
		{
			try { Client.Close(); } catch (Exception) { }
		}
	}

	// accept loop, handshake (server speaks first with AUTHORIZE_REQ), keep-alive, per-connection thread
	public abstract class TcpServer
	{
		protected abstract string Name { get; }
		protected abstract int AuthorizeType { get; }	// AUTHORIZE_REQ tmp1: 1 battle, 2 matching, 3 community

		protected abstract void OnPacket(Conn c, PacketReader r);
		protected virtual void OnClose(Conn c) { }

		public void Start(int port)
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, port);
			l.Start();
			new Thread(() =>
			{
				while (true)
				{
					TcpClient tc = l.AcceptTcpClient();
					tc.NoDelay = true;
					new Thread(() => Serve(new Conn(tc))) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
		}

		void Serve(Conn c)
		{
			Program.Log(Name + " #" + c.Id + " connected");
			c.Send(new PacketWriter(fcE_PACKET_TYPE_GLOBAL.AUTHORIZE_REQ).Int(AuthorizeType).Int(0));
			while (true)
			{
				byte[] data = c.Read();
				if (data == null) break;
				PacketReader r = new PacketReader(data);
				if (r.Type == (int)fcE_PACKET_TYPE_GLOBAL.KEEP_ALIVE_REQ)
				{
					c.Send(new PacketWriter(fcE_PACKET_TYPE_GLOBAL.KEEP_ALIVE_ACK));
					continue;
				}
				Program.Log(Name + " #" + c.Id + " " + TypeName(r.Type));
				try
				{
					// Handler exceptions are only logged, so the connection keeps reading.
					lock (World.Lock) OnPacket(c, r);
				}
				catch (Exception ex)
				{
					Program.Log(Name + " #" + c.Id + " error: " + ex.Message);
				}
			}
			lock (World.Lock) OnClose(c);
			c.Close();
			Program.Log(Name + " #" + c.Id + " closed");
		}

		public static string TypeName(int type)
		{
			foreach (Type t in new[] { typeof(fcE_PACKET_TYPE_GLOBAL), typeof(fcE_PACKET_TYPE_MATCHING), typeof(fcE_PACKET_TYPE_BATTLE), typeof(fcE_PACKET_TYPE_COMMUNITY), typeof(fcE_PACKET_TYPE_INVENTORY) })
			{
				if (Enum.IsDefined(t, type)) return Enum.GetName(t, type);
			}
			return type.ToString();
		}

		// NAK_ACK: nak_type, process_type (1 box, 2 quit, 3 login, 4 main, 5 battle msg), param
		public static PacketWriter NakAck(int nak_type, int process_type, int param = 0)
		{
			return new PacketWriter(fcE_PACKET_TYPE_GLOBAL.NAK_ACK).Int(nak_type).Int(process_type).Int(param);
		}
	}
}
