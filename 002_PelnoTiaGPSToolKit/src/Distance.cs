namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Distance.
	/// </summary>
	public class Distance : LinearMeasurement
	{
		#region Constructors

		public Distance()
		{
		}

		/// <summary>
		/// The parameter is a length in metres.
		/// </summary>
		public Distance(double meters)
		{
		}
		#endregion
	}
}
