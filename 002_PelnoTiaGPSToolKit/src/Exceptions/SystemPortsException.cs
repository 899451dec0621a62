using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for SystemPortsException.
	/// </summary>
	public class SystemPortsException : ApplicationException
	{
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public SystemPortsException() : base()
		{

		}
	}
}
