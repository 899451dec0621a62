/*
 * Parses an NMEA GGA fix sentence. A failed checksum throws InvalidNMEASentenceException. The text
 * is then split on commas and each field is read in its own try block, so a missing or malformed
 * field only leaves its default value and its Valid flag false. Field 1 is the time, 2-5 and 9-10
 * the position, 6 the fix quality, 7 the satellite count, 8 HDOP, 11-12 the geoid height, 13 the
 * DGPS age and 14 the station.
 */
using System;
using System.Globalization;
using PelnoTia.GPSToolKit.NMEA.Exceptions;

namespace PelnoTia.GPSToolKit.NMEA.Sentences
{
	/// <summary>$GPGGA</summary>
	/// <exception cref="InvalidNMEASentenceException">Sentence is formatted incorrectly or contains invalid data</exception>
	internal class GPGGASentence : NMEASentence
	{
		public System.DateTime	FixDateTime;
		public TimeSpan			TimeSinceLastDGPSUpdate;
		public bool				FixGood = false;
		public double				HDOP = 0.0;
		public int				NumSatellites = 0;
		public double				GeoidHeightAboveWGS84 = 0.0;
		public int				DGPSRefStation = 0;

		public bool		HDOP_Valid = false;
		public bool		GeoidHeightAboveWGS84Valid = false;
		public bool		DGPSRefStationValid = false;

		public ExtendedFixData.FixModeValue FixMode;

		public NMEAPosition NmeaPosition = new NMEAPosition();

		public GPGGASentence(string sentence)
		{
			if(!ValidateChecksum(ref sentence))
				throw new InvalidNMEASentenceException();

			char[] delim = {','};
			string[] fields = sentence.Split(delim);
			
			try
			{
				string time = fields[1];
				int hr=0, min=0, sec=0;

				// The time is hhmmss, so "123519" gives 12:35:19 and any decimal part is ignored.
				// A field shorter than six characters gives midnight, and the date is always
				// 1/1/1.
				if(time.Length > 5)
				{
					hr = Convert.ToInt32(time.Substring(0, 2));
					min = Convert.ToInt32(time.Substring(2, 2));
					sec = Convert.ToInt32(time.Substring(4, 2));
				}

				FixDateTime = new System.DateTime(1, 1, 1, hr, min, sec);
			}
			catch{}

			try
			{
				NmeaPosition = new NMEAPosition(fields[2], fields[3], fields[4], fields[5], fields[9], fields[10]);
			}
			catch{}

			try
			{
				// Field 6 is the fix quality; 0 means no fix.
				FixGood = Convert.ToInt16(fields[6]) != 0;
			}
			catch{}

			try
			{
				string FixType = fields[6];

				// An empty quality field leaves FixMode at its default; 1 maps to a 2D fix and 2
				// to a differential 2D fix.
				if(FixType != String.Empty)
				{
					switch(Convert.ToInt16(FixType))
					{
						case 0:		//invalid
							FixMode = ExtendedFixData.FixModeValue.Fix_Invalid;
							break;
						case 1:		//GPS fix
							FixMode = ExtendedFixData.FixModeValue.Fix_2D;
							break;
						case 2:		//DGPS fix
							FixMode = ExtendedFixData.FixModeValue.Fix_2D_diff;
							break;
						default:	//unknown
							FixMode = ExtendedFixData.FixModeValue.Fix_Unusable;
							break;
					}
				}
			}
			catch{}
	
			try
			{
				string NumSV = fields[7];

				if(NumSV != String.Empty)
					NumSatellites = Convert.ToInt16(NumSV); //number of SVs in use
			}
			catch{}

			try
			{
				string hdop = fields[8];
	
				if(hdop != String.Empty)
				{
					HDOP = Convert.ToDouble(hdop, CultureInfo.InvariantCulture); //HDOP
					HDOP_Valid = true;
				}
			}
			catch{}

			try
			{
				string height = fields[11];
				string units = fields[12];
				if(height != String.Empty)
				{
					// Units other than metres throw, and the catch below then leaves the height
					// and its Valid flag unset.
					if(units != "M" && units != "m")
						throw new InvalidNMEASentenceException();
				
					GeoidHeightAboveWGS84 = Convert.ToDouble(height, CultureInfo.InvariantCulture); //Geoid height above WGS84 ellipsoid
					GeoidHeightAboveWGS84Valid = true;
				}
			}
			catch{}
	
			try
			{
				string TimeSinceDGPSUpdate = fields[13];

				if(TimeSinceDGPSUpdate != String.Empty)
				{
					// The age is read as whole seconds, so "5" gives five seconds, while a decimal
					// such as "5.0" fails to parse and leaves the value zero.
					TimeSinceLastDGPSUpdate = new System.TimeSpan(0, 0, 0, Convert.ToInt32(TimeSinceDGPSUpdate));
				}	
			}
			catch{}
	
			try
				{
				string DGPSRefSta = fields[14];

				if(DGPSRefSta != String.Empty)
				{
					DGPSRefStation = Convert.ToInt16(DGPSRefSta);
					DGPSRefStationValid = true;
				}
			}
			catch{}
		}
	}
}
