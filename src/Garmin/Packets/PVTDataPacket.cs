namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// Summary description for PVTDataPacket.
	/// </summary>
	internal class PVTDataPacket : GarminPacket
	{
        /// <summary>
        /// Stores only the data portion of the packet; no fields are decoded here.
        /// </summary>
        public PVTDataPacket(byte[] packet)
		{
			SetRawData(packet);
		}
	}
}
