using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace ALSAZO.GUI.DesignTime
{
    /// <summary>
    /// Type converter for AxisValues
    /// </summary>
    public class AxisValuesConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// CanConvertFrom
		/// TypeConverter method override. 
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="sourceType">A Type that represents the type you want to convert from.</param>
		/// <returns>true if conversion is possible</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted so the property grid can take typed text such as "0:10".
            if (sourceType == typeof(string))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Tries to decompose XML tag 
        /// [Offset, Length]-
        /// into pair, returns true on success 
        /// </summary>
        protected bool SplitDashSepratedParameter(
                                                    string parameter,
                                                    out string offset,
                                                    out string length )
        {
            string [] res;

            offset = "";
            length = "";

            /* Standard parse */
            if ( false == parameter.Contains("-") )
            {
                return false;
            }

            // Splits at the first dash only, so "3-4-5" gives offset "3" and length "4-5"; only
            // the offset is trimmed. A dash with nothing on one side is no pair.
            res = parameter.Split(new string[] { "-" }, 2,
                                        StringSplitOptions.RemoveEmptyEntries);
            if (res.Length < 2)
                return false;

            offset = res[0].Trim();
            length = res[1];

            return true;
        }

        /// <summary>
        /// ConvertFrom
		/// TypeConverter method override.
		/// </summary>
		/// <param name="context">ITypeDescriptorContext</param>
        /// <param name="culture">CultureInfo</param>
		/// <param name="value">Object</param>
		/// <returns>converted object</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                try
                {
                    string s = (string)value;

                    /* Standard parse */
                    if (s == "")
                    {
                        return new AxisValues(0.0f, 10.0f,
                                    AnchorStyles.Left | AnchorStyles.Right);
                    }
                    
                    // Expects "start:length"; text without a colon leaves res with one entry and
                    // the res[1] access throws, which the catch turns into an ArgumentException.
                    string[] res = s.Split(new string[] { ":" },
                                           StringSplitOptions.RemoveEmptyEntries);
                    res[0] = res[0].Trim();
                    res[1] = res[1].Trim();

                    /* Starndard parse */
                    float start = float.Parse(res[0]);
                    float length = float.Parse(res[1]);

                    return new AxisValues(start, length,
                                                AnchorStyles.Left | AnchorStyles.Right);
                }
                catch (Exception e)
                {
                    // Every parse failure is reported as ArgumentException, which the designer
                    // shows as an invalid property value.
                    throw new ArgumentException("Can not convert value: " + e.Message + e.StackTrace);
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// CanConvertTo
		/// TypeConverter method override.
		/// </summary>
		/// <param name="context">A ITypeDescriptorContext</param>
		/// <param name="destinationType">The Type to convert to</param>
		/// <returns>true if conversion is possible</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // InstanceDescriptor support lets designer serialization write constructor code for
            // the value.
            if ((destinationType == typeof(string))||
                (destinationType == typeof(InstanceDescriptor)))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// ConvertTo
		/// TypeConverter method override.
		/// </summary>
		/// <param name="context">ITypeDescriptorContext</param>
        /// <param name="culture">CultureInfo</param>
		/// <param name="value">Object</param>
		/// <param name="destinationType">The Type to convert to</param>
		/// <returns>converted object</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            try
            {
                AxisValues sv = value as AxisValues;

                if (sv != null)
                {
                    if (destinationType == typeof(string))
                    {
                        return sv.ToString();
                    }

                    if (destinationType == typeof(InstanceDescriptor))
                    {
                        object[] param = new object[] { sv.Start, sv.End, sv.Anchor, sv.Tag, sv.Format, sv.Unit,
                                                        sv.Decimals, sv.LargeDecimals, sv.FullBitLength, sv.SignedMode };

                        Type[] types = new Type[] { typeof(float), typeof(float), typeof(AnchorStyles), typeof(string), typeof(string),
                                                    typeof(string), typeof(int), typeof(int), typeof(int), typeof(bool) };

                        // Describes a call of the full constructor with every value, so the
                        // generated code rebuilds the same object.
                        return new InstanceDescriptor(typeof(AxisValues).GetConstructor(types), param);
                    }
                }
            
                return base.ConvertTo(context, culture, value, destinationType);
            }
            catch (Exception e)
            {
                throw new ArgumentException("Can not convert AxisValues: " + e.Message + e.StackTrace);
            }
        }

        #region [ CreateInstance ]
        /// <summary>
        /// GetCreateInstanceSupported
		/// TypeConverter method override.
		/// </summary>
		/// <param name="context">A ITypeDescriptorContext that provides a format context.</param>
		/// <returns>true if CreateInstance() should be called to create the object</returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // True so that editing an expanded sub-property rebuilds the whole object through
            // CreateInstance.
            return true;
        }

        /// <summary>
        /// CreateInstance
		/// TypeConverter method override.
		/// </summary>
		/// <param name="context">A ITypeDescriptorContext that provides a format context.</param>
        /// <param name="propertyValues">A dictionary of new property values</param>
		/// <returns>converted object</returns>
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            try
            {                                   
                // Keys must match the AxisValues property names; a missing key or wrong type fails
                // the cast and is rethrown as ArgumentException.
                return new AxisValues( (float)propertyValues["Start"],
                                       (float)propertyValues["End"],
                                       (AnchorStyles)propertyValues["Anchor"],
                                       (string)propertyValues["Tag"],
                                       (string)propertyValues["Format"],
                                       (string)propertyValues["Unit"],
                                       (int)propertyValues["Decimals"],
                                       (int)propertyValues["LargeDecimals"],
                                       (int)propertyValues["FullBitLength"],
                                       (bool)propertyValues["SignedMode"] );
            }
            catch(Exception e)
            {
                throw new ArgumentException("Can not Create AxisValues object" + e.Message + e.StackTrace);
            }
        }
        #endregion
    }
}
