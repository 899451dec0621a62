using System;

namespace PelnoTia.GPSToolKit
{
    /// <summary>
    /// Longitude.
    /// </summary>
    /// <remarks>Version 2.1.1</remarks>
    public class Longitude : Angle
    {
        /// <summary>
        /// Hemisphere label to use for the western hemisphere in all string output methods.  
        /// Change this value to use a custom label.
        /// </summary>
        private static string DefaultWesternHemisphereLabel = "W";

        /// <summary>
        /// Hemisphere label to use for the eastern hemisphere in all string output methods.
        /// Change this value to use a custom label.
        /// </summary>
        private static string DefaultEasternHemisphereLabel = "E";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Longitude() : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="LonInDecimalDegrees">Longitude in decimal degrees.</param>
        public Longitude(double LonInDecimalDegrees)
        {
            // The range excludes both ends, so exactly 180 and -180 both throw.
            if (LonInDecimalDegrees >= 180 ||
                LonInDecimalDegrees <= -180)
            {
                throw new ArgumentException("Longitude must be between -180 and 180 degrees.");
            }

            this.Degrees = LonInDecimalDegrees;
        }

        /// <summary>
        /// Output longitude in decimal degrees including direction.
        /// </summary>
        /// <returns>
        ///     Example output: 180.000000  W
        /// </returns>
        public string ToDecimalDegreesString()
        {
            return ToDecimalDegreesString(Longitude.DefaultDegLabel, DefaultWesternHemisphereLabel, DefaultEasternHemisphereLabel);
        }

        /// <summary>
        /// Output longitude in decimal degrees including direction with specified hemisphere labels.
        /// </summary>
        /// <param name="WesternHemisphereLabel">Hemisphere label to use if western hemisphere.</param>
        /// <param name="EasternHemisphereLabel">Hemisphere label to use if eastern hemisphere.</param>
        /// <returns>
        ///     Example output: 180.000000 W
        /// </returns>
        public string ToDecimalDegreesString(string WesternHemisphereLabel, string EasternHemisphereLabel)
        {
            return ToDecimalDegreesString(Longitude.DefaultDegLabel, WesternHemisphereLabel, EasternHemisphereLabel);
        }

        /// <summary>
        /// Output longitude in decimal degrees including direction with specified hemisphere and degree labels.
        /// </summary>
        /// <param name="DegreeLabel">Label to use for degrees if value is gotten in degrees.</param>
        /// <param name="WesternHemisphereLabel">Label to use if western hemisphere.</param>
        /// <param name="EasternHemisphereLabel">Label to use if eastern hemisphere.</param>
        /// <returns>
        ///        Example output: 180.000000° W
        /// </returns>
        public string ToDecimalDegreesString(string DegreeLabel, string WesternHemisphereLabel, string EasternHemisphereLabel)
        {
            // An invalid value returns fixed text instead of throwing.
            if (!this.IsValid)
            {
                return "Longitude not available";
            }

            if (this.IsWesternHemisphere)
            {
                double absoluteDeg = Math.Abs(this.ValueInDegrees);
                // The sign is dropped and the hemisphere is shown by the label. "000.000000" pads
                // to three integer digits, so -5.25 prints as "005.250000", then the degree label,
                // two spaces and the western label.
                return absoluteDeg.ToString("000.000000") + DegreeLabel + "  " + WesternHemisphereLabel;
            }
            else // eastern hemisphere
            {
                // Zero takes this branch, because IsWesternHemisphere is false for 0.
                return Math.Abs(this.ValueInDegrees).ToString("000.000000") + DegreeLabel + "  " + EasternHemisphereLabel;
            }
        }

        /// <summary>
        /// Output longitude in degrees and minutes including direction.
        /// Example output: 180° 00.00000' W 
        /// </summary>
        /// <returns></returns>
        public string ToDegreesMinutesString()
        {
            return ToDegreesMinutesString(DefaultWesternHemisphereLabel, DefaultEasternHemisphereLabel);
        }

        /// <summary>
        /// Output longitude in degrees and minutes including direction with hemisphere label specification.
        /// Example output: 180° 00.00000' W 
        /// </summary>
        /// <param name="WesternHemisphereLabel">Label to use if western hemisphere.</param>
        /// <param name="EasternHemisphereLabel">Label to use if eastern hemisphere.</param>
        /// <returns></returns>
        public string ToDegreesMinutesString(string WesternHemisphereLabel, string EasternHemisphereLabel)
        {
            return ToDegreesMinutesString(Longitude.DefaultDegLabel, Longitude.DefaultMinLabel, 
                WesternHemisphereLabel, EasternHemisphereLabel);
        }

