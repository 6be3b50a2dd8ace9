namespace LORDEVEL.SDK.PropertyGrid
{
    /// <summary>
    /// Base on GlobalData, define a static helper class provide the
    /// convert from value to display string
    /// </summary>
    public static class UnitHelper
    {
        /// <summary>
        /// feet
        /// </summary>
        public const string FeetDisplay = "ft";

        /// <summary>
        /// Inch
        /// </summary>
        public const string InchDisplay = "in";

        /// <summary>
        /// Meter
        /// </summary>
        public const string MeterDisplay = "m";

        /// <summary>
        /// Unit labels for display next to values; they match the MeterUnit and GramUnit members
        /// and the feet and inch units.
        /// </summary>
        public const string MillimeterDisplay = "mm";

        public const string CentimeterDisplay = "cm";

        public const string KilometerDisplay = "km";

        public const string GramDisplay = "g";

        public const string KilogramDisplay = "kg";
    }
    
}
