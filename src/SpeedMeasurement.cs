/*
 * Base for speeds stored internally in kilometers per hour, with views in miles per hour and
 * knots. The value becomes valid only when a subclass sets KPH. Before that, every view is
 * computed from GPSToolKit.DATA_NOT_VALID, so IsValid must be checked first.
 */
namespace PelnoTia.GPSToolKit
{
	public abstract class SpeedMeasurement
	{
		#region constant members
		private static double KPH_TO_MPH = 0.621371192;
        private static double KPH_TO_KNOTS = 0.539956803;
		private static double KNOTS_TO_KPH = 1.852;
		private static double METERSPERSEC_TO_KPH = 3.6;
        #endregion

        #region private members

        private bool m_IsValid = false;
        private double m_KPH = 0;

        #endregion

        #region static methods
        /// <summary>
		/// converts knots to kilometers per hour
		/// </summary>
		/// <param name="Knots"></param>
		/// <returns></returns>
		internal static double KnotsToKPH( double Knots )
		{
            // For example, 10 knots gives 18.52 KPH.
            return Knots * KNOTS_TO_KPH;
		}

		/// <summary>
		/// converts meters per second to kilometers per hour
		/// </summary>
		/// <param name="Knots"></param>
		/// <returns></returns>
		internal static double MetersPerSecToKPH( double Knots )
		{
            // The value passed as Knots is multiplied by 3.6; for example, 10 gives 36.
            return Knots * METERSPERSEC_TO_KPH;
		}
        #endregion

        #region properties
        public double ValueInKPH
		{
            get 
			{ 
				return  this.KPH ; 
			}
		}
		
		public double ValueInMPH
		{
            get 
			{
				return KPH * KPH_TO_MPH; 
			}
		}
		
		public double ValueInKnots
		{
            get 
			{
                return KPH * KPH_TO_KNOTS; 
			}
		}

        public bool IsValid
        {
            get
            {
                return m_IsValid;
			}
        }

        protected double KPH
		{
			get
			{
                if ( !this.m_IsValid  )
                        return GPSToolKit.DATA_NOT_VALID ;
				return m_KPH;
			}
			set
			{
				// Any assignment marks the speed valid, and nothing here resets it.
				m_KPH = value;
                m_IsValid = true;
            }
        }
        #endregion
    }
}
