using System;
using Microsoft.Win32;
using System.Drawing;
using System.Globalization;

namespace qualelia.Utility {
	// Wrapper for Registry class
	// Perform any conversion required from standard types
	//

#if !SILVERLIGHT
	/// <summary>
	/// Provides helpful methods for working with the registry. Used to
	/// store settings.
	/// </summary>
	public static class Profiler {
		/// <summary>
		/// Writes an integer value to the registry. Uses standard section.
		/// </summary>
		/// <param name="entry">Value name within section</param>
		/// <param name="val">Value to be written</param>
		public static void WriteProfileInt(string entry, int val) {
			WriteProfileObject(string.Empty, entry, val);
		}

		/// <summary>
		/// Writes an integer value to the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="val">Value to be written</param>
		public static void WriteProfileInt(string section, string entry, int val) {
			WriteProfileObject(section, entry, val);
		}

		/// <summary>
		/// Writes an boolean value to the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="val">Value to be written</param>
		public static void WriteProfileBool(string section, string entry, bool val) {
			WriteProfileObject(section, entry, (val)?"1":"0");
		}

		/// <summary>
		/// Converts a Color to a hex code and stores it in the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="cl">Color of the value to be stored</param>
		public static void WriteProfileColor(string section, string entry, Color cl) {
			string tmp = cl.ToArgb().ToString("X8");
			WriteProfileObject(section, entry, tmp);
		}

		/// <summary>
		/// Writes a Font to the registry. Converts it to string first by using the FontConverter.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="f">Font to be stored</param>
		public static void WriteProfileFont(string section, string entry, Font f) {
			FontConverter fc = new FontConverter();
			string val = fc.ConvertToString(f);
			WriteProfileObject(section, entry, val);
		}

		/// <summary>
		/// Writes a string to the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="val">Value to be written</param>
		public static void WriteProfileString(string section, string entry, string val) {
			WriteProfileObject(section, entry, val);
		}

		/// <summary>
		/// Writes a double to the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="val">Value to be written</param>
		public static void WriteProfileDouble(string section, string entry, double val) {
			WriteProfileObject(section, entry, val.ToString(ni));
		}

		/// <summary>
		/// Writes an array of strings to the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="val">Values to be written</param>
		public static void WriteProfileMultiString(string section, string entry, string[] val) {
			WriteProfileObject(section, entry, val);
		}

		/// <summary>
		/// Writes an object to the registry. Writes are only supported through strings, integers and arrays of strings, so use this one restrictively.
		/// Uses standard section.
		/// </summary>
		/// <param name="entry">Value name</param>
		/// <param name="val">Object to be stored</param>
		public static void WriteProfileObject(string entry, object val) {
			WriteProfileObject(string.Empty, entry, val);
		}

		/// <summary>
		/// Writes an object to the registry. Writes are only supported through strings, integers and arrays of strings, so use this one restrictively.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name</param>
		/// <param name="val">Object to be stored</param>
		public static void WriteProfileObject(string section, string entry, object val) {
			RegistryKey key = GetKey(section, true);
			if(key == null) return;
			key.SetValue(entry, val);
			key.Close();
		}

		/// <summary>
		/// Reads an integer from the registry. Uses standard section.
		/// </summary>
		/// <param name="entry">Value name within section</param>
		/// <param name="defaultVal">Default of value in case it could not be read</param>
		/// <returns>Integer value</returns>
		public static int ReadProfileInt(string entry, int defaultVal) {
			return Convert.ToInt32(ReadProfileObject(string.Empty, entry, defaultVal));
		}

		/// <summary>
		/// Reads an integer from the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="defaultVal">Default of value in case it could not be read</param>
		/// <returns>Integer value</returns>
		public static int ReadProfileInt(string section, string entry, int defaultVal) {
			return Convert.ToInt32(ReadProfileObject(section, entry, defaultVal));
		}

