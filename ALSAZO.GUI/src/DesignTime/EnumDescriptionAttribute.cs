using System;
using System.Reflection;

namespace ALSAZO.GUI.DesignTime
{
	/// <summary>
	/// The text shown for an enum value, e.g. [EnumDescription("10°")].
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumDescriptionAttribute : Attribute
	{
		private string m_Description;

		public EnumDescriptionAttribute(string description)
		{
			m_Description = description;
		}

		/// <summary>
		/// The description on the value's field, else the value's name.
		/// </summary>
		public static string GetDescription(Enum value)
		{
			FieldInfo field = value.GetType().GetField(value.ToString());
			if(field != null)
			{
				object[] attributes = field.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);
				if(attributes.Length > 0)
					return ((EnumDescriptionAttribute)attributes[0]).m_Description;
			}
			return value.ToString();
		}
	}
}
