using System;
using System.Threading;
using PelnoTia.GPSToolKit.Garmin.Exceptions;
using PelnoTia.GPSToolKit.Serial;

namespace PelnoTia.GPSToolKit.Garmin.LinkProtocol.PhysicalProtocol
{
	/// <summary>
	/// GarminSerial.  This class incorporates functionality common to all
	/// levels of the Garmin Protocol (from Physical Protocol through Application).
	/// 
	/// The main job of the GarminSerial class is to monitor the serial port
	/// for incoming data.
	/// 
	/// Since raw packets are received at the physical protocol level,
	/// and passed on to higher levels from there, GarminSerial monitoring
	/// the port keeps track of packets regardless of the current level
	/// of communications.
	/// </summary>
	internal class GarminSerial
	{
		internal SerialPort SerialPort;

		public class OnRawPacketReceivedEventArgs
		{
			public byte[] RawPacket;

			public OnRawPacketReceivedEventArgs(byte[] p)
			{
				this.RawPacket = p;
			}
		}

		public delegate void OnRawPacketReceivedHandler(object sender, OnRawPacketReceivedEventArgs e);
		public event OnRawPacketReceivedHandler OnRawPacketReceived;

		/// <summary>
		/// Serialises packet reads, so two data events cannot interleave bytes from one packet.
		/// </summary>
		private Mutex DataReceivedMutex = new Mutex();
		
		public GarminSerial() : base()
		{
			SerialPort = new SerialPort();
			SerialPort.DataReceived += new EventHandler(OnDataReceived);
		}

		//OnDataReceived
		private  void OnDataReceived(object sender, System.EventArgs e)
		{
			try
			{
				byte [] TempBytes = null;
				// Drains every complete packet queued before returning, since one event may cover
				// several packets.
				while (SerialPort.BytesUsedRQ() > 0)
				{
					TempBytes = ReadPacket();
					if (OnRawPacketReceived != null)
						OnRawPacketReceived(this, new OnRawPacketReceivedEventArgs(TempBytes));
				}
			}
			catch(Exception ex)
			{
				// An empty queue just ends the loop; any other failure discards the receive queue
				// to regain framing.
				if (ex.GetType() != typeof(NoDataInReceiveQueueException))
					SerialPort.ClearRQ();
			}
		}

		//ReadPacket
		private byte [] ReadPacket()
		{
			try
			{
				DataReceivedMutex.WaitOne();

				// Reads the DLE start byte, the ID and the size: 3 bytes, 500 ms timeout.
				byte[] TempBytes = SerialPort.ReadBinary(3, 500); //should block when data isn't there...
				
				// A packet must begin with DLE.
				if ((TempBytes.Length == 0) || (TempBytes[0] != PhysicalProto.DLE))
				{
					if (TempBytes.Length == 0)
						throw(new PelnoTia.GPSToolKit.Garmin.Exceptions.NoDataInReceiveQueueException());
					else
						throw(new PelnoTia.GPSToolKit.Garmin.Exceptions.InvalidPacketException());
				}

				// The size byte counts payload only; the fixed fields are added to get the full
				// frame length.
				int PacketLength = TempBytes[2];

				byte [] Packet = new byte[PacketLength + PhysicalProto.FIXED_PACKET_FIELDS_LEN];
				TempBytes.CopyTo(Packet, 0);

				int  index = 2;
				bool LastByteWasADLE = false;
				
				// Starts with index at the size byte; each stored byte goes into the slot after
				// it.
				while(index < Packet.Length - 1)
				{
					TempBytes = SerialPort.ReadBinary(1, 500);
					if (TempBytes.Length != 1)
						throw(new PelnoTia.GPSToolKit.Garmin.Exceptions.InvalidPacketException());

					/*If the last character we receieved was a DLE, then 
					according to the protocol we should have this character
					escaped.  Therefore, if it isn't escaped, then our packet
					is prematuraly terminated.  Note that indexing Packet[index]
					requires that the array size is at least index+1.
					Also, we don't worry about an escaped DLE--we just save it.*/
					if(index < (Packet.Length - 2) && TempBytes[0] == PhysicalProto.DLE && Packet[index] == PhysicalProto.DLE)
					//if we get here a *second* time, we shouldn't worry because it's an escaped
					//DLE (We wouldn't if the second one would make the packet too long)
					{
						// The second DLE of a stuffed pair is stored, so the data keeps one DLE
						// for each doubled pair.
						if(LastByteWasADLE)
						{
							LastByteWasADLE = false;
							//don't increment index because we have something else to do in a second.
						}
						else
						{
							LastByteWasADLE = true;
							// The first DLE is held back until the next byte shows whether it was
							// stuffed.
							continue;
						}
					}

					Packet[++index] = TempBytes[0];
					
					LastByteWasADLE = false;
				}
				
				// A valid frame ends with DLE then ETX; anything else means a lost or extra byte.
				if (Packet[Packet.Length - 2] != PhysicalProto.DLE || Packet[Packet.Length - 1] != PhysicalProto.ETX)
					throw(new PelnoTia.GPSToolKit.Garmin.Exceptions.InvalidPacketException());

				return Packet;
			}
			finally
			{
				// Released even on failure, so a bad packet does not block the next read.
				DataReceivedMutex.ReleaseMutex();
			}
		}
		
		//SendPacket
		public void SendPacket(byte [] GarminPacket)
		{
			SerialPort.WriteBinary(GarminPacket);
		}
	}
}
