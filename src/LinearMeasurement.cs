/*
 * Base for lengths stored internally in meters, with read-only views in kilometers, feet, miles
 * and nautical miles. A value becomes valid only when a subclass sets Meters. Until then, every
 * view is computed from GPSToolKit.DATA_NOT_VALID, so IsValid must be checked before any view is
 * used.
 */
namespace PelnoTia.GPSToolKit
{
	public abstract class LinearMeasurement
	{
        private bool m_IsValid = false;
        private double m_Meters = 0;

        #region constant members
        /// <summary>
        /// The inverse of NM_TO_METERS: 1852 m is 1 NM.
        /// </summary>
        private const double METERS_TO_NM = 0.000539956803 ;
		private const double METERS_TO_KM = 0.001;
		private const double METERS_TO_MILES = 0.000621371192;
		private const double METERS_TO_FEET = 3.2808399;
		private const double NM_TO_METERS = 1852;
        #endregion

		/// <summary>
		/// Reads through Meters, so an unset value gives DATA_NOT_VALID.
		/// </summary>
		public double ValueInMeters
		{
            get 
			{ 
				return Meters ; 
			}
		}
		
		public double ValueInKilometers
		{
            get 
			{
				return Meters * METERS_TO_KM; 
			}
		}
		
		public double ValueInFeet
		{
            get 
			{ 
				return Meters * METERS_TO_FEET; 
			}
		}
		public double ValueInMiles
		{
            get 
			{
				return Meters * METERS_TO_MILES; 
			}
		}
		
		public double ValueInNauticalMiles
		{
            get 
			{ 
				return Meters * METERS_TO_NM; 
			}
		}

        public bool IsValid
        {
            get
            {
                return m_IsValid;
            }
        }

        protected double Meters
		{
			get
			{
                if( !m_IsValid )
                    return GPSToolKit.DATA_NOT_VALID ;
                
				return m_Meters;
			}
			set
			{
				// Any assignment, including zero or a negative value, marks the length valid, and
				// nothing here resets it.
				m_Meters = value;
                m_IsValid = true;
            }
		}
		/// <summary>
		/// converts nautical miles to meters
		/// </summary>
		/// <param name="NauticalMiles"></param>
		/// <returns></returns>

		internal static double NauticalMilesToMeters( double NauticalMiles )
		{
            // For example, 2 NM gives 3704 m.
            return NauticalMiles * NM_TO_METERS;
		}
	}
}
