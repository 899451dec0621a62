/*
 * Exception whose fixed message reports a NAK packet received from the device.
 */
using System;

namespace PelnoTia.GPSToolKit.Garmin.Exceptions
{
	internal class NAKReceivedException : ApplicationException
	{
		public NAKReceivedException() : base("NAK packet received from device")
		{
		}
	}
}
