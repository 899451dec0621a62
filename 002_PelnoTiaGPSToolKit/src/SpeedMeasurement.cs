namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for SpeedMeasurement.
	/// </summary>
	public abstract class SpeedMeasurement
	{
		/// <summary>
		/// Stored in kilometres per hour; the other units are derived from this value on every
		/// read.
		/// </summary>
		private double _KPH;

		public SpeedMeasurement()
		{
		}

		#region Properties

		/// <summary>
		/// Returns the measured speed in KPH.
		/// </summary>
		public double ValueInKPH
		{
			get { return(_KPH); }
		}

		/// <summary>
		/// Sets the measured speed in KPH.
		/// </summary>
		protected double KPH
		{
			set { _KPH = value; }
		}

		/// <summary>
		/// Returns the measured speed in statute miles per hour.
		/// </summary>
		public double ValueInMPH
		{
			// One kph is 0.62137 mph, so 100 kph reads as 62.137 mph.
			get { return(_KPH * .62137); }
		}

		/// <summary>
		/// Returns the measured speed in knots.
		/// </summary>
		public double ValueInKnots
		{
			// One knot is 1.852 kph, so 18.52 kph reads as 10 knots.
			get { return(_KPH / 1.852); }
		}

		/// <summary>
		/// Returns true if the value of the speed is valid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				// Zero counts as valid, so a stationary receiver is not flagged. Any negative
				// value, and NaN, reads as invalid.
				if(_KPH >= 0) return(true);
				return(false);
			}
		}

		#endregion
	}
}
