/*
 * Exception whose fixed message reports that a purge call failed.
 */
using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	public class PurgeCommException : ApplicationException
	{
		public PurgeCommException() : base("PurgeCommException() call failed.")
		{
		}
	}
}
