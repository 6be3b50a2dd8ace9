using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;


namespace LORDEVEL.SDK.PropertyGrid
{
    #region - Base Define -

    /** 
     * 1. UITypeEditor        : 提供使用UITypeEditor的方式编辑格式
     * 2. TypeConverter       : 提供直接从当前编辑格式转移到目标编辑格式，例如字符串格式转换为数字，但是目标类需要实现接口
     * 
     */

    /// <summary>
    /// Type类型是公制英制转换的抽象基类，其中继承TypeConverter 重新指定ConvertToSting和ConvertFromString
    /// </summary>
    public abstract class BaseUnitConvertor : TypeConverter
    {
        /// <summary>
        /// true makes every entered value absolute before unit scaling; the Signed subclasses set
        /// false.
        /// </summary>
        protected bool mIgnoreSign = true;
        #region - TypeConverter -

        /// <summary>
        /// 可转换类型 用于重载
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // string, double and uint are accepted; the derived ConvertFrom methods parse strings and
            // take doubles and uints as stored values.
            if (sourceType == typeof(string))
            {
                return true;
            }
            if (sourceType == typeof(double))
            {
                return true;
            }
            if (sourceType == typeof(uint))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// 该类对象可转换为其他类型，用于重载
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context,
            Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        #endregion
    }
    #endregion

    #region - Boolean -

    /// <summary>
    /// 该类用于实现BaseProperties下共用对象List属性类型
    /// 用于实现布尔值的文本显示
    /// <para> 使用示例 </para>
    /// <para>[TypeConverter(typeof(LocalizationBooleanConverter))] </para>
    /// <para> DisplayName 为显示在PropertyGrid的全局变量名 </para>
    /// <para> Value 全局变量类型决定了是编辑变量还是将要执行的命令 </para>
    /// </summary>
    public class LocalizationBooleanConverter : BooleanConverter
    {
        public LocalizationBooleanConverter() : base()
        {
            // The labels are "True" and "False"; Boolean.ToString gives these in every culture.
            mTrueString = true.ToString();
            mFalseString = false.ToString();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // value must be a boxed bool or the cast throws; destType is not checked.
            if ((bool)value == true && !string.IsNullOrEmpty(mTrueString))
            {
                return mTrueString;
            }

            if ((bool)value == false && !string.IsNullOrEmpty(mFalseString))
            {
                return mFalseString;
            }

            return base.ConvertTo(context, culture, value, destType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // An exact, case-sensitive match comes first. Other text such as "true" falls through
            // to BooleanConverter, which parses without regard to case.
            if ((string)value == mTrueString)
            {
                return true;
            }

            if ((string)value == mFalseString)
            {
                return false;
            }

            return base.ConvertFrom(context, culture, value);
        }

        private string mTrueString = null;
        private string mFalseString = null;
    }
    #endregion

    #region - ENum -
    /// <summary>
    /// 该类用于实现BaseProperties下共用对象List属性类型
    /// 用于按枚举值的Description显示枚举
    /// <para> 使用示例 </para>
    /// <para>[TypeConverter(typeof(LocalizationEnumConverter))] </para>
    /// <para> DisplayName 为显示在PropertyGrid的全局变量名 </para>
    /// <para> Value 全局变量类型决定了是编辑变量还是将要执行的命令 </para>
    /// </summary>
    public class LocalizationEnumConverter : EnumConverter
    {
        public LocalizationEnumConverter(Type type) : base(type)
        {
            _enumType = type;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Shows the member's Description, or else its name. A value that is not a single named
            // member has no name, so GetField receives null and throws.
            var da = (DescriptionAttribute)Attribute.GetCustomAttribute(_enumType.GetField(Enum.GetName(_enumType, value)), typeof(DescriptionAttribute));
            return da != null ? da.Description : value.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            FieldInfo[] fis = _enumType.GetFields();
            // Matches the text against each public field's Description or name in declaration
            // order; the first exact, case-sensitive match wins.
            foreach (var field in fis)
            {
                var da = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                var desc = da?.Description ?? field.Name;
                if (desc == (string)value)
                {
                    return Enum.Parse(_enumType, field.Name);
                }
            }
            // The fallback parses member names, comma-separated names or numbers,
            // case-sensitively. Anything else throws ArgumentException.
            return Enum.Parse(_enumType, (string)value);
        }

