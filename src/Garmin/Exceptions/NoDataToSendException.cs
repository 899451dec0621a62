using System;

namespace PelnoTia.GPSToolKit.Garmin.Exceptions
{
	/// <summary>
	/// Summary description for NoDataToSendException.
	/// </summary>
	internal class NoDataToSendException : ApplicationException
	{
		public NoDataToSendException() : base("There is no data to send")
		{
		}
	}
}
