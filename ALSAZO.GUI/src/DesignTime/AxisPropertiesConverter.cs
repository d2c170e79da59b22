using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;   
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Collections;

namespace ALSAZO.GUI.DesignTime
{
    public class AxisPropertiesConverter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context,
            Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Splits at the first '|' only, so "a|b|c" gives name "a" and properties "b|c". Returns
        /// false and leaves both outputs empty when no '|' is present, or nothing stands on one
        /// side of it.
        /// </summary>
        protected bool SeparateNameFromProperties(string userString, out string name, out string properties)
        {
            name = "";
            properties = "";
            if (userString.Contains("|"))
            {
                // With RemoveEmptyEntries, a string starting or ending with '|' leaves no second
                // entry.
                string[] splitted = userString.Split(new string[] { "|" }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (splitted.Length < 2)
                    return false;
                name = splitted[0].Trim();
                properties = splitted[1];
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Excpected string format:
        ///    [From]; [To]
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                try
                {
                    string v = (string)value;
                    // An empty string gives the default range 0 to 10.
                    if (v == "")
                        return new AxisProperties(0, 10);

                    // Expects at least two parts, e.g. "0; 10" gives 0 and 10; a third part is
                    // ignored, and fewer than two parts throw.
                    string[] substrings = v.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    substrings[0] = substrings[0].Trim();
                    substrings[1] = substrings[1].Trim();
                    // float.Parse uses the current thread culture, not the culture argument, so
                    // the decimal separator follows the machine's settings.
                    float x1 = float.Parse(substrings[0]);
                    float x2 = float.Parse(substrings[1]);

                    return new AxisProperties(x1, x2);
                }
                catch (Exception ex)
                {
                    // Every parse failure, including index and format errors, is rethrown as
                    // ArgumentException carrying the original message and stack.
                    throw new ArgumentException("Format nicht korrekt: Erwartete Eingabe [min]; [max]. \n" + ex.Message + ex.StackTrace);

                }
            }
            else
                return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            // Allowing InstanceDescriptor lets the designer serialize AxisProperties as a
            // constructor call in generated code.
            if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Convertes an AxisProperties object to a string or and InstanceDescriptor.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value, Type destinationType)
        {            
            try
            {
                // if we're converting an AxisProperties object, then...
                if (value is AxisProperties)
                {
                    // cast the object as an AxisProperties type
                    AxisProperties ASobject = (AxisProperties)value;

                    // create a string representation of the object
                    if (destinationType == typeof(string))
                        return ASobject.ToString();

                    // if we're converting an AxisProperties object into a InstanceDescriptor,
                    // then we want to hand off instantiation duties, to the runtime

                    if (destinationType == typeof(InstanceDescriptor))
                    {
                        // create a new InstanceDescriptor that points to the full AxisProperties constructor
                        ConstructorInfo ci = typeof(AxisProperties).GetConstructor(new Type[] { typeof(float), typeof(float),
                            typeof(string), typeof(string), typeof(string), typeof(Color), typeof(AxisEnlarge), typeof(string),
                            typeof(int), typeof(int), typeof(int), typeof(bool) });

                        // hook this into a newly-created InstanceDescriptor that says,
                        // "use this constructor, with every value, to create an instance"
                        return new InstanceDescriptor(ci, new object[] { ASobject.Min, ASobject.Max, ASobject.Title,
                            ASobject.Unit, ASobject.NumberFormat, ASobject.LabelFontColor, ASobject.Enlarge,
                            ASobject.FontFamilyName, ASobject.FontSize, ASobject.MinPx, ASobject.FontStyle, ASobject.Invisible });
                    }
                }
                // Types this converter does not handle go to the base converter; its errors are
                // wrapped below too.
                return base.ConvertTo(context, culture, value, destinationType);
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Format nicht korrekt: Erwartete Eingabe [min]; [max]. \n" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Tells the property grid to rebuild the object through CreateInstance when a sub-property
        /// is edited.
        /// </summary>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary dict)
        {

            // Every key must be present with its exact boxed type; for example an int in place of
            // a float makes the cast throw, which is wrapped below.
            try
            {
                // create a new AxisProperties object and return it to the caller
                return new AxisProperties(
                    (float)dict["Min"],
                    (float)dict["Max"],
                    (string)dict["Title"],
                    (string)dict["Unit"],
                    (string)dict["NumberFormat"],
                    (Color)dict["LabelFontColor"],
                    (AxisEnlarge)dict["Enlarge"],
                    (string)dict["FontFamilyName"],
                    (int)dict["FontSize"],
                    (int)dict["MinPx"],
                    (int)dict["FontStyle"],
                    (bool)dict["Invisible"]);
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Beim erzeugen des AxisProperties Objekts trat ein Fehler auf.\n" + ex.Message + ex.StackTrace);
            }
        }
    }
}
