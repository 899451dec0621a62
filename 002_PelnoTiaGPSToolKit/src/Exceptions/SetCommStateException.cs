using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for SetCommStateException.
	/// </summary>
	public class SetCommStateException : ApplicationException
	{
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public SetCommStateException() : base()
		{

		}
	}
}
