using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for TransferTimeoutException.
	/// </summary>
	public class TransferTimeoutException : ApplicationException
	{
		/// <summary>
		/// The message is fixed and carries no timing details.
		/// </summary>
		public TransferTimeoutException():base("Transfer timed out.")
		{
		}
	}
}
