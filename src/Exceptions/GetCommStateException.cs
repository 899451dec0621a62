using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Exception for the GetCommState call.
	/// </summary>
	public class GetCommStateException : ApplicationException 
	{
		/// <summary>
		/// Constructor setting the translated error in exception.
		/// </summary>
		/// <remarks>
		/// Sets the string for the exception to be displayed in a dialog box.
		/// </remarks>
		public GetCommStateException() : base( "GetCommState() call failed." )
		{
		}			
	}
}
