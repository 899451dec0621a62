/*
 * Parses a $GPGLL sentence into a position and a time of day once its checksum holds; a bad
 * checksum throws, and a missing or malformed field leaves its member at its default.
 */
using System;
using PelnoTia.GPSToolKit.NMEA.Exceptions;

namespace PelnoTia.GPSToolKit.NMEA.Sentences
{
	/// <summary>$GPGLL</summary>
	/// <exception cref="InvalidNMEASentenceException">Sentence is formatted incorrectly or contains invalid data</exception>
	internal class GPGLLSentence : NMEASentence
	{
		public System.DateTime	FixDateTime;
		public NMEAPosition		NmeaPosition = new NMEAPosition();

		public GPGLLSentence(string sentence)
		{
			if(!ValidateChecksum(ref sentence))
				throw new InvalidNMEASentenceException();

			char[] delim = {','};
			// Fields: 1-4 position, 5 time, 6 status.
			string[] fields = sentence.Split(delim);

			try
			{
				NmeaPosition = new NMEAPosition(fields[1], fields[2], fields[3], fields[4]);
			}
			catch{}

			try
			{
				string time = fields[5];

				// Only hhmmss is read, on the date 1 January of year 1; "123519.00" gives
				// 12:35:19.
				FixDateTime = new System.DateTime(1, 1, 1, Convert.ToInt32(time.Substring(0, 2)),
					Convert.ToInt32(time.Substring(2, 2)), Convert.ToInt32(time.Substring(4, 2)));
			}
			catch{}
		}
	}
}
