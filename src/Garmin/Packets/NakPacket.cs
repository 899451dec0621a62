namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// Summary description for NakPacket.
	/// </summary>
	internal class NakPacket : GarminPacket
	{
		public byte NakPacketID;

		public NakPacket()
		{
		}

		public override byte PacketID
		{
			get
			{
				// 0x15 nak
				return 0x15;
			}
		}
	}
}
