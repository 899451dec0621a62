using System;

namespace PelnoTia.GPSToolKit.Garmin.Exceptions
{
	/// <summary>
	/// Summary description for InvalidPacketException.
	/// </summary>
	internal class InvalidPacketException : ApplicationException
	{

		/// <summary>
		/// The message is fixed, so callers cannot attach details.
		/// </summary>
		public InvalidPacketException():base("Invalid packet")
		{
		}
	}
}
