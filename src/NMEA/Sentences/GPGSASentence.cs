/*
 * Parses an NMEA GSA sentence into the fix mode, the dilution values and the PRNs of the
 * satellites in use. After the checksum check, each field is parsed in its own try block, so a bad
 * field keeps its default. The dilution values start as DATA_NOT_VALID with their Valid flags
 * false until they parse.
 */
using System;
using System.Globalization;
using System.Collections;
using PelnoTia.GPSToolKit.NMEA.Exceptions;

namespace PelnoTia.GPSToolKit.NMEA.Sentences
{
	/// <summary>$GPGSA</summary>
	/// <exception cref="InvalidNMEASentenceException">Sentence is formatted incorrectly or contains invalid data</exception>
	internal class GPGSASentence : NMEASentence
	{
		public bool PDOP_Valid = false;
		public bool HDOP_Valid = false;
		public bool VDOP_Valid = false;
		public ExtendedFixData.FixModeValue FixMode;
		public ArrayList SatPRNArray = new ArrayList();

		public double PDOP = GPSToolKit.DATA_NOT_VALID;
		public double HDOP = GPSToolKit.DATA_NOT_VALID;
		public double VDOP = GPSToolKit.DATA_NOT_VALID;

		public GPGSASentence(string sentence)
		{
			if(!ValidateChecksum(ref sentence))
				throw new InvalidNMEASentenceException();

			char[] delim = {','};
			string[] fields = sentence.Split(delim);
			
			try
			{
				string fix2D_3D = fields[2];
				
				// In field 2, 2 is a 2D fix and 3 a 3D fix, while 1 or any other number is
				// unusable; empty text throws and leaves FixMode unset.
				switch(Convert.ToInt16(fix2D_3D))
				{
					case 1:
						FixMode = ExtendedFixData.FixModeValue.Fix_Unusable;
						break;
					case 2:
						FixMode = ExtendedFixData.FixModeValue.Fix_2D;
						break;
					case 3:
						FixMode = ExtendedFixData.FixModeValue.Fix_3D;
						break;
					default:
						FixMode = ExtendedFixData.FixModeValue.Fix_Unusable;
						break;
				}
			}
			catch{}

			try
			{
				string pdop = fields[15];
				if(pdop != String.Empty)
				{
					PDOP = Convert.ToDouble(pdop, CultureInfo.InvariantCulture);
					PDOP_Valid = true;
				}
			}
			catch{}

			try
			{
				string hdop = fields[16];
				if(hdop != String.Empty)
				{
					HDOP = Convert.ToDouble(hdop, CultureInfo.InvariantCulture);
					HDOP_Valid = true;
				}
			}
			catch{}

			try
			{
				string vdop = fields[17];
				
				if(vdop != String.Empty)
				{
					VDOP = Convert.ToDouble(vdop, CultureInfo.InvariantCulture);
					VDOP_Valid = true;
				}
			}
			catch{}

			try
			{
				// Fields 3 to 14 hold up to twelve PRNs. Empty ones are skipped, and a value that
				// fails to parse ends the loop, keeping the PRNs before it.
				for(int i = 3; i < 15; ++i)
					if(fields[i] != String.Empty)
						SatPRNArray.Add(Convert.ToInt16(fields[i]));
			}
			catch{}
		}
	}
}
