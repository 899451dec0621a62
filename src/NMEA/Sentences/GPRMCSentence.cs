using System;
using System.Globalization;
using PelnoTia.GPSToolKit.NMEA.Exceptions;

namespace PelnoTia.GPSToolKit.NMEA.Sentences
{
	/// <summary>$GPRMC</summary>
	/// <exception cref="InvalidNMEASentenceException">Sentence is formatted incorrectly or contains invalid data</exception>
	internal class GPRMCSentence : NMEASentence
	{
		public System.DateTime	FixDateTime;
		public bool				FixGood = false;
		public NMEAPosition		NmeaPosition = new NMEAPosition();

		/// <summary>
		/// Each of these stays null when its field is empty.
		/// </summary>
		public Speed			Speed;
		public Angle			TrueCourse;
		public Angle			MagVariation;

		public GPRMCSentence(string sentence)
		{
			if(!ValidateChecksum(ref sentence))
				throw new InvalidNMEASentenceException();

			char[] delim = {','};
			// Fields: 1 time, 2 status, 3-6 position, 7 speed in knots, 8 true course, 9 date
			// ddmmyy, 10 magnetic variation, 11 its E/W.
			string[] fields = sentence.Split(delim);

			try
			{
				string time = fields[1];
				string date = fields[9];

				// The two-digit year is taken as 20yy.
				FixDateTime = new System.DateTime(2000 + Convert.ToInt32(date.Substring(4, 2)),
					Convert.ToInt32(date.Substring(2, 2)), Convert.ToInt32(date.Substring(0, 2)),
					Convert.ToInt32(time.Substring(0, 2)), Convert.ToInt32(time.Substring(2, 2)),
					Convert.ToInt32(time.Substring(4, 2)));
			}
			catch{}

			try
			{
				FixGood = (fields[2] == "A" || fields[2] == "a");
			}
			catch{}

			try
			{
				NmeaPosition = new NMEAPosition(fields[3], fields[4], fields[5], fields[6]);
			}
			catch{}

			try
			{
				if(fields[7] != String.Empty)
					Speed = new Speed(SpeedMeasurement.KnotsToKPH(Convert.ToDouble(fields[7], CultureInfo.InvariantCulture)));
			}
			catch{}

			try
			{
				if(fields[8] != String.Empty)
					TrueCourse = new Angle(Convert.ToDouble(fields[8], CultureInfo.InvariantCulture));
			}
			catch{}

			try
			{
				if(fields[10] != String.Empty)
				{
					double variation = Convert.ToDouble(fields[10], CultureInfo.InvariantCulture);

					// West is negative.
					if(fields[11] == "W" || fields[11] == "w")
						variation = -variation;

					MagVariation = new Angle(variation);
				}
			}
			catch{}
		}
	}
}
