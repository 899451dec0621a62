// Stand-in for a GPS receiver on a serial line (a Garmin unit speaking the Garmin serial protocol,
// or an NMEA 0183 receiver) for the library's tests and example. It serves on a pseudo-terminal
// whose slave side is linked to LINK, the port name the library opens, prints a line with "ready"
// and serves until it is killed:
//   mono GpsDevice.exe garmin LINK LAT LON ALT VEAST VNORTH   (degrees, degrees, metres, m/s, m/s)
//   mono GpsDevice.exe nmea LINK FILE
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace PelnoTia.GPSToolKit.Stubs
{
	/// <summary>
	/// Starts the stand-in receiver in the mode the first argument names.
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			if (args.Length == 7 && args[0] == "garmin")
			{
				double[] values = new double[5];
				for (int i = 0; i < values.Length; i++)
				{
					values[i] = double.Parse(args[i + 2], CultureInfo.InvariantCulture);
				}
				GarminReceiver receiver = new GarminReceiver(Open(args[1]), values[0], values[1], values[2], values[3], values[4]);
				receiver.Serve();
			}
			else if (args.Length == 3 && args[0] == "nmea")
			{
				string[] lines = File.ReadAllLines(args[2]);
				ServeNmea(Open(args[1]), lines);
			}
			else
			{
				Console.Error.WriteLine("usage: GpsDevice garmin LINK LAT LON ALT VEAST VNORTH | nmea LINK FILE");
				return 2;
			}
			return 0;
		}

		private static Pty Open(string link)
		{
			Pty pty = new Pty(link);
			Console.WriteLine("GpsDevice ready on " + link + " (" + pty.SlavePath + ")");
			Console.Out.Flush();
			return pty;
		}

		/// <summary>
		/// Sends the lines, each ended with CR LF, one every 100 ms, over and over. What the host
		/// writes is read and dropped, so its writes never block.
		/// </summary>
		private static void ServeNmea(Pty pty, string[] lines)
		{
			Thread drain = new Thread(delegate()
			{
				byte[] buffer = new byte[256];
				while (true)
				{
					pty.Read(buffer);
				}
			});
			drain.IsBackground = true;
			drain.Start();
			while (true)
			{
				foreach (string line in lines)
				{
					pty.Write(Encoding.ASCII.GetBytes(line + "\r\n"));
					Thread.Sleep(100);
				}
			}
		}
	}

	/// <summary>
	/// A Garmin unit on link protocol L001. One thread reads the port: it answers every good
	/// packet with an ACK (a bad checksum with a NAK), hands the host's ACKs and NAKs to the
	/// senders waiting for them, and queues the other packets for the processing thread. The PVT
	/// stream has its own thread, so it and the command answers don't wait on each other.
	/// </summary>
	internal sealed class GarminReceiver
	{
		private const byte DLE = 16;
		private const byte ETX = 3;
		private const byte Ack = 6;
		private const byte Nak = 21;
		private const byte Command_Data = 10;
		private const byte Xfer_Cmplt = 12;
		private const byte Records = 27;
		private const byte Pvt_Data = 51;
		private const byte Protocol_Array = 253;
		private const byte Product_Rqst = 254;
		private const byte Product_Data = 255;

		private const ushort Transfer_Rte = 4;
		private const ushort Transfer_Trk = 6;
		private const ushort Transfer_Wpt = 7;
		private const ushort Turn_Off_Pwr = 8;
		private const ushort Start_Pvt_Data = 49;
		private const ushort Stop_Pvt_Data = 50;

		private const int AckTimeoutMsecs = 1000;
		private const int SendTries = 3;
		private const short LeapSeconds = 18;
		private const double EarthRadius = 6371000;

		/// <summary>
		/// A packet as received or to be sent: its id and its data, unstuffed.
		/// </summary>
		private sealed class Packet
		{
			public byte Id;
			public byte[] Data;
			/// <summary>
			/// For a packet sent: Ack or Nak once the host has answered, else 0.
			/// </summary>
			public byte Answer;

			public Packet(byte id, byte[] data)
			{
				Id = id;
				Data = data;
			}
		}

		private Pty m_pty;
		private double m_lat;
		private double m_lon;
		private double m_alt;
		private double m_east;
		private double m_north;
		private DateTime m_start = DateTime.UtcNow;

		private byte[] m_readBuffer = new byte[256];
		private int m_readCount;
		private int m_readPos;

		private object m_writeLock = new object();
		// Packets sent and waiting for the host's answer.
		private List<Packet> m_waiting = new List<Packet>();
		private BlockingCollection<Packet> m_received = new BlockingCollection<Packet>();

		// Uploaded data packets by the command id of their Xfer_Cmplt, and those of the upload
		// in progress (null when no Records has come).
		private Dictionary<ushort, List<Packet>> m_stored = new Dictionary<ushort, List<Packet>>();
		private List<Packet> m_upload;

		private volatile bool m_pvtOn;
		private volatile bool m_off;

		/// <summary>
		/// A receiver on <paramref name="pty"/> that starts at the given place and moves at the
		/// given east and north speeds.
		/// </summary>
		public GarminReceiver(Pty pty, double lat, double lon, double alt, double east, double north)
		{
			m_pty = pty;
			m_lat = lat;
			m_lon = lon;
			m_alt = alt;
			m_east = east;
			m_north = north;
		}

		/// <summary>
		/// Serves until the process is killed.
		/// </summary>
		public void Serve()
		{
			Thread processor = new Thread(ProcessLoop);
			processor.IsBackground = true;
			processor.Start();
			Thread pvt = new Thread(PvtLoop);
			pvt.IsBackground = true;
			pvt.Start();
			ReadLoop();
		}

		private void ReadLoop()
		{
			while (true)
			{
				if (ReadByte() != DLE)
				{
					continue;
				}
				byte id = ReadByte();
				if (id == DLE || id == ETX)
				{
					continue;
				}
				int size = ReadStuffed();
				if (size < 0)
				{
					continue;
				}
				byte[] data = new byte[size];
				int sum = id + size;
				int i = 0;
				for (; i < size; i++)
				{
					int b = ReadStuffed();
					if (b < 0)
					{
						break;
					}
					data[i] = (byte)b;
					sum += b;
				}
				int checksum = i == size ? ReadStuffed() : -1;
				// A frame broken off is dropped; the host resends it for want of an ACK.
				if (checksum < 0 || ReadByte() != DLE || ReadByte() != ETX || m_off)
				{
					continue;
				}
				if (((sum + checksum) & 0xFF) != 0)
				{
					WriteFrame(Nak, new byte[] { id, 0 });
				}
				else if (id == Ack || id == Nak)
				{
					lock (m_waiting)
					{
						Packet sent = m_waiting.Find(p => p.Answer == 0 && (data.Length == 0 || p.Id == data[0]));
						if (sent != null)
						{
							sent.Answer = id;
							Monitor.PulseAll(m_waiting);
						}
					}
				}
				else
				{
					WriteFrame(Ack, new byte[] { id, 0 });
					m_received.Add(new Packet(id, data));
				}
			}
		}

		private void ProcessLoop()
		{
			while (true)
			{
				Packet packet = m_received.Take();
				if (m_off)
				{
					continue;
				}
				switch (packet.Id)
				{
					case Product_Rqst:
						Send(Product_Data, ProductData());
						Send(Protocol_Array, ProtocolArray());
						break;
					case Command_Data:
						Command(BitConverter.ToUInt16(packet.Data, 0));
						break;
					case Records:
						m_upload = new List<Packet>();
						break;
					case Xfer_Cmplt:
						if (m_upload != null)
						{
							Stored(BitConverter.ToUInt16(packet.Data, 0)).AddRange(m_upload);
							m_upload = null;
						}
						break;
					default:
						if (m_upload != null)
						{
							m_upload.Add(packet);
						}
						break;
				}
			}
		}

		private void Command(ushort command)
		{
			switch (command)
			{
				case Turn_Off_Pwr:
					m_off = true;
					break;
				case Start_Pvt_Data:
					m_pvtOn = true;
					break;
				case Stop_Pvt_Data:
					m_pvtOn = false;
					break;
				case Transfer_Wpt:
				case Transfer_Rte:
				case Transfer_Trk:
					List<Packet> packets = Stored(command);
					if (!Send(Records, BitConverter.GetBytes((ushort)packets.Count)))
					{
						return;
					}
					foreach (Packet packet in packets)
					{
						if (!Send(packet.Id, packet.Data))
						{
							return;
						}
					}
					Send(Xfer_Cmplt, BitConverter.GetBytes(command));
					break;
			}
		}

		private List<Packet> Stored(ushort command)
		{
			List<Packet> packets;
			if (!m_stored.TryGetValue(command, out packets))
			{
				packets = new List<Packet>();
				m_stored[command] = packets;
			}
			return packets;
		}

		private void PvtLoop()
		{
			while (true)
			{
				Thread.Sleep(1000);
				if (m_pvtOn && !m_off)
				{
					Send(Pvt_Data, PvtData());
				}
			}
		}

		private static byte[] ProductData()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write((ushort)999);
			writer.Write((short)310);
			writer.Write(Encoding.ASCII.GetBytes("GpsDevice stand-in\0"));
			return stream.ToArray();
		}

		private static byte[] ProtocolArray()
		{
			string[] protocols = { "P000", "L001", "A010", "A100", "D108", "A201", "D202", "D108", "D210", "A301", "D310", "D301", "A800", "D800" };
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			foreach (string protocol in protocols)
			{
				writer.Write((byte)protocol[0]);
				writer.Write(ushort.Parse(protocol.Substring(1), CultureInfo.InvariantCulture));
			}
			return stream.ToArray();
		}

		/// <summary>
		/// D800 for the current time and the position moved since the start.
		/// </summary>
		private byte[] PvtData()
		{
			DateTime now = DateTime.UtcNow;
			double seconds = (now - m_start).TotalSeconds;
			double lat = m_lat + m_north * seconds / EarthRadius * 180 / Math.PI;
			double lon = m_lon + m_east * seconds / (EarthRadius * Math.Cos(lat * Math.PI / 180)) * 180 / Math.PI;
			// GPS time is ahead of UTC by the leap seconds. Weeks start on Sunday 00:00, as
			// 1989-12-31 does, so the host's 1989-12-31 + wn_days + (tow - leap) gives now.
			TimeSpan gpsTime = now.AddSeconds(LeapSeconds) - new DateTime(1989, 12, 31);
			uint weekDays = (uint)gpsTime.TotalDays / 7 * 7;
			double tow = gpsTime.TotalSeconds - weekDays * 86400.0;

			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write((float)m_alt);				// alt @0 (msl_hght 0, so alt + msl_hght is ALT)
			writer.Write(5f);						// epe @4
			writer.Write(4f);						// eph @8
			writer.Write(3f);						// epv @12
			writer.Write((ushort)3);				// fix @16: 3D
			writer.Write(tow);						// tow @18
			writer.Write(lat * Math.PI / 180);		// lat @26
			writer.Write(lon * Math.PI / 180);		// lon @34
			writer.Write((float)m_east);			// v_east @42
			writer.Write((float)m_north);			// v_north @46
			writer.Write(0f);						// v_up @50
			writer.Write(0f);						// msl_hght @54
			writer.Write(LeapSeconds);				// leap_scnds @58
			writer.Write(weekDays);					// wn_days @60
			return stream.ToArray();
		}

		/// <summary>
		/// Sends a packet and waits for the host's ACK, sending it again on a NAK or no answer.
		/// Returns whether it was acknowledged.
		/// </summary>
		private bool Send(byte id, byte[] data)
		{
			for (int i = 0; i < SendTries && !m_off; i++)
			{
				Packet sent = new Packet(id, data);
				lock (m_waiting)
				{
					m_waiting.Add(sent);
				}
				WriteFrame(id, data);
				DateTime deadline = DateTime.UtcNow.AddMilliseconds(AckTimeoutMsecs);
				lock (m_waiting)
				{
					int left;
					while (sent.Answer == 0 && (left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds) > 0)
					{
						Monitor.Wait(m_waiting, left);
					}
					m_waiting.Remove(sent);
				}
				if (sent.Answer == Ack)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Frames a packet: DLE id size data checksum DLE ETX, with DLE doubled in size, data and
		/// checksum; the checksum is the two's complement of the byte sum of id, size and data.
		/// </summary>
		private void WriteFrame(byte id, byte[] data)
		{
			List<byte> frame = new List<byte>();
			frame.Add(DLE);
			frame.Add(id);
			byte sum = (byte)(id + data.Length);
			AddStuffed(frame, (byte)data.Length);
			foreach (byte b in data)
			{
				AddStuffed(frame, b);
				sum += b;
			}
			AddStuffed(frame, (byte)-sum);
			frame.Add(DLE);
			frame.Add(ETX);
			lock (m_writeLock)
			{
				m_pty.Write(frame.ToArray());
			}
		}

		private static void AddStuffed(List<byte> frame, byte b)
		{
			frame.Add(b);
			if (b == DLE)
			{
				frame.Add(DLE);
			}
		}

		private byte ReadByte()
		{
			if (m_readPos == m_readCount)
			{
				m_readCount = m_pty.Read(m_readBuffer);
				m_readPos = 0;
			}
			return m_readBuffer[m_readPos++];
		}

		/// <summary>
		/// Reads a byte of size, data or checksum, undoing the DLE doubling; -1 when a DLE is not
		/// doubled (the frame was broken off).
		/// </summary>
		private int ReadStuffed()
		{
			byte b = ReadByte();
			if (b == DLE && ReadByte() != DLE)
			{
				return -1;
			}
			return b;
		}
	}
}