        /// <summary>
        /// Output longitude in degrees and minutes including direction with hemisphere and degree/minute label specifications.
        /// Example output: 180° 00.00000' W 
        /// </summary>
        /// <param name="DegreesLabel">Label to use for degrees unit.</param>
        /// <param name="MinutesLabel">Label to use for minutes unit.</param>
        /// <param name="WesternHemisphereLabel">Label to use if western hemisphere.</param>
        /// <param name="EasternHemisphereLabel">Label to use if eastern hemisphere.</param>
        /// <returns></returns>
        public string ToDegreesMinutesString(string DegreesLabel, string MinutesLabel,
            string WesternHemisphereLabel, string EasternHemisphereLabel)
        {
            // The degrees-minutes form uses one space before the hemisphere label, while the
            // decimal form uses two.
            if (!this.IsValid) return "Longitude not available";
            double absoluteDec = Math.Abs(ValueInDegrees);
            // For example, 10.5042 gives deg 10 and min 30.252, printed as "010", the degrees
            // label, " 30.25200" and the minutes label.
            int deg = (int)Math.Floor(absoluteDec);
            double min = Math.Abs((absoluteDec - deg) * 60);
            string output = deg.ToString("000") + DegreesLabel + " " + min.ToString("00.00000") + MinutesLabel;
            if (IsWesternHemisphere) return output + " " + WesternHemisphereLabel;
            else return output + " " + EasternHemisphereLabel;
        }

        /// <summary>
        /// Output longitude in degrees, minutes, and seconds including direction.
        /// Example output: 180° 00' 00.0000" W 
        /// </summary>
        /// <returns></returns>
        public string ToDegreesMinutesSecondsString()
        {
            return ToDegreesMinutesSecondsString(DefaultWesternHemisphereLabel, DefaultEasternHemisphereLabel);
        }

        /// <summary>
        /// Output longitude in degrees, minutes, and seconds including direction with hemisphere label specification.
        /// Example output: 180° 00' 00.0000" W 
        /// </summary>
        /// <param name="WesternHemisphereLabel">Label to use if western hemisphere.</param>
        /// <param name="EasternHemisphereLabel">Label to use if eastern hemisphere.</param>
        /// <returns></returns>
        public string ToDegreesMinutesSecondsString(string WesternHemisphereLabel, string EasternHemisphereLabel)
        {
            return ToDegreesMinutesSecondsString(Longitude.DefaultDegLabel, Longitude.DefaultMinLabel, 
                Longitude.DefaultSecLabel, WesternHemisphereLabel, EasternHemisphereLabel);
        }

        /// <summary>
        /// Output longitude in degrees, minutes and seconds including direction with hemisphere and degree/minute/second label specifications.
        /// Example output: 180° 00' 00.0000" W 
        /// </summary>
        /// <param name="DegreesLabel">Label to use for degrees unit.</param>
        /// <param name="MinutesLabel">Label to use for minutes unit.</param>
        /// <param name="SecondsLabel">Label to use for seconds unit.</param>
        /// <param name="WesternHemisphereLabel">Label to use if western hemisphere.</param>
        /// <param name="EasternHemisphereLabel">Label to use if eastern hemisphere.</param>
        public string ToDegreesMinutesSecondsString(string DegreesLabel, string MinutesLabel, string SecondsLabel,
            string WesternHemisphereLabel, string EasternHemisphereLabel)
        {
            if (!this.IsValid) return "Longitude not available";
            double absoluteDec = Math.Abs(ValueInDegrees);
            int deg = (int)Math.Floor(absoluteDec);
            double min = Math.Abs((absoluteDec - deg) * 60);
            // Seconds come from the fractional minutes. For example, 10.5042 gives min 30.252 and
            // sec 15.12, printed as "010", "30" and "15.1200" with their labels.
            double sec = Math.Abs((min - Math.Floor(min)) * 60);
            // Whole minutes, as Latitude takes them: "00" alone would round them.
            string output = deg.ToString("000") + DegreesLabel + " " + Math.Floor(min).ToString("00") + MinutesLabel + " " + sec.ToString("00.0000") + SecondsLabel;
            if (IsWesternHemisphere) return output + " " + WesternHemisphereLabel;
            else return output + " " + EasternHemisphereLabel;
        }

        /// <summary>
        /// Determine if this longitude is in the western hemisphere (a negative value)
        /// </summary>
        public bool IsWesternHemisphere
        {
            get
            {
                // Zero counts as eastern, and only negative values are western.
                return this.ValueInDegrees < 0;
            }
        }
    }
}
