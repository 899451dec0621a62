using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for PortAlreadyOpenException.
	/// </summary>
	public class PortAlreadyOpenException : ApplicationException
	{
		#region Constructors
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public PortAlreadyOpenException() : base()
		{
		}
		#endregion

	}
}
