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
			string[] sentences = sentence.Split(delim);

			// The bound skips the final field. Each satellite starts from not-valid values, so a
			// field that is empty or fails to parse stays not valid.
			for(int index = 4; index < sentences.Length-1; index += 4)
			{
				short PRN = GPSToolKit.DATA_NOT_VALID;
				Angle Azimuth = new Angle();
				Angle Elevation = new Angle();
				short SNRatio = GPSToolKit.DATA_NOT_VALID;

				try //PRN
				{
					PRN = Convert.ToInt16(sentences[index]);
				}
				catch{}

				try //Azimuth
				{
					Azimuth = new Angle(Convert.ToInt16(sentences[index+1]));
				}
				catch{}
				
				try //Elevation
				{
					Elevation = new Angle(Convert.ToInt16(sentences[index+2]));
				}
				catch{}

				try
				{
					SNRatio = Convert.ToInt16(sentences[index+3]);
				}
				catch{}

				SatelliteArray.Add(new Satellite(PRN, Azimuth, Elevation, SNRatio));
			}

			// Equal count and number marks the last sentence of the set.
			if(Convert.ToInt16(sentences[1]) == Convert.ToInt16(sentences[2]))
				LastSentenceInSet = true;
		}
	}
}
