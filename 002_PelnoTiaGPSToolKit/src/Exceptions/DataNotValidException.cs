using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for DataNotValidException.
	/// </summary>
	public class DataNotValidException : ApplicationException
	{
		#region Constructors
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public DataNotValidException() : base()
		{
		}
		#endregion

	}
}
