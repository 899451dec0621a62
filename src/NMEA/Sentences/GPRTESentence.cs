/*
 * Parses an NMEA RTE sentence into the route name, the waypoint names, whether the route lists all
 * waypoints, and whether this is the last sentence of its set.
 */
using System;
using System.Collections.Specialized;
using PelnoTia.GPSToolKit.NMEA.Exceptions;

namespace PelnoTia.GPSToolKit.NMEA.Sentences
{
	/// <summary>$GPRTE</summary>
	/// <exception cref="InvalidNMEASentenceException">Sentence is formatted incorrectly or contains invalid data</exception>
	internal class GPRTESentence : NMEASentence
	{
		public bool RouteContainsAllWpts;
		public bool LastWptInSet;
		public string RouteName = String.Empty;
		public StringCollection WptNames = new StringCollection();

		public GPRTESentence(string sentence)
		{
			if(!ValidateChecksum(ref sentence))
				throw new InvalidNMEASentenceException();

			char[] delim = {','};
			string[] fields = sentence.Split(delim);

			// Fields 1 and 2 are compared as numbers outside any try block, so a non-numeric value
			// throws out of the constructor.
			if(Convert.ToInt16(fields[1]) == Convert.ToInt16(fields[2]))
				LastWptInSet = true;

			try
			{
				string c_or_w = fields[3];
				
				if(c_or_w != String.Empty)
				{
					if (c_or_w == "c" || c_or_w == "C")	//circular route--contains all wpts
						RouteContainsAllWpts = true;
					else if (c_or_w == "w" || c_or_w == "W")	//point-to-point route--only contains active wpt
						RouteContainsAllWpts = false;
				}
			}
			catch{}

			try
			{
				RouteName = fields[4];
			}
			catch{}

			try
			{
				// Every field from 5 onward is added, empty ones included.
				for(int i = 5; i < fields.Length; ++i)
					WptNames.Add(fields[i]);
			}
			catch{}
		}
	}
}
