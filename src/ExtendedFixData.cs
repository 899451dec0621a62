using System;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Contains data related to DOP, creation time of the fix, and accuracy 
	/// of the fix.
	/// </summary>
	public class ExtendedFixData
	{
		/// <summary>
		/// Fix mode, free enum values.
		/// </summary>
		public enum FixModeValue
		{
			/// <summary>
			/// These numeric values must stay fixed because fix modes are compared and stored by
			/// their number.
			/// </summary>
			Fix_Unusable = 0,
			Fix_Invalid = 1,
			Fix_2D = 2,
			Fix_3D = 3,
			Fix_2D_diff = 4,
			Fix_3D_diff = 5,
			Fix_Estimated = 6
		};

		/// <summary>
		/// Fix_Invalid is the state until a fix is reported.
		/// </summary>
		public FixModeValue FixMode = FixModeValue.Fix_Invalid;
		public int NumSatellitesInView;
		/// <summary>
		/// EstimatedPositionError includes the Earth ellipsoid's horizontal and
		/// altitude non-uniformity.
		/// </summary>
		public double EstimatedPositionError = GPSToolKit.DATA_NOT_VALID;
		/// <summary>
		/// See description for EstimatedPositionError.
		/// </summary>
		public double EstimatedHorizontalError = GPSToolKit.DATA_NOT_VALID;
		/// <summary>
		/// See description for EstimatedPositionError.
		/// </summary>
		public double EstimatedVerticalError = GPSToolKit.DATA_NOT_VALID;
		/// <summary>
		/// HDOP with respect to EstimatedHorizontalError.  HDOP not Hatt as stated in the GPSman.
		/// </summary>
		public double HDOP = GPSToolKit.DATA_NOT_VALID;
		/// <summary>
		/// PDOP with respect to EstimatedPositionError.
		/// </summary>
		public double PDOP = GPSToolKit.DATA_NOT_VALID;
		/// <summary>
		/// VDOP directly linked to VVWK 0x31 packet only.
		/// </summary>
		public double VDOP = GPSToolKit.DATA_NOT_VALID;
		/// <summary>
		/// Magnetic variation has the ability to turn an observed heading into a true heading.
		/// </summary>
		public Angle MagneticVariation = new Angle();
		/// <summary>
		/// Geoid height above the WGS 84 datum ellipsoid.
		/// </summary>
		public Altitude GeoidHeightAboveWGS84 = new Altitude();
		/// <summary>
		/// Time since last DGPS update.
		/// </summary>
		public TimeSpan TimeSinceLastDGPSUpdate = new TimeSpan();
		/// <summary>
		/// ID of the reference station used for DGPS.  This is not normally
		/// available on devices from Garmin.
		/// </summary>
		public int DGPSRefStationID = GPSToolKit.DATA_NOT_VALID;
	}
}