        private readonly Type _enumType;
    }
    #endregion

    #region - Meter UnitConvertor -

    /// <summary>
    /// +-± 符号保留
    /// </summary>
    public class SignedMeasureUnitConverter : MeasureUnitConvertor
    {
        public SignedMeasureUnitConverter() : base()
        {
            // Keeps the sign, so "-25 [mm]" stays negative.
            mIgnoreSign = false;
        }
    }

    /// <summary>
    /// 该类用于实现PropertyGrid的Value类型类型强制转换，从Txt中旧的形式，显示到公英制显示
    /// <para>[TypeConverter(typeof(MeasureUnitConvertor))]</para>
    /// <para> 公制（mm，cm，m）， 英制（in，ft） []是单位显示，而()则是属性显示长度，单位是度量单位，而非显示文字 </para>
    /// <para>[MeasureUnitProperty(GlobalData.MeterUnit.Millimeter)] </para>
    /// <para> DisplayName 为显示在PropertyGrid的全局变量名</para>
    /// <para> Value 全局变量类型决定了是编辑变量还是将要执行的命令</para>
    /// </summary>
    public class MeasureUnitConvertor : BaseUnitConvertor
    {
        public MeasureUnitConvertor() : base()
        {
            // Entries are made absolute, so "-25" is read as 25.
            mIgnoreSign = true;
        }

        /// <summary>
        /// 转换类型
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Only double values are formatted with units; anything else goes to the base
                // converter.
                if (value is double)
                {
                    MeasureUnitPropertyAttribute mupa = null;

                    // Looks up the edited property by display name, case-insensitively; the last
                    // match with the attribute wins. A call without a context throws here.
                    foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(context.Instance))
                    {
                        var attr = pd.Attributes[typeof(MeasureUnitPropertyAttribute)];
                        if (attr != null &&
                            string.CompareOrdinal(pd.DisplayName.ToUpper(), context.PropertyDescriptor.DisplayName.ToUpper()) == 0)
                        {
                            mupa = (MeasureUnitPropertyAttribute)attr;
                        }
                    }

                    if (mupa != null)
                    {
                        return ConvertTo(mupa.MeasureUnit, value);
                    }

                    // Without a MeasureUnitProperty the value is shown as stored, with four
                    // decimals and no unit.
                    return ((double)value).ToString("0.0000");
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        /// <summary>
        /// 转换类型
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                MeasureUnitPropertyAttribute mupa = null;

                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(context.Instance))
                {
                    var attr = pd.Attributes[typeof(MeasureUnitPropertyAttribute)];
                    if (attr != null &&
                        string.CompareOrdinal(pd.DisplayName.ToUpper(), context.PropertyDescriptor.DisplayName.ToUpper()) == 0)
                    {
                        mupa = (MeasureUnitPropertyAttribute)attr;
                    }
                }

