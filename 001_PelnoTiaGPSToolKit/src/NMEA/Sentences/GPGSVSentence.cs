using System;
using System.Collections;

namespace PelnoTia.GPSToolKit.NMEA.Sentences
{
	/// <summary>$GPGSV</summary>
	internal class GPGSVSentence : NMEASentence
	{
		public bool LastSentenceInSet;
		public ArrayList SatelliteArray = new ArrayList();

		public GPGSVSentence(string sentence)
		{
			ValidateChecksum(ref sentence);

			char[] delim = {','};
			// Field 1 is the total sentences, field 2 this sentence's number, field 3 the
			// satellites in view; each satellite then takes four fields.
			string[] sentences = sentence.Split(delim);

			short PRN = GPSToolKit.DATA_NOT_VALID;
			Angle Azimuth = null;
			Angle Elevation = null;
			short SNRatio = GPSToolKit.DATA_NOT_VALID;

			// The bound skips the final field; a field that fails to parse keeps the value from
			// the previous satellite rather than resetting.
			for(int index = 4; index < sentences.Length-1; index += 4)
			{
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
