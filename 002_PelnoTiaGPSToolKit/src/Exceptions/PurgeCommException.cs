using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for PurgeCommException.
	/// </summary>
	public class PurgeCommException : ApplicationException

	{
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public PurgeCommException() : base()
		{
		}

	}
}