                if (mupa != null)
                {
                    return ConvertFrom(mupa.MeasureUnit, value, mIgnoreSign);
                }
                else
                {
                    var fValue = 0.0;
                    // Parses with the current culture, so the decimal separator follows the UI
                    // culture.
                    if (!double.TryParse(value as string, out fValue))
                    {
                        throw new NotSupportedException("Unable To Convert Unit Value");
                    }
                    return fValue;
                }
            }
            // A double or uint is already the stored value; any other value gives 0.0.
            return value is double || value is uint ? Convert.ToDouble(value) : 0.0;
        }

        /// <summary>
        /// 转换类型 - 用于外部调用UnitConvertor.ConvertFrom
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="value"></param>
        /// <param name="ignoreSign"></param>
        /// <returns></returns>
        public static object ConvertFrom(GlobalData.MeterUnit unit, object value, bool ignoreSign)
        {
            // value must be a string. For "12.5 [mm]", atPos is 5 and endPos is 8, giving the
            // number "12.5 " and the unit "mm". The bracket kinds need not match.
            string tmp = (string)value;
            int atPos = tmp.IndexOfAny(new char[] { '{', '[', '(' });
            // A bracket at position 0, or an empty unit like "5[]", falls through. The whole text
            // is then parsed as a number, which fails.
            if (atPos >= 1)
            {
                var v = tmp.Substring(0, atPos);
                var endPos = tmp.IndexOfAny(new char[] { '}', ']', ')' });
                if (endPos >= atPos + 2)
                {
                    var u = tmp.Substring(atPos + 1, endPos - atPos - 1);

                    return ConvertToUnit(v, u, 0, ignoreSign);
                }
            }
            // A bare number is read in the unit the property is shown in. In a Metric project, a
            // Centimeter property reads "25" as 0.25 m.
            return ConvertToUnit(value as string, GetUnitText(unit), 0, ignoreSign);
        }

        /// <summary>
        /// 转换类型 - 用于外部调用UnitConvertor.ConvertTo
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="value"></param>
        /// <param name="withUnitText"></param>
        /// <returns></returns>
        public static string ConvertTo(GlobalData.MeterUnit unit, object value, bool withUnitText = true)
        {
            // Metric project examples, with values stored in metres: Millimeter 0.0125 shows "12.50
            // [mm]", Centimeter 0.123 shows "12.3 [cm]", Meter 1.5 shows "1.500 [m]". withUnitText
            // false drops the bracket but keeps the scaling.
            var unitText = GetUnitText(unit);
            string formatText = GetUnitFormatText(unit);
            // value must be a boxed double; other boxed number types throw on the cast.
            var outValue = ConvertFromMajor((double)value, unit);
            // The unit text is empty only when the project unit is none of Metric, Imperial and
            // USSurvey; the stored value is then shown with four decimals. The bracketed unit lets
            // the shown text be parsed back by ConvertFrom.
            if (!string.IsNullOrEmpty(unitText))
            {
                string result = outValue.ToString(formatText);
                if (withUnitText)
                {
                    result += " [" + unitText + "]";
                }
                return result;
            }

            return ((double)value).ToString("0.0000");
        }

        /// <summary>
        /// 参数转换
        /// </summary>
        /// <param name="unitProperty"></param>
        /// <returns></returns>
        private static string GetUnitText(GlobalData.MeterUnit unitProperty)
        {
            // Imperial and USSurvey share one mapping: Meter is shown in ft, every other unit in
            // in.
            if (GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.Imperial ||
                GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.USSurvey)
            {
                if (unitProperty == GlobalData.MeterUnit.Meter)
                {
                    return "ft";
                }

                return "in";        //类型强制转换到英寸
            }

            // Metric mapping: Centimeter gives cm, Millimeter gives mm, any other unit gives m.
            if (GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.Metric)
            {
                switch (unitProperty)
                {
                    case GlobalData.MeterUnit.Centimeter:
                        {
                            return "cm";
                        }
                    case GlobalData.MeterUnit.Millimeter:
                        {
                            return "mm";
                        }
                    default:
                        {
                            return "m";
                        }
                }
            }

            return ""; // 默认    
        }

        /// <summary>
        /// 参数转换
        /// </summary>
        /// <param name="unitProperty"></param>
        /// <returns></returns>
        private static string GetUnitFormatText(GlobalData.MeterUnit unitProperty)
        {
            if (GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.Imperial ||
                GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.USSurvey)
            {

                // Decimals: three for feet, two for inches.
                if (unitProperty == GlobalData.MeterUnit.Meter)
                {
                    return "0.000";
                }

                return "0.00";        //类型强制转换到英寸
            }

            // Metric decimals: one for cm, two for mm, three for m and every other case.
            if (GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.Metric)
            {
                switch (unitProperty)
                {
                    case GlobalData.MeterUnit.Centimeter:
                        {
                            return "0.0";
                        }
                    case GlobalData.MeterUnit.Millimeter:
                        {
                            return "0.00";
                        }
                }
            }

            return "0.000"; // 默认    
        }

        /// <summary>
        /// 参数转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="outUnit"></param>
        /// <returns></returns>
        private static double ConvertFromMajor(double value, GlobalData.MeterUnit outUnit)
        {
            if (GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.Imperial ||
                GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.USSurvey)
            {
                // Stored feet: a Meter property is shown in ft as is, every other unit in in.
                return GlobalData.MeterUnit.Meter == outUnit ? value : value * 12.0;
            }

            // Stored metric values are in metres. Centimeter multiplies by 100, Millimeter by 1000,
            // anything else stays as is.
            if (GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.Metric)
            {
                if (GlobalData.MeterUnit.Centimeter == outUnit)
                {
                    return value * 100.0;
                }

                if (GlobalData.MeterUnit.Millimeter == outUnit)
                {
                    return value * 1000.0;
                }
            }

            return value;
        }

        /// <summary>
        /// 参数转换
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="strUnit"></param>
        /// <param name="unitPropertyOutput"></param>
        /// <param name="ignoreSign"></param>
        /// <returns></returns>
        private static double ConvertToUnit(string strValue, string strUnit, int unitPropertyOutput, bool ignoreSign)
        {
            var fValue = 0.0;
            // A parse failure throws NotSupportedException, which rejects the entry.
            if (!double.TryParse(strValue, out fValue))
            {
                throw new NotSupportedException("Unable To Convert Unit Value");
            }
            // The sign is dropped before scaling, so "-25 [cm]" becomes 0.25 m in a Metric project.
            if (ignoreSign)
            {
                fValue = Math.Abs(fValue);
            }

            // No unit text means no scaling at all.
            if (string.IsNullOrEmpty(strUnit))
            {
                return fValue;
            }

            if (GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.Imperial ||
                GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.USSurvey)
            {
                var result = fValue;
                // Unit names match case-insensitively, so "MM" and "mm" are the same. In Imperial
                // and USSurvey projects the result is in feet: 1 m is 3.28083989501 ft, "30.48
                // [cm]" gives about 1.0, and "18 [in]" gives 1.5. ft or an unknown unit is taken
                // as feet.
                if (string.CompareOrdinal(strUnit.ToUpper(), "m".ToUpper()) == 0)
                {
                    result = fValue * 3.28083989501;
                }
                else if (string.CompareOrdinal(strUnit.ToUpper(), "cm".ToUpper()) == 0)
                {
                    result = fValue * 0.0328083989501;
                }
                else if (string.CompareOrdinal(strUnit.ToUpper(), "mm".ToUpper()) == 0)
                {
                    result = fValue * 0.00328083989501;
                }
                else if (string.CompareOrdinal(strUnit.ToUpper(), "in".ToUpper()) == 0)
                {
                    result = fValue / 12.0;
                }

                if (unitPropertyOutput != 0)
                {
                    result = fValue * 12.0;
                }

                return result;
            }
            else if (GlobalData.ProjectMeasureUnit == GlobalData.MeasureUnitType.Metric)
            {
                // Metric projects store metres: "12 [in]" gives 0.3048 and "2 [ft]" gives 0.6096. m
                // or an unknown unit such as "yd" is taken as metres.
                var result = fValue;
                if (string.CompareOrdinal(strUnit.ToUpper(), "cm".ToUpper()) == 0)
                {
                    result = fValue / 100.0;
                }
                if (string.CompareOrdinal(strUnit.ToUpper(), "mm".ToUpper()) == 0)
                {
                    result = fValue / 1000.0;
                }
                else if (string.CompareOrdinal(strUnit.ToUpper(), "in".ToUpper()) == 0)
                {
                    result = fValue * 0.0254;
                }
                else if (string.CompareOrdinal(strUnit.ToUpper(), "ft".ToUpper()) == 0)
                {
                    result = fValue * 0.3048;
                }

                if (1 == unitPropertyOutput)
                {
                    result = fValue * 100.0;
                }
                else if (2 == unitPropertyOutput)
                {
                    result = fValue * 1000.0;
                }

                return result;
            }
            // Other project unit settings take the number unchanged.
            return fValue;
        }
    }

    /// <summary>
    /// 该类用于实现PropertyGrid的Value类型类型强制转换，从Txt中旧的形式，显示到公英制显示
    /// <para>- [TypeConverter(typeof(MeasureUnitConvertor))]</para>
    /// <para>- 公制（mm，cm，m）， 英制（in，ft）</para>
    /// <para>- []是单位显示，而()则是属性显示长度，单位是度量单位，而非显示文字 </para>
    /// <para>- [MeasureUnitProperty(GlobalData.MeterUnit.Millimeter)] </para>
    /// <para>- DisplayName 为显示在PropertyGrid的全局变量名</para>
    /// <para>- Value 全局变量类型决定了是编辑变量还是将要执行的命令</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MeasureUnitPropertyAttribute : Attribute
    {
        private GlobalData.MeterUnit mType;

        /// <summary>
        /// Names the unit a property is shown and entered in. Converters find it by matching
        /// display names.
        /// </summary>
        public MeasureUnitPropertyAttribute(GlobalData.MeterUnit type)
        {
            mType = type;
        }

        public GlobalData.MeterUnit MeasureUnit
        {
            get { return mType; }
        }
    }
    #endregion

    #region - Weight Unit Convertor -

    /// <summary>
    /// +-± 符号保留
    /// </summary>
    public class SignedWeightUnitConverter : WeightUnitConverter
    {
        public SignedWeightUnitConverter() : base()
        {
            // Keeps the sign of entered weights.
            mIgnoreSign = false;
        }
    }

    /// <summary>
    /// 该类用于实现PropertyGrid的Value类型类型强制转换，从Txt中旧的形式，显示到带单位的重量显示
    /// <para>[TypeConverter(typeof(WeightUnitConverter))]</para>
    /// <para> 重量单位（g，kg） []是单位显示 </para>
    /// <para>[WeightUnitProperty(0)] </para>
    /// <para> DisplayName 为显示在PropertyGrid的全局变量名</para>
    /// <para> Value 全局变量类型决定了是编辑变量还是将要执行的命令</para>
    /// </summary>
    public class WeightUnitConverter : BaseUnitConvertor
    {
        /// <summary>
        /// Entered weights are made absolute.
        /// </summary>
        public WeightUnitConverter() : base()
        {
            mIgnoreSign = true;
        }

        /// <summary>
        /// 转换类型
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value is double)
                {
                    WeightUnitPropertyAttribute wupa = null;

                    // Same display-name lookup as MeasureUnitConvertor; the last match wins.
                    foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(context.Instance))
                    {
                        var attr = pd.Attributes[typeof(WeightUnitPropertyAttribute)];
                        if (attr != null &&
                            string.CompareOrdinal(pd.DisplayName.ToUpper(), context.PropertyDescriptor.DisplayName.ToUpper()) == 0)
                        {
                            wupa = (WeightUnitPropertyAttribute)attr;
                        }
                    }

                    if (wupa != null)
                    {
                        return ConvertTo(wupa.WeightUnit, value);
                    }

                    return ((double)value).ToString("0.0000");
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// 转换类型
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                WeightUnitPropertyAttribute wupa = null;

                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(context.Instance))
                {
                    var attr = pd.Attributes[typeof(WeightUnitPropertyAttribute)];
                    if (attr != null &&
                        string.CompareOrdinal(pd.DisplayName.ToUpper(), context.PropertyDescriptor.DisplayName.ToUpper()) == 0)
                    {
                        wupa = (WeightUnitPropertyAttribute)attr;
                    }
                }

                if (wupa != null)
                {
                    return ConvertFrom(wupa.WeightUnit, value, mIgnoreSign);
                }
                else
                {
                    var fValue = 0.0;
                    if (!double.TryParse(value as string, out fValue))
                    {
                        throw new NotSupportedException("Unable To Convert Unit Value");
                    }
                    return fValue;
                }
            }
            return value is double || value is uint ? Convert.ToDouble(value) : 0.0;
        }

        /// <summary>
        /// 转换类型 - 用于外部调用UnitConvertor.ConvertFrom
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="value"></param>
        /// <param name="ignoreSign"></param>
        /// <returns></returns>
        public static object ConvertFrom(int unit, object value, bool ignoreSign)
        {
            // Same bracket parsing as the length converter: "250 [g]" gives 0.25 and "1.2 [kg]"
            // gives 1.2.
            string tmp = (string)value;
            int atPos = tmp.IndexOfAny(new char[] { '{', '[', '(' });
            if (atPos >= 1)
            {
                var v = tmp.Substring(0, atPos);
                var endPos = tmp.IndexOfAny(new char[] { '}', ']', ')' });
                if (endPos >= atPos + 2)
                {
                    var u = tmp.Substring(atPos + 1, endPos - atPos - 1);

                    return ConvertToUnit(v, u, 1, ignoreSign);
                }
            }
            // A bare number is read in the property's unit, so unit 0 reads "250" as 0.25 kg.
            return ConvertToUnit(value as string, GetUnitText(unit), 1, ignoreSign);
        }

        /// <summary>
        /// 转换类型 - 用于外部调用UnitConvertor.ConvertTo
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ConvertTo(int unit, object value)
        {
            // Weights are stored in kg. Unit 0 shows 0.25 as "250.0000 [g]" and unit 1 as "0.2500
            // [kg]". Any other unit number shows the stored value with no unit.
            var unitText = GetUnitText(unit);
            var outValue = ConvertFromMajor((double)value, unit);
            if (!string.IsNullOrEmpty(unitText))
            {
                var result = outValue.ToString("0.0000");

                result += " [" + unitText + "]";
                return result;
            }

            return ((double)value).ToString("0.0000");
        }

        /// <summary>
        /// 参数转换
        /// </summary>
        /// <param name="unitProperty"></param>
        /// <returns></returns>
        private static string GetUnitText(int unitProperty)
        {
            if (unitProperty == (int)GlobalData.GramUnit.Gram)
            {
                return "g";
            }
            if ((int)GlobalData.GramUnit.Kilogram == unitProperty)
            {
                return "kg";
            }
            return ""; // 默认    
        }

        /// <summary>
        /// 参数转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="outUnit"></param>
        /// <returns></returns>
        private static double ConvertFromMajor(double value, int outUnit)
        {
            // Only grams scale; kg and unknown units are shown as stored.
            if (outUnit == (int)GlobalData.GramUnit.Gram)
            {
                return value * 1000.0;
            }
            return value;
        }

        /// <summary>
        /// 参数转换
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="strUnit"></param>
        /// <param name="unitPropertyOutput"></param>
        /// <param name="ignoreSign"></param>
        /// <returns></returns>
        private static double ConvertToUnit(string strValue, string strUnit, int unitPropertyOutput, bool ignoreSign)
        {
            var fValue = 0.0;
            if (!double.TryParse(strValue, out fValue))
            {
                throw new NotSupportedException("Unable To Convert Unit Value");
            }
            if (ignoreSign)
            {
                fValue = Math.Abs(fValue);
            }

            if (string.IsNullOrEmpty(strUnit))
            {
                return fValue;
            }

            // "g" matches case-insensitively; kg and any unknown unit are taken as kilograms.
            if (string.CompareOrdinal(strUnit.ToUpper(), "g".ToUpper()) == 0)
            {
                return fValue / 1000.0;
            }
            return fValue;
        }
    }

    /// <summary>
    /// 该类用于实现PropertyGrid的Value类型类型强制转换，从Txt中旧的形式，显示到带单位的重量显示
    /// <para>- [TypeConverter(typeof(WeightUnitConverter))]</para>
    /// <para>- 重量单位 0：g，1：kg</para>
    /// <para>- []是单位显示 </para>
    /// <para>- [WeightUnitProperty(0)] </para>
    /// <para>- DisplayName 为显示在PropertyGrid的全局变量名</para>
    /// <para>- Value 全局变量类型决定了是编辑变量还是将要执行的命令</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class WeightUnitPropertyAttribute : Attribute
    {
        private int mType;

        /// <summary>
        /// 0 means g and 1 means kg; any other number gives no unit text.
        /// </summary>
        public WeightUnitPropertyAttribute(int type)
        {
            mType = type;
        }

        public int WeightUnit
        {
            get { return mType; }
        }
    }
    #endregion
}
