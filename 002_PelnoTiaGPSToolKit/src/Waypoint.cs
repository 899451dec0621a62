/*
 * Waypoint offers constructor overloads taking an ID name alone or with a location, given as a
 * Position or as latitude and longitude degrees, optionally followed by Altitude, Time and a
 * comment.
 */
namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Waypoint.
	/// </summary>
	public class Waypoint
	{

		#region Constructors
		public Waypoint()
		{
		}

		public Waypoint(
			string IDName,
			Position position,
			Altitude altitude,
			Time time,
			string comment)
		{
		}

		public Waypoint(string IDName)
		{
		}

		public Waypoint(string IDName,
			Position position)
		{
		}

		/// <summary>
		/// The location is passed as raw degrees rather than a Position.
		/// </summary>
		public Waypoint(string IDName,
			double latDegrees,
			double lonDegrees)
		{
		}

		public Waypoint(string IDName,
			Position position,
			Altitude altitude,
			Time time)
		{
		}

		public Waypoint(string IDName,
			double latDegrees,
			double lonDegrees,
			Altitude altitude,
			Time time)
		{
		}

		public Waypoint(string IDName,
			double latDegrees,
			double lonDegrees,
			Altitude altitude,
			Time time,
			string comment)
		{
		}
		#endregion
	}
}
