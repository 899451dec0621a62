using PelnoTia.GPSToolKit.Garmin.Packets;

namespace PelnoTia.GPSToolKit.Garmin
{
	/// <summary>
	/// The identity a device reports in its product data.
	/// </summary>
	internal class GarminDeviceInfo
	{
		private int m_ProductID;
		private int m_SoftwareVersion;
		private string m_ProductDescription;

		public GarminDeviceInfo( ProductDataPacket packet )
		{
			m_ProductID = packet.ProductID;
			m_SoftwareVersion = packet.SoftwareVersion;
			m_ProductDescription = packet.ProductDescription;
		}

		/// <summary>
		/// The identity as the public GPSInfo.
		/// </summary>
		public GPSInfo ToGPSInfo()
		{
			return new GPSInfo( m_ProductID, m_SoftwareVersion, m_ProductDescription );
		}
	}
}
