namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for TrackPoint.
	/// </summary>
	public class TrackPoint : Waypoint
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance a TrackPoint.
		/// </summary>
		/// <param name="waypoint">a Waypoint to facilitate conversion to a TrackPoint.</param>
		public TrackPoint(Waypoint waypoint)
		{
		}

		/// <summary>
		/// Initializes a new instance of Track Point.
		/// </summary>
		/// <param name="latDegrees">The point's latitude</param>
		/// <param name="lonDegrees">The point's longitude</param>
		/// <param name="necessary">A boolean indicating whether or not this point is required</param>
		public TrackPoint(double latDegrees, double lonDegrees, bool necessary)
		{
		}
		#endregion
	}
}
