namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Satellite.
	/// </summary>
	public class Satellite
	{
		#region Constructors
		
		/// <summary>
		/// Initializes a new instance of the satellite class.
		/// </summary>
		/// <param name="newID">The Satellite's PID</param>
		public Satellite(short newID)
		{
		}

		/// <summary>
		/// Initializes a new instance of the satellite class.
		/// </summary>
		/// <param name="newID">The satellite's PID.</param>
		/// <param name="reference">A boolean value indicating whether the satellite is being used in the fix.</param>
		public Satellite(short newID, bool reference)
		{
		}


		/// <summary>
		/// The elevation and azimuth given here as shorts are whole values. The overload below
		/// takes them as Angle objects.
		/// </summary>
		public Satellite(
			short newID,
			short newElevation,
			short newAzimuth,
			short newSignalToNoiseRatio)
		{
		}

		public Satellite(
			short newID,
			Angle newElevation,
			Angle newAzimuth,
			short newSignalToNoiseRatio)
		{
		}

		#endregion
	}
}
