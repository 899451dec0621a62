/*
 * Exception with a fixed message for a port that could not be opened.
 */
using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	public class PortOpenException : ApplicationException
	{
		public PortOpenException() : base("Could not open port.  This may be because the port does not exist or is already in use.") {}
	}
}
