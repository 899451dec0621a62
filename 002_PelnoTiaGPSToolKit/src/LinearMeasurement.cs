namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for LinearMeasurement.
	/// </summary>
	public abstract class LinearMeasurement
	{
		/// <summary>
		/// Stored in metres; every other unit is derived from this value on each read.
		/// </summary>
		private double inMeters;

		public LinearMeasurement()
		{
		}

		#region Properties

		/// <summary>
		/// Returns the measured distance in meters.
		/// </summary>
		public double ValueInMeters
		{
			get { return(inMeters); }
		}

		/// <summary>
		/// Sets the measured distance in meters.
		/// </summary>
		protected double Meters
		{
			set { inMeters = value; }
		}

		/// <summary>
		/// Returns the measured distance in kilometers.
		/// </summary>
		public double ValueInKilometers
		{
			// For example, 2500 m reads as 2.5 km.
			get { return(inMeters / 1000); }
		}

		/// <summary>
		/// Returns the measured distance in feet.
		/// </summary>
		public double ValueInFeet
		{
			// For example, 1000 m reads as about 3280.84 ft.
			get { return(inMeters * 3.2808399); }
		}

		/// <summary>
		/// Returns the measured distance in miles.
		/// </summary>
		public double ValueInMiles
		{
			// For example, 1609.344 m reads as about 1.0 mile.
			get { return(inMeters * .000621371192); }
		}

		/// <summary>
		/// Returns the measured distance in nautical miles.
		/// </summary>
		public double ValueInNauticalMiles
		{
			// For example, 1852 m reads as about 1.0 nautical mile.
			get { return(inMeters * .000539956803); }
		}

		/// <summary>
		/// Returns true if the value of the distance is valid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				// Zero is valid. Negative values and NaN read as invalid.
				if(inMeters >= 0) return(true);
				return(false);
			}
		}

		#endregion


	}
}
