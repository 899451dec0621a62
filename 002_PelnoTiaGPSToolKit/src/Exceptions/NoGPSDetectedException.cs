using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>
	/// Summary description for NoGPSDetectedException.
	/// </summary>
	/// <remarks>This exception will be thrown if no GPS device is detected
	/// during the Auto-Detect process</remarks>
	public class NoGPSDetectedException : ApplicationException
	{
		/// <summary>
		/// Only the parameterless base constructor is used, so no message is carried.
		/// </summary>
		public NoGPSDetectedException() : base()
		{
		}

}
}
