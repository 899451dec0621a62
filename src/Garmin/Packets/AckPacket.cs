/*
 * Acknowledgement packet with a fixed ID of 6. When built for sending, its two data bytes are the
 * acknowledged packet's ID followed by zero.
 */
namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// Summary description for AckPacket.
	/// </summary>
	internal class AckPacket : GarminPacket
	{
		public AckPacket( byte[] packet )
		{
			SetRawData( packet );
		}

		public AckPacket( byte AckPacketID )
		{
			RawData = new byte[2];
			RawData[0] = AckPacketID;
			RawData[1] = 0;
		}

		public byte AckPacketID
		{
			get
			{
				return RawData[0];
			}
		}

		public override byte PacketID
		{
			get
			{
				return 6;
			}
		}
	}
}
