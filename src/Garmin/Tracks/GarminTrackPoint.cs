using PelnoTia.GPSToolKit.NMEA;
using PelnoTia.GPSToolKit;

namespace PelnoTia.GPSToolKit.Garmin.Tracks
{
	/// <summary>
	/// Summary description for GarminTrackPoint.
	/// </summary>
	internal abstract class GarminTrackPoint
	{
		#region private members
		/// <summary>
		/// Shared fields for device track points. The altitude and depth fields use UNKNOWN_VALUE
		/// to mean not set.
		/// </summary>
		protected GarminPosition m_Position;
		
		/// <summary>
		/// Garmin's internal date/time format
		/// </summary>
		protected uint m_GarminTime;
		
		protected bool m_NewTrackSegment;

        /// <summary>
		/// Holds the raw data packet that this object was created from
		/// </summary>
		public byte[] RawData;

		/// <summary>
		/// Marker for an unset float. Exact equality is avoided and a tolerance is used instead.
		/// </summary>
		protected const float UNKNOWN_VALUE = 1.0E+25f;
		protected const float FLOAT_COMPARISON_TOLERANCE = 1.0E-20f;
		#endregion

		/// <summary>
        /// return the values for the trackpoint in the standard GPSToolKit.TrackPoint
        /// format.  
        /// </summary>
        /// <returns>returns a GPSToolKit.TrackPoint object</returns>
        public abstract TrackPoint ToTrackPoint();
	} //end class GarminTrackPoint
}
