namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// Asks the device for its product data and protocol array.
	/// </summary>
	internal class ProductRequestPacket : GarminPacket
	{
		/// <summary>
		/// The request carries no data.
		/// </summary>
		public ProductRequestPacket()
		{
			RawData = new byte[0];
		}
	}
}
