namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// One satellite's status. SNR starts as DATA_NOT_VALID until a value is given.
	/// </summary>
	public class Satellite
	{
		/// <summary>
		/// This is the pseudo-random number of the satellite.
		/// Available PRNs are 1 through 32
		/// </summary>
		public short PRN;

		/// <summary>
		/// Elevation is satellite elevation in degrees where
		/// 0-90 degrees are above the horizon, and 0 to -90 degrees are below the horizon
		/// </summary>
		public Angle Elevation;

		/// <summary>
		/// Azimuth is the azimuth, in degrees ranging from 0-359 degrees,
		/// where 0 degrees is true north.
		/// </summary>
		public Angle Azimuth;

		/// <summary>
		/// Value in dBHz from 0 to 99, 0 means there is no signal to noise ratio.  This means 
		/// that the satellite is currently not being tracked by the GPS device 
		/// </summary>
		public short SNR = GPSToolKit.DATA_NOT_VALID;

		/// <summary>
		/// Set from fix data; it is kept separately from the signal data when satellite status is
		/// merged.
		/// </summary>
		public bool UsedInFix;

		/// <summary>
		/// Elevation and azimuth start as empty Angle objects, and SNR keeps its invalid default.
		/// </summary>
		public Satellite( short PRN )
		{
			this.PRN = PRN;
			Elevation = new Angle();
			Azimuth = new Angle();
		}

		public Satellite( short PRN, bool UsedInFix)
		{
			this.PRN = PRN;
			Elevation = new Angle();
			Azimuth = new Angle();
            this.UsedInFix = UsedInFix;
        }
		
		public Satellite( short PRN, short Elevation, short Azimuth, short SNR )
		{
			this.PRN = PRN;
			this.Elevation = new Angle(Elevation);
			this.Azimuth = new Angle(Azimuth);
			this.SNR = SNR;
		}
        public Satellite(short PRN, Angle Elevation, Angle Azimuth, short SNR)
		{
			this.PRN = PRN;
			this.Elevation = Elevation;
			this.Azimuth = Azimuth;
			this.SNR = SNR;
		}
	}
}
