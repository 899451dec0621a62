using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
	/// <summary>Thrown when a call to ClearCommError() fails.</summary>
	public class ClearCommErrorException : ApplicationException
	{
		/// <summary>
		/// Carries a fixed message, so the cause shows only in the type.
		/// </summary>
		public ClearCommErrorException() : base("ClearCommError() call failed.")
		{
		}
	}
}
