using System;
using System.Collections;
using PelnoTia.GPSToolKit.NMEA.Exceptions;

namespace PelnoTia.GPSToolKit.NMEA.Sentences
{
	/// <summary>$GPGSV</summary>
	internal class GPGSVSentence : NMEASentence
	{
		public bool LastSentenceInSet;
		public ArrayList SatelliteArray = new ArrayList();

		public GPGSVSentence(string sentence)
		{
			if(!ValidateChecksum(ref sentence))
				throw new InvalidNMEASentenceException();

			char[] delim = {','};
			// Field 1 is the total sentences, field 2 this sentence's number, field 3 the
			// satellites in view; each satellite then takes four fields.
			string[] fields = sentence.Split(delim);

			// The bound skips the final field. Each satellite starts from not-valid values, so a
			// field that is empty or fails to parse stays not valid.
			for(int index = 4; index < fields.Length-1; index += 4)
			{
				short PRN = GPSToolKit.DATA_NOT_VALID;
				Angle Elevation = new Angle();
				Angle Azimuth = new Angle();
				short SNRatio = GPSToolKit.DATA_NOT_VALID;

				try //PRN
				{
					PRN = Convert.ToInt16(fields[index]);
				}
				catch{}

				try //Elevation
				{
					Elevation = new Angle(Convert.ToInt16(fields[index+1]));
				}
				catch{}
				
				try //Azimuth
				{
					Azimuth = new Angle(Convert.ToInt16(fields[index+2]));
				}
				catch{}

				try
				{
					SNRatio = Convert.ToInt16(fields[index+3]);
				}
				catch{}

				SatelliteArray.Add(new Satellite(PRN, Elevation, Azimuth, SNRatio));
			}

			// Equal count and number marks the last sentence of the set.
			if(Convert.ToInt16(fields[1]) == Convert.ToInt16(fields[2]))
				LastSentenceInSet = true;
		}
	}
}
