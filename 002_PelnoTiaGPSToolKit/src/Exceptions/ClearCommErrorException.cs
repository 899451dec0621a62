using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for ClearCommErrorException.
	/// </summary>
	public class ClearCommErrorException : ApplicationException
	{
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public ClearCommErrorException() : base()
		{
		}
	}
}
