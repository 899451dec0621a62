namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Speed.
	/// </summary>
	public class Speed : SpeedMeasurement
	{
		public Speed()
		{
		}

		/// <summary>
		/// Initializes a new instance of the Speed class
		/// </summary>
		/// <param name="kph">The instance will be initialized with the to this speed in kph value</param>
		public Speed(double kph)
		{
		}
	}
}
