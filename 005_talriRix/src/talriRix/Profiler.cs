using System;
using System.Drawing;
using System.Globalization;
using Microsoft.Win32;

namespace talriRix
{
    /// <summary>
    /// Handles storing data in the windows registry.
    /// </summary>
    public class Profiler
    {
        private readonly string _baseKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="Profiler"/> class.
        /// </summary>
        /// <param name="baseKey">Root for registry access.</param>
        public Profiler(string baseKey)
        {
            this._baseKey = baseKey;
        }

        /// <summary>
        /// Writes an integer value.
        /// </summary>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="val">Value to write.</param>
        public void WriteProfileInt(string entry, int val)
        {
            this.WriteProfileObject(string.Empty, entry, val);
        }

        /// <summary>
        /// Writes an integer value in a specific registry section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="val">Value to write.</param>
        public void WriteProfileInt(string section, string entry, int val)
        {
            this.WriteProfileObject(section, entry, val);
        }

        /// <summary>
        /// Writes an <see cref="UInt64"/> (unsigned 64 bit) value in a specific registry section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="val">Value to write.</param>
        public void WriteProfileUInt64(string section, string entry, UInt64 val)
        {
            this.WriteProfileObject(section, entry, val.ToString());
        }

        /// <summary>
        /// Writes a boolean value in a specific registry section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="val">Value to write.</param>
        public void WriteProfileBool(string section, string entry, bool val)
        {
            this.WriteProfileObject(section, entry, val ? "1" : "0");
        }

        /// <summary>
        /// Writes a color value in a specific registry section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="cl">The color to write.</param>
        public void WriteProfileColor(string section, string entry, Color cl)
        {
            var val = cl.ToArgb().ToString("X8");
            this.WriteProfileObject(section, entry, val);
        }

        /// <summary>
        /// Writes a font value in a specific registry section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="f">The font to write.</param>
        public void WriteProfileFont(string section, string entry, Font f)
        {
            var converter = new FontConverter();
            var val = converter.ConvertToString(f);
            this.WriteProfileObject(section, entry, val);
        }

        /// <summary>
        /// Writes a size value in a specific registry section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="s">The size to write.</param>
        public void WriteProfileSize(string section, string entry, Size s)
        {
            var converter = new SizeConverter();
            var val = converter.ConvertToInvariantString(s);
            this.WriteProfileObject(section, entry, val);
        }

        /// <summary>
        /// Writes a string value in a specific registry section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="val">Value to write.</param>
        public void WriteProfileString(string section, string entry, string val)
        {
            this.WriteProfileObject(section, entry, val);
        }

