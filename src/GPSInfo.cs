namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Contains information about the GPS
	/// </summary>
	public class GPSInfo
	{
		// Members
		private int m_ProductID;
		private int m_SoftwareVersion;
		private string m_ProductDescription;

		// Constructor
		public GPSInfo( int ProductID, int SoftwareVersion,
			string ProductDescription )
		{
			// Save values
			m_ProductID = ProductID;
			// The values are stored as passed, with no range check; ProductDescription may be
			// null.
			m_SoftwareVersion = SoftwareVersion;
			m_ProductDescription = ProductDescription;
		}

		//Properties to access members of GPSInfo class encapsulated
		public int ProductID
		{
			get
			{
				return m_ProductID;
			}
		}
		public int SoftwareVersion
		{
			get
			{
				return m_SoftwareVersion;
			}
		}
		public string ProductDescription
		{
			get
			{
				return m_ProductDescription;
			}
		}
	}
}
