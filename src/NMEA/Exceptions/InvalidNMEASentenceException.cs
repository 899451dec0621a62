using System;

namespace PelnoTia.GPSToolKit.NMEA.Exceptions
{
	/// <summary>
	/// Summary description for InvalidNMEASentenceException.
	/// </summary>
	internal class InvalidNMEASentenceException : ApplicationException
	{
		/// <summary>
		/// The message is fixed and does not include the offending sentence.
		/// </summary>
		public InvalidNMEASentenceException():base("Invalid NMEA 0183 sentence received.")
		{
		}
	}
}
