/*
 * Exception whose fixed message reports that the receive queue is empty.
 */
using System;
using System.Collections.Generic;

namespace PelnoTia.GPSToolKit.Garmin.Exceptions
{
	internal class NoDataInReceiveQueueException : ApplicationException
	{
		public NoDataInReceiveQueueException() : base("Receive Queue is empty" )
		{
		}
	}
}
