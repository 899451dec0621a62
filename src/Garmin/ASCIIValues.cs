namespace PelnoTia.GPSToolKit.Garmin
{
    /// <summary>
    /// Various ASCII control characters.
    /// </summary>
    public enum ASCIIValues : byte
    {
        /// <summary>
        /// ctrl-P DLE
        /// </summary>
        DLE = 16,
        /// <summary>
        /// ctrl-C ETX
        /// </summary>
        ETX = 3
    }
}
