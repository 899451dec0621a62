namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Track.
	/// </summary>
	public class Track
	{
		#region Constructors
		public Track()
		{
		}

		public Track(string IDName)
		{
		}

		/// <summary>
		/// The points are supplied as a TrackPointCollection.
		/// </summary>
		public Track(string IDName, Collections.TrackPointCollection trackPoints)
		{
		}
		#endregion
	}
}
