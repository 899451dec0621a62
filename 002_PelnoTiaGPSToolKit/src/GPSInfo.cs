using System;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for GPSInfo.
	/// </summary>
	public class GPSInfo
	{
		/// <summary>
		/// productId, softwareVersion and productDescription map to the three read-only properties
		/// below.
		/// </summary>
		public GPSInfo(int productId, int softwareVersion, string productDescription)
		{
		}

		/// <summary>
		/// The GPS's product ID
		/// </summary>
		public int ProductID
		{
			// This always returns 0.
			get { return 0; }
		}

		/// <summary>
		/// The productDescription of the GPS
		/// </summary>
		public string ProductDescription
		{
			// This always returns an empty string.
			get { return String.Empty;}
		}

		/// <summary>
		/// The GPS's software version
		/// </summary>
		public int SoftwareVersion
		{
			// This always returns 0.
			get { return 0; }

		}
	}
}
