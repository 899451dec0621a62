namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for ExtendedFixData.
	/// </summary>
	public class ExtendedFixData
	{
		#region Constructors
		/// <summary>
		/// Only the parameterless constructor exists.
		/// </summary>
		public ExtendedFixData()
		{
		}
		#endregion
	}
}
