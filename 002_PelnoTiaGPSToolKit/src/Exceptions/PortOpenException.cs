using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for PortOpenException.
	/// </summary>
	public class PortOpenException : ApplicationException
	{
		/// <summary>
		/// Only the parameterless base constructor is used, so no message or inner exception is
		/// carried.
		/// </summary>
		public PortOpenException() : base()
		{
		}
	}
}
