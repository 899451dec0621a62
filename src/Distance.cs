namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Distance.
	/// </summary>
	public class Distance : LinearMeasurement
	{
		/// <summary>
		/// Leaves the distance invalid.
		/// </summary>
		public Distance()
		{
		}

		public Distance(double DistanceInMeters) : base()
        {
            this.Meters = DistanceInMeters;
		}
	}
}
