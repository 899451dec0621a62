using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for EventHandlerException.
	/// </summary>
	public class EventHandlerException : ApplicationException
	{
		#region Constructors
		/// <summary>
		/// No base constructor is named, so the parameterless base constructor runs.
		/// </summary>
		public EventHandlerException(string message, Exception innerException)
		{
		}		
		#endregion

	}
}
