/*
 * Holds one shared measure-unit setting for the library. Instance creates it on first access with
 * Metric as the default. Outside code reads it through the static ProjectMeasureUnit, and only
 * code in the same assembly can change it through MeasureUnit. The enums list the unit choices.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

namespace LORDEVEL.SDK.PropertyGrid
{
    /// <summary>
    /// Global class
    /// </summary>
    public class GlobalData
    {
        private static GlobalData sInstance;
        private MeasureUnitType mMeasureUnitType;

        public static GlobalData Instance
        {
            get
            {
                // The object is created on first use, so ProjectMeasureUnit reports Metric until
                // something in the assembly sets MeasureUnit.
                if (sInstance == null)
                {
                    sInstance = new GlobalData();
                }

                return sInstance;
            }
        }

        /// <summary>
        /// The constructor is private, so Instance is the only way to get an object.
        /// </summary>
        private GlobalData()
        {
            mMeasureUnitType = MeasureUnitType.Metric;
        }

        /// <summary>
        /// Project measure Unit
        /// </summary>
        public static MeasureUnitType ProjectMeasureUnit
        {
            get { return Instance.MeasureUnit; }
        }

        internal MeasureUnitType MeasureUnit
        {
            get { return mMeasureUnitType; }
            set { mMeasureUnitType = value; }
        }

        #region Internal Definition

        public enum MeasureUnitType
        {
            Metric,   
            Imperial,   
            USSurvey,
            /// <summary>
            /// Because only Unknown is given a value (-1), Metric, Imperial and USSurvey keep 0, 1
            /// and 2 in declaration order.
            /// </summary>
            Unknown = -1,
        }

        public enum MeterUnit
        {
            Millimeter,
            Centimeter,
            Meter,
            Kilometer
        }

        public enum GramUnit
        {
            Gram,
            Kilogram
        }

        #endregion

    }
}
