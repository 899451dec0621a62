using System;
using System.Globalization;
using PelnoTia.GPSToolKit.NMEA.Exceptions;

namespace PelnoTia.GPSToolKit.NMEA.Sentences
{
	/// <summary>$GPBOD</summary>
	/// <exception cref="InvalidNMEASentenceException">Sentence is formatted incorrectly or contains invalid data</exception>
	internal class GPBODSentence : NMEASentence
	{
		public string	DestWptName = String.Empty;
		public string	OriginWptName = String.Empty;

		/// <summary>
		/// Each of these stays not valid when its field is empty.
		/// </summary>
		public Angle	TrueBearing = new Angle();
		public Angle	MagBearing = new Angle();

		public GPBODSentence(string sentence)
		{
			if(!ValidateChecksum(ref sentence))
				throw new InvalidNMEASentenceException();

			char[] delim = {','};
			// Fields: 1 true bearing from origin to destination, 2 T, 3 magnetic bearing, 4 M,
			// 5 destination id, 6 origin id.
			string[] fields = sentence.Split(delim);

			try
			{
				if(fields[1] != String.Empty)
					TrueBearing = new Angle(Convert.ToDouble(fields[1], CultureInfo.InvariantCulture));
			}
			catch{}

			try
			{
				if(fields[3] != String.Empty)
					MagBearing = new Angle(Convert.ToDouble(fields[3], CultureInfo.InvariantCulture));
			}
			catch{}

			try
			{
				DestWptName = fields[5];
			}
			catch{}

			try
			{
				OriginWptName = fields[6];
			}
			catch{}
		}
	}
}
