using System;

namespace PelnoTia.GPSToolKit.Garmin.Exceptions
{
	/// <summary>
	/// Exception for commands not supported by the device.
	/// </summary>
	internal class CommandNotSupportedException : ApplicationException 
	{
		/// <summary>
		/// The message is fixed; no detail about the rejected command is carried.
		/// </summary>
		public CommandNotSupportedException() : 
			base( "This command is not supported by the device." )
		{
		}
	}
}
