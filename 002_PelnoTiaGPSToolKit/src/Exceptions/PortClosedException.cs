using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for PortClosedException.
	/// </summary>
	public class PortClosedException : ApplicationException
	{
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public PortClosedException() : base()
		{
		}
	}
}
