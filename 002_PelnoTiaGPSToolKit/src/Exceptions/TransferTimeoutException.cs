using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for TransferTimeoutException.
	/// </summary>
	public class TransferTimeoutException : ApplicationException
	{
		#region Constructors
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public TransferTimeoutException() : base()
		{
		}
		#endregion

	}
}
