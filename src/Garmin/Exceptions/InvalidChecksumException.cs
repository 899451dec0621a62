/*
 * Exception with the fixed message "Checksum is invalid", used in Garmin code.
 */
using System;

namespace PelnoTia.GPSToolKit.Garmin.Exceptions
{
	internal class InvalidChecksumException : ApplicationException
	{
		public InvalidChecksumException() : base("Checksum is invalid")
		{
		}
	}
}
