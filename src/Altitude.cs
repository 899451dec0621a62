namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Altitude.
	/// </summary>
	public class Altitude : LinearMeasurement
	{
		#region Constructors
		public Altitude()
		{
		}

		/// <summary>
		/// The parameter is a height in metres.
		/// </summary>
		public Altitude(double meters)
		{
			this.Meters = meters;
		}
		#endregion
	}
}
