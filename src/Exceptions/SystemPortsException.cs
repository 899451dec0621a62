using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>Thrown when System.IO.Ports is not present so automatically detecting serial ports fails.</summary>
	public class SystemPortsException : ApplicationException
	{
		/// <summary>
		/// Opening a named port does not need automatic detection.
		/// </summary>
		public SystemPortsException() : base("Unable to automatically detect system ports.  You may still be able to open a port directly using the Open() method.")
		{
		}
	}
}
