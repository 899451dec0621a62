using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
    /// <summary>
    /// Occurs when an attempt is made to use information that is invalid (or unavailable).  
    /// For example if the GPS has not provided speed data.
    /// </summary>
    /// <remarks>v2.1.1</remarks>
    public class DataNotValidException : System.ApplicationException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DataNotValidException() : 
            base("This data is not valid or has not been provided by the GPS.") { }
    }
}
