using System;
using PelnoTia.GPSToolKit.Garmin.Packets;

namespace PelnoTia.GPSToolKit.Garmin
{
    
    /// <summary>
    /// Contains the position, altitude, and velocity information.
    /// </summary>
    /// <remarks>v2.1.1</remarks>
    internal class GarminPVTData
    {
        /// <summary>
        /// Fields equal to this value are treated as not supplied by the receiver, and the matching
        /// output is left unset.
        /// </summary>
        protected const float UNKNOWN_VALUE = 1e25F;
        /// <summary>
        /// Near 1e25, adjacent float values differ by far more than this, so each sentinel test
        /// amounts to an exact match with UNKNOWN_VALUE.
        /// </summary>
        protected const float FLOAT_COMPARISON_TOLERANCE = 1e-20F;

        #region Member Vars

        private float m_alt;
        private float m_epe;
        private float m_eph;
        private float m_epv;
        private UInt16 m_fix;
        private double m_tow;
        private GarminPosition m_posn;
        private float m_vel_east;
        private float m_vel_north;
        private float m_vel_up;
        private float m_msl_hght;
        private Int16 m_leap_scnds;
        private UInt32 m_wn_days;
        
        #endregion

        #region Public Methods

        /// <summary>
        /// Every field is read at a fixed byte offset. RawData must hold at least 64 bytes, because
        /// the last read takes 4 bytes at offset 60. A shorter array makes BitConverter throw.
        /// </summary>
        public GarminPVTData(PVTDataPacket p) 
        {
            m_alt        = BitConverter.ToSingle(p.RawData, 0);		// altitude above WGS 84
            m_epe        = BitConverter.ToSingle(p.RawData, 4);		// estimated position error
            m_eph        = BitConverter.ToSingle(p.RawData, 8);		// estimated horizontal position error
            m_epv        = BitConverter.ToSingle(p.RawData, 12);	// mean estimated vertical error
            m_fix        = BitConverter.ToUInt16(p.RawData, 16);	// fix (see public enum FixValues)
            m_tow	     = BitConverter.ToDouble(p.RawData, 18);	// time of week (seconds)
            m_posn       = new GarminPosition(	// Lat/Lon
                                  BitConverter.ToDouble(p.RawData, 26),
                                  BitConverter.ToDouble(p.RawData, 34),
                                  true);
            // East = + (see LIBRARY REFERENCE MANUAL (Garmin), Page 3, Section 3-1)
            m_vel_east = BitConverter.ToSingle(p.RawData, 42);	// velocity East
            // North = + (see LIBRARY REFERENCE MANUAL (Garmin), Page 3, Section 3-1)
            m_vel_north = BitConverter.ToSingle(p.RawData, 46);	// velocity North
            m_vel_up  = BitConverter.ToSingle(p.RawData, 50);	    // velocity Up
            m_msl_hght = BitConverter.ToSingle(p.RawData, 54);	// height above mean sea level
            m_leap_scnds = BitConverter.ToInt16(p.RawData, 58);	// UTC leap seconds (UTC = GPS Time + leap seconds)
            m_wn_days = BitConverter.ToUInt32(p.RawData, 60);	// week number days
        }

        /// <summary>
        /// Converts data to GPS ToolKit format.
        /// </summary>
        /// <returns></returns>
        public PVTData ToPVTData()
        {
            Position position = new Position(m_posn.Latitude, m_posn.Longitude);

            // Altitude is set only when m_alt is not the sentinel. For example, m_alt 120 and
            // m_msl_hght -30 give an Altitude of 90.
            if (Math.Abs(m_alt - UNKNOWN_VALUE) > FLOAT_COMPARISON_TOLERANCE) 
            {
                // garmin gps 12 supplies a correction factor for geoid-ellipsod height and gives it as a negative number
                position.Altitude = new Altitude(m_alt + m_msl_hght);
            }

            // get ground speed from N and E components
            double spd = Math.Sqrt(Math.Pow(m_vel_north, 2) + Math.Pow(m_vel_east, 2));

            // For example, 3 m/s north and 4 m/s east give 5 m/s, which is 18 km/h.
            spd = SpeedMeasurement.MetersPerSecToKPH(spd); // garmin returns m/s

            // calculate heading
            double heading = 0;
            // When the east component is within tolerance of zero, the heading is due north (0)
            // or, moving south, due south (180).
            if (Math.Abs(m_vel_east - 0) > FLOAT_COMPARISON_TOLERANCE)
            {
                if (m_vel_east > 0)
                {
                    // The constant converts radians to degrees. Atan gives the angle
                    // counterclockwise from east, and 90 minus it gives a clockwise bearing from
                    // north. For example, north 1 and east 1 give 45.
                    heading = 90 - Math.Atan(m_vel_north / m_vel_east) * GarminPosition.RAD_TO_DEG;
                }
                else if (m_vel_east < 0)
                {
                    // For example, north 1 and east -1 give atan(-1) = -45 degrees, so 270 + 45 =
                    // 315.
                    heading = 270 - Math.Atan(m_vel_north / m_vel_east) * GarminPosition.RAD_TO_DEG;
                }
            }
            else if (m_vel_north < 0)
            {
                heading = 180;
            }

            // calculate DateTime from Garmin Date/Time values
            DateTime garminDate = new DateTime(1989, 12, 31, 0, 0, 0);
            // Days are added first and then seconds. For example, m_wn_days 7 gives the start of
            // 1990-01-07, and m_tow is then added as seconds on top of that.
            DateTime time = garminDate.AddDays(m_wn_days);
            time = time.AddSeconds(m_tow - m_leap_scnds);

            // Each error estimate is copied only when it is not the sentinel. Otherwise efd keeps
            // its default for that field.
            ExtendedFixData efd = new ExtendedFixData();
            if (Math.Abs(m_epe - UNKNOWN_VALUE) > FLOAT_COMPARISON_TOLERANCE)
            {
                efd.EstimatedPositionError = m_epe;
            }
            if (Math.Abs(m_eph - UNKNOWN_VALUE) > FLOAT_COMPARISON_TOLERANCE)
            {
                efd.EstimatedHorizontalError = m_eph;
            }
            if (Math.Abs(m_epv - UNKNOWN_VALUE) > FLOAT_COMPARISON_TOLERANCE)
            {
                efd.EstimatedVerticalError = m_epv;
            }

            // This cast does no range check, so a raw value with no named member passes through as
            // an undefined FixModeValue.
            efd.FixMode = (ExtendedFixData.FixModeValue)m_fix;

            // make sure we reverse the sign on the ellipsoid-geoid difference!
            efd.GeoidHeightAboveWGS84 = new Altitude(-m_msl_hght);

            return new PVTData(position, time, heading, spd, efd);
        }
        #endregion
    }
}
