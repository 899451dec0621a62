using PelnoTia.GPSToolKit.Garmin.Packets;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// Summary description for GarminPacket.
	/// </summary>
	internal class GarminPacket
	{
		public byte[] RawData;

		//This is the ID of the packet
        public virtual byte PacketID
		{
			get
			{
				return PacketIDTable.GetPacketID( this.GetType() );
			}
		}  

		public GarminPacket()
		{
		}

		/// <summary>
		/// Layout: byte 2 is the data length and data begins at byte 3. A length byte larger than
		/// the bytes actually present makes the copy throw.
		/// </summary>
		public void SetRawData( byte[] RawPacket )
		{
			// RawPacket includes things like packetid, and length.  We only want
			// RawData to contain the actual data portion of the packet, so we will
			// strip the extra stuff out.
			
			// The length of the data in the packet is at offset 2
			int Length = RawPacket[2];
			
			// The length comes from a single byte, so RawData is never longer than 255 bytes.
			RawData = new byte[Length];
			
			//real data in packet starts at offset 3
			for (int i=0;i< Length;i++ )
			{
				RawData[i] = RawPacket[i+3];
			}
			
		}
	}
}
