using System;

namespace PelnoTia.GPSToolKit
{
	#region Speed
	/// <summary>
	/// Speed measurement
	/// </summary>
	public class Speed : SpeedMeasurement
	{
		
		/// <summary>Create Speed from default value</summary>
		/// <remarks>Speed stored as 0 kph</remarks>
		public Speed() 
		{
		}

		/// <summary>Create Speed from kilometers per hour</summary>
		public Speed(double SpeedInKPH)
		{
			// Value is held in kilometres per hour; the default constructor leaves it at 0.
			KPH = SpeedInKPH;
		}
	}
	#endregion
}
