using System;
using System.Collections.Generic;
using System.Threading;
using PelnoTia.GPSToolKit.Garmin.Exceptions;
using PelnoTia.GPSToolKit.Garmin.Packets;
using PelnoTia.GPSToolKit.Garmin.LinkProtocol.PhysicalProtocol;

namespace PelnoTia.GPSToolKit.Garmin.LinkProtocol
{
	/// <summary>
	/// The L001 link protocol over GarminSerial: frames and DLE-stuffs outgoing packets and waits
	/// for their ACK, and checks, acknowledges and types incoming ones.
	/// </summary>
	internal class Link
	{
		private const byte ACK = 6;
		private const byte NAK = 21;

		/// <summary>
		/// How often the two-argument SendPacket resends a packet the device NAKs.
		/// </summary>
		private const int DefaultResends = 3;

		/// <summary>
		/// The port reader whose frames this link receives.
		/// </summary>
		public GarminSerial m_GarminSerial;

		/// <summary>
		/// Handler of OnPacketReceived.
		/// </summary>
		public delegate void OnPacketReceivedHandler(object sender, OnPacketReceivedEventArgs e);

		/// <summary>
		/// A packet received from the device, as its packet class.
		/// </summary>
		public class OnPacketReceivedEventArgs
		{
			public GarminPacket Packet;

			public OnPacketReceivedEventArgs(GarminPacket p)
			{
				this.Packet = p;
			}
		}

		/// <summary>
		/// Raised on the port's reader thread for every good packet of a known id, after it was
		/// ACKed. ACK and NAK packets are not passed on.
		/// </summary>
		public event OnPacketReceivedHandler OnPacketReceived;

		/// <summary>
		/// One packet waits for its answer at a time, as the protocol requires.
		/// </summary>
		private object m_SendLock = new object();

		/// <summary>
		/// Keeps the ACKs written by the reader thread from interleaving with a frame being sent.
		/// </summary>
		private object m_WriteLock = new object();

		/// <summary>
		/// Guards m_AwaitedID and m_Reply, and is pulsed when the awaited answer comes.
		/// </summary>
		private object m_ReplyLock = new object();

		/// <summary>
		/// The id of the packet waiting for its ACK or NAK; -1 when none waits.
		/// </summary>
		private int m_AwaitedID = -1;

		/// <summary>
		/// ACK or NAK once the awaited answer came; 0 before.
		/// </summary>
		private byte m_Reply;

		public Link()
		{
			m_GarminSerial = new GarminSerial();
			m_GarminSerial.OnRawPacketReceived += new GarminSerial.OnRawPacketReceivedHandler(OnRawPacketReceived);
		}

		/// <summary>
		/// Sends the packet and waits up to timeoutMs for its answer, resending it up to three times
		/// when the device NAKs it (a fourth NAK throws NAKReceivedException). Returns true when the device ACKed the packet's id, false when no
		/// answer came in time; a timeout of 0 sends without waiting and returns false.
		/// </summary>
		public bool SendPacket(GarminPacket packet, int timeoutMs)
		{
			return SendPacket(packet, timeoutMs, DefaultResends);
		}

