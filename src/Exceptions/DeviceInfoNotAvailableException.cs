using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for DeviceInfoNotAvailableException.
	/// </summary>
	public class DeviceInfoNotAvailableException : ApplicationException
	{

		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public DeviceInfoNotAvailableException() : base()
		{
		}

	}
}
