/*
 * Turns enum values into display text. A DescriptionAttribute text plus an optional suffix is used
 * as a resource key. A key starting with "%%%" stands for literal text when no resource matches.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;


namespace cytaRio.Shared
{
	public sealed class EnumUtilityShared
	{
		/// <summary>
		/// bOk is true only when a resource or %%% text was found. Values without a named member or
		/// without the attribute return ToString with bOk false. An attribute key that finds
		/// neither returns the resource result, which may be null. The suffix is appended before
		/// the %%% check, so description "%%%Volt" with suffix "s" returns "Volts".
		/// </summary>
		public static string GetStringByEnum(Object enumObject, string descriptionSuffix, out bool bOk)
		{
			bOk = false;
			string sResult = null;
			Type enumType = enumObject.GetType();

			string enumName = Enum.GetName(enumType, enumObject);
			DescriptionAttribute attribute = enumName == null ? null :
				Attribute.GetCustomAttribute(enumType.GetField(enumName), typeof(DescriptionAttribute)) as DescriptionAttribute;

			if (attribute != null)
			{
				string sDescription = attribute.Description + descriptionSuffix;
				sResult = Properties.Resources.ResourceManager.GetString(sDescription);
				if (String.IsNullOrEmpty(sResult))
				{
					//try non localized attribute
					if (sDescription.Length > 3 && sDescription.StartsWith("%%%"))
					{
						sResult = sDescription.Substring(3, sDescription.Length - 3);
						bOk = true;
					}
					return sResult;                    
				}
				else
				{
					bOk = true;
				}
				return sResult;
			}

			// If no description is found return the enum name
			return enumObject.ToString();
		}

		public static string GetStringByEnum(Object enumObject, out bool bOk)
		{
			return GetStringByEnum(enumObject, string.Empty, out bOk);
		}

		public static string GetStringByEnum(Object enumObject)
		{
			bool dummy;
			return EnumUtilityShared.GetStringByEnum(enumObject, string.Empty, out dummy);
		}

		public static string GetStringByEnum(Object enumObject, string suffix)
		{
			bool dummy;
			return EnumUtilityShared.GetStringByEnum(enumObject, suffix, out dummy);
		}

		/// <summary>
		/// Strips the %%% prefix when present; otherwise returns the resource text for the id,
		/// which is null when no resource matches.
		/// </summary>
		public static string GetStringById(string id)
		{
			if (id.StartsWith("%%%") && id.Length > 3)
				return id.Substring(3, id.Length - 3);
			
			return Properties.Resources.ResourceManager.GetString(id);
		}
	}
}
