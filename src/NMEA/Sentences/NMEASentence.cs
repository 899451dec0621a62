using System;
using System.Collections.Generic;

namespace PelnoTia.GPSToolKit.NMEA.Sentences
{
	/// <summary>
	/// Summary description for NMEASentence.
	/// </summary>
	internal abstract class NMEASentence
	{

		/// <summary>
		/// returns true if the checksum matches or there is no checksum
		/// </summary>
		/// <param name="sentence"></param>
		/// <returns></returns>
		protected bool ValidateChecksum( ref string sentence )
		{
			// The checksum is checked only when '*' appears after position 0; otherwise the
			// sentence passes unchanged.
			int nPos = sentence.IndexOf("*");

			//if there is no checksum, assume that it is ok
			if ( nPos < 1 )
			{
				return true;
			}

			//This is the hex value of the checksum
			string chkSum = sentence.Substring(nPos+1);

			//convert the hex checksum value to decimal
			long chk = Convert.ToInt32(chkSum,16);

			//now we need to compare it with the calculated checksum
			//the calculated checksum is calculated by xoring all
			//of the bytes between the $ and the *

			//start just after the $ at position 1
			long calculatedChecksum = 0;
			
			// XOR of every character between '$' and '*'. Example: "$AB*03" gives 'A' ^ 'B' = 0x41
			// ^ 0x42 = 0x03.
			for ( int i = 1; i < nPos; i++ )
			{
				calculatedChecksum = calculatedChecksum ^  sentence[i];
			}

			//remove the checksum portion of the sentence so that it
			//doesnt get parsed 
			sentence =  sentence.Remove(nPos ,( sentence.Length - nPos ) );

			return (chk == calculatedChecksum);
		}
	}
}