		/// <summary>
		/// Sends the packet and waits up to timeoutMs (for each sending) for its answer. Returns true
		/// when the device ACKed the packet's id, false when no answer came in time; a timeout of 0
		/// sends without waiting and returns false.
		/// </summary>
		/// <param name="packet">The packet; its RawData is the data to send.</param>
		/// <param name="timeoutMs">How long to wait for the answer to each sending.</param>
		/// <param name="resends">How many times the packet is sent again after a NAK; a NAK
		/// beyond these throws NAKReceivedException.</param>
		public bool SendPacket(GarminPacket packet, int timeoutMs, int resends)
		{
			if (packet.RawData == null)
			{
				throw new NoDataToSendException();
			}

			byte id = packet.PacketID;
			byte[] frame = MakeFrame(id, packet.RawData);

			lock (m_SendLock)
			{
				for (int sent = 0; ; sent++)
				{
					lock (m_ReplyLock)
					{
						m_AwaitedID = (timeoutMs == 0) ? -1 : id;
						m_Reply = 0;
					}

					Write(frame);

					if (timeoutMs == 0)
					{
						return false;
					}

					byte reply;
					lock (m_ReplyLock)
					{
						int deadline = Environment.TickCount + timeoutMs;
						int remaining = timeoutMs;
						while (m_Reply == 0 && remaining > 0)
						{
							Monitor.Wait(m_ReplyLock, remaining);
							remaining = deadline - Environment.TickCount;
						}
						reply = m_Reply;
						m_AwaitedID = -1;
					}

					if (reply == ACK)
					{
						return true;
					}
					if (reply == 0)
					{
						return false;
					}
					if (sent == resends)
					{
						throw new NAKReceivedException();
					}
				}
			}
		}

		/// <summary>
		/// Checks, answers and passes on one frame read by GarminSerial: DLE, id, size, data,
		/// checksum, DLE, ETX with the stuffing already removed.
		/// </summary>
		private void OnRawPacketReceived(object sender, GarminSerial.OnRawPacketReceivedEventArgs e)
		{
			byte[] frame = e.RawPacket;
			byte id = frame[1];

			try
			{
				CheckChecksum(frame);
			}
			catch (InvalidChecksumException)
			{
				// The device resends a packet that it sees NAKed.
				Write(MakeFrame(NAK, new byte[] { id, 0 }));
				return;
			}

			if (id == ACK || id == NAK)
			{
				// Their first data byte is the id of the packet they answer.
				lock (m_ReplyLock)
				{
					if (frame[3] == m_AwaitedID)
					{
						m_Reply = id;
						Monitor.PulseAll(m_ReplyLock);
					}
				}
				return;
			}

			AckPacket ack = new AckPacket(id);
			Write(MakeFrame(ack.PacketID, ack.RawData));

			GarminPacket packet = PacketIDTable.CreatePacket(frame);
			if (packet != null && OnPacketReceived != null)
			{
				OnPacketReceived(this, new OnPacketReceivedEventArgs(packet));
			}
		}

		/// <summary>
		/// Throws InvalidChecksumException unless id, size, data and checksum add up to 0 (mod 256).
		/// </summary>
		private static void CheckChecksum(byte[] frame)
		{
			int sum = 0;
			for (int i = 1; i < frame.Length - 2; i++)
			{
				sum += frame[i];
			}
			if ((sum & 0xFF) != 0)
			{
				throw new InvalidChecksumException();
			}
		}

		/// <summary>
		/// Builds the frame DLE, id, size, data, checksum, DLE, ETX, with every size, data and
		/// checksum byte equal to DLE sent twice.
		/// </summary>
		private static byte[] MakeFrame(byte id, byte[] data)
		{
			// The size goes in one byte.
			if (data.Length > 255)
			{
				throw new InvalidPacketLengthException();
			}

			List<byte> frame = new List<byte>(data.Length * 2 + PhysicalProto.FIXED_PACKET_FIELDS_LEN);
			int sum = id + data.Length;

			frame.Add(PhysicalProto.DLE);
			frame.Add(id);
			AddStuffed(frame, (byte)data.Length);
			foreach (byte b in data)
			{
				AddStuffed(frame, b);
				sum += b;
			}
			// Two's complement of the byte sum.
			AddStuffed(frame, (byte)(-sum));
			frame.Add(PhysicalProto.DLE);
			frame.Add(PhysicalProto.ETX);

			return frame.ToArray();
		}

		private static void AddStuffed(List<byte> frame, byte b)
		{
			frame.Add(b);
			if (b == PhysicalProto.DLE)
			{
				frame.Add(b);
			}
		}

		private void Write(byte[] frame)
		{
			lock (m_WriteLock)
			{
				m_GarminSerial.SendPacket(frame);
			}
		}
	}
}