        /// <summary>
        /// Writes a <see cref="double"/> value in a specific registry section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="val">Value to write.</param>
        public void WriteProfileDouble(string section, string entry, double val)
        {
            this.WriteProfileObject(section, entry, val.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes an object value.
        /// </summary>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="val">Value to write.</param>
        public void WriteProfileObject(string entry, object val)
        {
            this.WriteProfileObject(string.Empty, entry, val);
        }

        /// <summary>
        /// Writes an object value in a specific registry section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="val">Value to write.</param>
        public void WriteProfileObject(string section, string entry, object val)
        {
            var key = this.GetKey(section, true, false);
            if (key == null)
            {
                return;
            }

            key.SetValue(entry, val);
            key.Close();
        }

        /// <summary>
        /// Reads an integer value
        /// </summary>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defaultVal">Default to return when entry is not existing</param>
        /// <returns>The integer value in the registry, defaultVal if the entry was not found</returns>
        public int ReadProfileInt(string entry, int defaultVal)
        {
            return Convert.ToInt32(this.ReadProfileObject(string.Empty, entry, defaultVal, localMachine: false));
        }

        /// <summary>
        /// Reads an integer value in the given section
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defaultVal">Default to return when entry is not existing.</param>
        /// <returns>The integer value in the registry, defaultVal if the entry was not found</returns>
        public int ReadProfileInt(string section, string entry, int defaultVal)
        {
            return Convert.ToInt32(this.ReadProfileObject(section, entry, defaultVal, localMachine: false));
        }

        /// <summary>
        /// Reads an <see cref="UInt64"/> (unsigned 64 bit) value in the given section.
        /// </summary>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defaultVal">Default to return when entry is not existing</param>
        /// <returns>The 64 bit unsigned integer value in the registry, defaultVal if the entry was not found</returns>
        public UInt64 ReadProfileUInt64(string entry, UInt64 defaultVal)
        {
            return Convert.ToUInt64(this.ReadProfileObject(string.Empty, entry, defaultVal, localMachine: false));
        }

        /// <summary>
        /// Reads an <see cref="UInt64"/> (unsigned 64 bit) value in the given section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defaultVal">Default to return when entry is not existing.</param>
        /// <returns>The 64 bit unsigned integer value in the registry, defaultVal if the entry was not found</returns>
        public UInt64 ReadProfileUInt64(string section, string entry, UInt64 defaultVal)
        {
            return Convert.ToUInt64(this.ReadProfileObject(section, entry, defaultVal, localMachine: false));
        }

        /// <summary>
        /// Reads a boolean value in the given section
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defaultVal">Default to return when entry is not existing.</param>
        /// <returns>The boolean value in the registry, defaultVal if the entry was not found</returns>
        public bool ReadProfileBool(string section, string entry, bool defaultVal)
        {
            return (string)this.ReadProfileObject(section, entry, defaultVal ? "1" : "0", localMachine: false) == "1";
        }

        /// <summary>
        /// Reads a color value in the given section
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defCl">Default value to return when entry is not existing.</param>
        /// <returns>The color in the registry, defCl if the entry was not found</returns>
        public Color ReadProfileColor(string section, string entry, Color defCl)
        {
            var val = (string)this.ReadProfileObject(section, entry, string.Empty, localMachine: false);
            if (val == string.Empty)
            {
                return defCl;
            }

            return Color.FromArgb(int.Parse(val, NumberStyles.HexNumber));
        }

        /// <summary>
        /// Reads a font value in the given section
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defFont">Default to return when entry is not existing.</param>
        /// <returns>The font from the registry, defFont if the entry was not found</returns>
        public Font ReadProfileFont(string section, string entry, Font defFont)
        {
            var val = (string)this.ReadProfileObject(section, entry, string.Empty, localMachine: false);
            if (val == string.Empty)
            {
                return defFont;
            }

            var converter = new FontConverter();
            return (Font)converter.ConvertFromString(val);
        }

        /// <summary>
        /// Reads a size value in the given section
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defSize">Default to return when entry is not existing.</param>
        /// <returns>The size from the registry, defSize if the entry was not found</returns>
        public Size ReadProfileSize(string section, string entry, Size defSize)
        {
            var val = (string)this.ReadProfileObject(section, entry, string.Empty, localMachine: false);
            if (val == string.Empty)
            {
                return defSize;
            }

            var converter = new SizeConverter();
            return (Size)converter.ConvertFromInvariantString(val);
        }

        /// <summary>
        /// Reads a string value in the given section
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defaultVal">Default to return when entry is not existing.</param>
        /// <param name="localMachine">if set to <c>true</c> value is read from local machine.</param>
        /// <returns>The string value in the registry, defaultVal if the entry was not found</returns>
        public string ReadProfileString(string section, string entry, string defaultVal, bool localMachine)
        {
            return (string)this.ReadProfileObject(section, entry, defaultVal, localMachine);
        }

        /// <summary>
        /// Reads a <see cref="double"/> value in the given section
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defaultVal">Default to return when entry is not existing.</param>
        /// <returns>The <see cref="double"/> value in the registry, defaultVal if the entry was not found</returns>
        public double ReadProfileDouble(string section, string entry, double defaultVal)
        {
            var val = (string)this.ReadProfileObject(section, entry, string.Empty, localMachine: false);
            if (val == string.Empty)
            {
                return defaultVal;
            }

            return double.Parse(val, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads an object value
        /// </summary>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defaultVal">Default to return when entry is not existing</param>
        /// <returns>The object value in the registry, defaultVal if the entry was not found</returns>
        public object ReadProfileObject(string entry, object defaultVal)
        {
            return this.ReadProfileObject(string.Empty, entry, defaultVal, localMachine: false);
        }

        /// <summary>
        /// Reads an object in the given section
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="entry">Key for the entry.</param>
        /// <param name="defaultVal">Default to return when entry is not existing.</param>
        /// <param name="localMachine">if set to <c>true</c> value is read from local machine.</param>
        /// <returns>The object in the registry, defaultVal if the entry was not found</returns>
        public object ReadProfileObject(string section, string entry, object defaultVal, bool localMachine)
        {
            using (var key = this.GetKey(section, writable: false, localMachine: localMachine))
            {
                if (key == null)
                {
                    return defaultVal;
                }

                var retval = defaultVal;
                try
                {
                    retval = key.GetValue(entry, defaultVal);
                }
                catch (Exception)
                {
                }

                return retval;
            }
        }

        /// <summary>
        /// Gets all entry keys in the given section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <returns>A <see cref="string"/> array containing the section's entry keys.</returns>
        public string[] GetValueNames(string section)
        {
            return this.GetValueNames(section, localMachine: false);
        }

        /// <summary>
        /// Gets all entry keys in the given section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="localMachine">if set to <c>true</c> from local machine area.</param>
        /// <returns>A <see cref="string"/> array containing the section's entry keys.</returns>
        public string[] GetValueNames(string section, bool localMachine)
        {
            try
            {
                var regPath = this._baseKey;
                if (section != string.Empty)
                {
                    regPath = $@"{regPath}\{section}";
                }

                var hiveKey = localMachine ? Registry.LocalMachine : Registry.CurrentUser;
                using (var key = hiveKey.OpenSubKey(regPath, writable: false))
                {
                    return key?.GetValueNames();
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Gets all key names in the given section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="localMachine">if set to <c>true</c> from local machine area.</param>
        /// <returns>A <see cref="string"/> array containing the section's key names.</returns>
        public string[] GetKeyNames(string section, bool localMachine)
        {
            try
            {
                var regPath = this._baseKey;
                if (section != string.Empty)
                {
                    regPath = $@"{regPath}\{section}";
                }

                var hiveKey = localMachine ? Registry.LocalMachine : Registry.CurrentUser;
                using (var key = hiveKey.OpenSubKey(regPath, writable: false))
                {
                    return key?.GetSubKeyNames();
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Delete all values of a given section
        /// </summary>
        /// <param name="section">The section to delete.</param>
        public void Delete(string section)
        {
            try
            {
                var regPath = this._baseKey;
                if (section != string.Empty)
                {
                    regPath = $@"{regPath}\{section}";
                }

                Registry.CurrentUser.DeleteSubKeyTree(regPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets the registry key node corresponding to the section.
        /// </summary>
        /// <param name="section">The section</param>
        /// <param name="writable">if set to <c>true</c> determines if key is writable.</param>
        /// <param name="localMachine">if set to <c>true</c> entry is written to local machine.</param>
        /// <returns>A registry key</returns>
        private RegistryKey GetKey(string section, bool writable, bool localMachine)
        {
            try
            {
                var regPath = this._baseKey;
                if (section != string.Empty)
                {
                    regPath = $@"{regPath}\{section}";
                }

                var hiveKey = localMachine ? Registry.LocalMachine : Registry.CurrentUser;
                var key = hiveKey.OpenSubKey(regPath, writable);
                if (key == null)
                {
                    key = hiveKey.CreateSubKey(regPath);
                }

                return key;
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
