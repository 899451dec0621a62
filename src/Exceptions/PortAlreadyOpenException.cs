using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Exception for attempting to open the port when it is already open.
	/// </summary>
	public class PortAlreadyOpenException : ApplicationException 
	{
		/// <summary>
		/// Constructor setting the translated error in exception.
		/// </summary>
		/// <remarks>
		/// Sets the string for the exception to be displayed in a dialog box.
		/// </remarks>
		public PortAlreadyOpenException() : base( "Port is already open." )
		{
		}
	}
}
