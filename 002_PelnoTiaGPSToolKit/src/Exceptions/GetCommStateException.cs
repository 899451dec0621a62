using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for GetCommStateException.
	/// </summary>
	public class GetCommStateException : ApplicationException
	{
		#region Constructors
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public GetCommStateException() : base()
		{
		}
		#endregion

	}
}
