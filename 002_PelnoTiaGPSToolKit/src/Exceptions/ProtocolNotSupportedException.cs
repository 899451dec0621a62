using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for ProtocolNotSupportedException.
	/// </summary>
	public class ProtocolNotSupportedException : ApplicationException
	{
		
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public ProtocolNotSupportedException() : base()
		{
		}

	}
}