		/// <summary>
		/// Reads a boolean from the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="defaultVal">Default of value in case it could not be read</param>
		/// <returns>Boolean value</returns>
		public static bool ReadProfileBool(string section, string entry, bool defaultVal) {
			return ((string)ReadProfileObject(section, entry, (defaultVal)?"1":"0") == "1");
		}
		/// <summary>
		/// Reads a Color from the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="defCl">Default of value in case it could not be read</param>
		/// <returns>Color value</returns>
		public static System.Drawing.Color ReadProfileColor(string section, string entry, System.Drawing.Color defCl) {
			string tmp = (string)ReadProfileObject(section, entry, string.Empty);
			if(tmp == string.Empty) return defCl;
			return Color.FromArgb(int.Parse(tmp, NumberStyles.HexNumber));
		}

		/// <summary>
		/// Reads a Font from the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="defFont">Default of value in case it could not be read</param>
		/// <returns>Font value</returns>
		public static System.Drawing.Font ReadProfileFont(string section, string entry, System.Drawing.Font defFont) {
			string val = (string)ReadProfileObject(section, entry, string.Empty);
			if(val == string.Empty) return defFont;
			FontConverter fc = new FontConverter();
			return (Font)fc.ConvertFromString(val);
		}

		/// <summary>
		/// Reads a string from the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="defaultVal">Default of value in case it could not be read</param>
		/// <returns>string value</returns>
		public static string ReadProfileString(string section, string entry, string defaultVal) {
			return (string)ReadProfileObject(section, entry, defaultVal);
		}

		/// <summary>
		/// Reads a double value from the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="defaultVal">Default of value in case it could not be read</param>
		/// <returns>double value</returns>
		public static double ReadProfileDouble(string section, string entry, double defaultVal) {
			string tmp = (string)ReadProfileObject(section, entry, string.Empty);
			if(tmp == string.Empty) return defaultVal;
			return double.Parse(tmp, ni);
		}

		/// <summary>
		/// Reads a array of values from the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <returns>string[] array value</returns>
		public static string[] ReadProfileMultiString(string section, string entry) {
			return ReadProfileObject(section, entry, null) as string[];
		}

		/// <summary>
		/// Reads an object of an unknown type from the registry. Uses standard section
		/// </summary>
		/// <param name="entry">Value name within section</param>
		/// <param name="defaultVal">Default of value in case it could not be read</param>
		/// <returns>object value</returns>
		public static object ReadProfileObject(string entry, object defaultVal) {
			return ReadProfileObject(string.Empty, entry, defaultVal);
		}

		/// <summary>
		/// Reads an object of an unknown type from the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		/// <param name="defaultVal">Default of value in case it could not be read</param>
		/// <returns>object value</returns>
		public static object ReadProfileObject(string section, string entry, object defaultVal) {
			RegistryKey key = GetKey(section, true);
			if(key == null) return defaultVal;
			object val = defaultVal;
			try {
				val = key.GetValue(entry, defaultVal);
			} catch(Exception) {
			}
			key.Close();
			return val;
		}

		/// <summary>
		/// Deletes a value from the registry.
		/// </summary>
		/// <param name="section">Section name of the registry</param>
		/// <param name="entry">Value name within section</param>
		public static void DeleteValue(string section, string entry) {
			RegistryKey key = GetKey(section, true);
			if(key == null) return;
			try {
				key.DeleteValue(entry, false);
			} catch(Exception) {
			}
			key.Close();
		}

		// Returns RegistryKey denoted by section
		static RegistryKey GetKey(string section, bool bWriteable) {
			try {
				string subKey = @"Software\qualelia\cytaRio";
				if(section != string.Empty) subKey += @"\" + section;
                RegistryKey key = Registry.CurrentUser.OpenSubKey(subKey, bWriteable);
                if(key == null)
				    key = Registry.CurrentUser.CreateSubKey(subKey);
			    return key;
            } catch(Exception) {
			}
			return null;
		}

		static System.Globalization.NumberFormatInfo ni = new System.Globalization.NumberFormatInfo();
		/// <summary>
		/// Initializes the Class by using a special decimal seperator.
		/// </summary>
		static Profiler() {
			ni.NumberDecimalSeparator = ".";
		}
	}
#endif
}
