using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for GPSAutoDetectException.
	/// </summary>
	/// <remarks>This exception will be thrown if any errors occur during
	/// the auto-detect process</remarks>
	public class GPSAutoDetectException : ApplicationException
	{
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public GPSAutoDetectException() : base()
		{
		}
	}
}
