using System;
using System.Globalization;
using PelnoTia.GPSToolKit.NMEA.Exceptions;

namespace PelnoTia.GPSToolKit.NMEA.Sentences
{
	/// <summary>$GPRMB</summary>
	/// <exception cref="InvalidNMEASentenceException">Sentence is formatted incorrectly or contains invalid data</exception>
	internal class GPRMBSentence : NMEASentence
	{
		public bool				IsValid = false;
		public bool				ArrivedAtDest = false;
		public string			OriginWptName = String.Empty;
		public string			DestWptName = String.Empty;
		public NMEAPosition		DestWptNmeaPosition = new NMEAPosition();

		/// <summary>
		/// Each of these stays not valid when its field is empty.
		/// </summary>
		public Distance			CrossTrackError = new Distance();
		public Distance			DistanceToDestWpt = new Distance();
		public Angle			TrueBearingToDestWpt = new Angle();
		public Speed			VelocityTowardDestWpt = new Speed();

		public GPRMBSentence(string sentence)
		{
			if(!ValidateChecksum(ref sentence))
				throw new InvalidNMEASentenceException();

			char[] delim = {','};
			// Fields: 1 status, 2 cross-track error in nm, 3 steer L/R (not kept), 4 origin id,
			// 5 destination id, 6-9 destination position, 10 range in nm, 11 true bearing to the
			// destination, 12 closing velocity in knots, 13 arrival.
			string[] fields = sentence.Split(delim);

			try
			{
				IsValid = (fields[1] == "A" || fields[1] == "a");
			}
			catch{}

			try
			{
				if(fields[2] != String.Empty)
					CrossTrackError = new Distance(LinearMeasurement.NauticalMilesToMeters(Convert.ToDouble(fields[2], CultureInfo.InvariantCulture)));
			}
			catch{}

			try
			{
				OriginWptName = fields[4];
			}
			catch{}

			try
			{
				DestWptName = fields[5];
			}
			catch{}

			try
			{
				DestWptNmeaPosition = new NMEAPosition(fields[6], fields[7], fields[8], fields[9]);
			}
			catch{}

			try
			{
				if(fields[10] != String.Empty)
					DistanceToDestWpt = new Distance(LinearMeasurement.NauticalMilesToMeters(Convert.ToDouble(fields[10], CultureInfo.InvariantCulture)));
			}
			catch{}

			try
			{
				if(fields[11] != String.Empty)
					TrueBearingToDestWpt = new Angle(Convert.ToDouble(fields[11], CultureInfo.InvariantCulture));
			}
			catch{}

			try
			{
				if(fields[12] != String.Empty)
					VelocityTowardDestWpt = new Speed(SpeedMeasurement.KnotsToKPH(Convert.ToDouble(fields[12], CultureInfo.InvariantCulture)));
			}
			catch{}

			try
			{
				ArrivedAtDest = (fields[13] == "A" || fields[13] == "a");
			}
			catch{}
		}
	}
}
