using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace PelnoTia.GPSToolKit.Tests
{
	/// <summary>
	/// A Garmin receiver played by the test on the master side of a pseudo-terminal, for the data
	/// formats the stand-in receiver does not list. It ACKs every packet, answers the product
	/// request with the given protocol array, keeps what the host sends and answers each track
	/// download with Records, the given packets and Xfer_Cmplt.
	/// </summary>
	internal sealed class ScriptedGarmin : IDisposable
	{
		private const byte DLE = 16, ACK = 6, NAK = 21, COMMAND_DATA = 10, XFER_CMPLT = 12, RECORDS = 27;
		private const byte PROTOCOL_ARRAY = 253, PRODUCT_RQST = 254, PRODUCT_DATA = 255;
		private const ushort TRANSFER_TRK = 6;

		private LinkTestPty m_Pty = new LinkTestPty();
		private string[] m_Protocols;
		private Thread m_Thread;
		private volatile bool m_Stop;

		/// <summary>
		/// The packets the host sent, as id and data, in their order; lock it to read.
		/// </summary>
		public List<KeyValuePair<byte, byte[]>> Received = new List<KeyValuePair<byte, byte[]>>();

		/// <summary>
		/// The packets, as id and data, that a track download sends between Records and
		/// Xfer_Cmplt.
		/// </summary>
		public List<KeyValuePair<byte, byte[]>> TrackDownload = new List<KeyValuePair<byte, byte[]>>();

		public ScriptedGarmin(params string[] protocols)
		{
			m_Protocols = protocols;
			m_Thread = new Thread(Serve);
			m_Thread.IsBackground = true;
			m_Thread.Start();
		}

		/// <summary>
		/// The port name to open.
		/// </summary>
		public string Port
		{
			get { return m_Pty.SlavePath; }
		}

		private void Serve()
		{
			while (!m_Stop)
			{
				byte[] frame = m_Pty.ReadFrame();
				if (frame.Length < 6 || frame[frame.Length - 2] != DLE)
					continue;
				// Size, data and checksum, with the doubled DLEs undone.
				List<byte> body = new List<byte>();
				for (int i = 2; i < frame.Length - 2; i++)
				{
					body.Add(frame[i]);
					if (frame[i] == DLE)
						i++;
				}
				byte id = frame[1];
				byte[] data = body.GetRange(1, body[0]).ToArray();
				if (id == ACK || id == NAK)
					continue;
				lock (Received)
				{
					Received.Add(new KeyValuePair<byte, byte[]>(id, data));
				}
				Send(ACK, new byte[] { id, 0 });
				if (id == PRODUCT_RQST)
				{
					Send(PRODUCT_DATA, new byte[] { 1, 0, 1, 0, 0 });
					MemoryStream protocols = new MemoryStream();
					foreach (string protocol in m_Protocols)
					{
						protocols.WriteByte((byte)protocol[0]);
						protocols.Write(BitConverter.GetBytes(ushort.Parse(protocol.Substring(1))), 0, 2);
					}
					Send(PROTOCOL_ARRAY, protocols.ToArray());
				}
				else if (id == COMMAND_DATA && BitConverter.ToUInt16(data, 0) == TRANSFER_TRK)
				{
					Send(RECORDS, BitConverter.GetBytes((ushort)TrackDownload.Count));
					foreach (KeyValuePair<byte, byte[]> packet in TrackDownload)
						Send(packet.Key, packet.Value);
					Send(XFER_CMPLT, BitConverter.GetBytes(TRANSFER_TRK));
				}
			}
		}

		private void Send(byte id, byte[] data)
		{
			m_Pty.Write(GarminLinkTests.Frame(id, data));
		}

		public void Dispose()
		{
			m_Stop = true;
			m_Thread.Join();
			m_Pty.Dispose();
		}
	}
}
