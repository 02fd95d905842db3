/*
 * Reads and writes two registry settings: a listening port under the current user's software key
 * and an auto-start entry under the machine-wide Run key. Every method opens its key, swallows
 * exceptions and closes the key before returning, so failures show up only as default or false
 * results.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace qualelia.S7AnaProxy
{
    public static class RegistryHelper
    {
        private static string AutoRunPath = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
        private static string AutoRunValue = "cytaRio-S7-Xplorer Proxy";


        /// <summary>
        /// Returns 9190 when the key is missing or unreadable. A missing PortNr value yields the
        /// boxed false default, whose int cast throws and is caught, which leaves the default in
        /// place.
        /// </summary>
        public static int GetPortNr()
        {
            int nPortNr = 9190;
            RegistryKey reg = null;

            try
            {
                reg = Registry.CurrentUser.OpenSubKey("Software\\qualelia\\qualeliaS7AnaProxy", false);

                if (reg == null)
                    return nPortNr;
                nPortNr = (int)reg.GetValue("PortNr", false);
            }
            catch (Exception)
            {
                // ignore, just return default
            }

            if (reg != null)
                reg.Close();

            return nPortNr;
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it, so the first save works on a fresh profile;
        /// write errors are ignored silently.
        /// </summary>
        public static void SetPortNr(int portNr)
        {
            RegistryKey reg = null;

            try
            {
                reg = Registry.CurrentUser.CreateSubKey("Software\\qualelia\\qualeliaS7AnaProxy");

                if (reg != null)
                    reg.SetValue("PortNr", portNr);
            }
            catch (Exception)
            {
                // ignore
            }

            if (reg != null)
                reg.Close();
        }

        public static bool GetAutoStart()
        {
            bool bAuto = false;
            RegistryKey reg = null;

            try
            {
                reg = Registry.LocalMachine.OpenSubKey(AutoRunPath, false);

                if (reg == null)
                    return bAuto;

                bAuto = (reg.GetValue(AutoRunValue) != null);
            }
            catch (Exception)
            {
                // ignore, just return default
            }

            if (reg != null)
                reg.Close();
            
            return bAuto;
        }

        /// <summary>
        /// Writing under the local machine hive needs administrator rights; without them, opening
        /// for write throws and false is returned. Enabling stores the quoted executable path, and
        /// disabling passes false so that an absent value is not an error.
        /// </summary>
        public static bool SetAutoStart(bool bAutoStart)
        {
            RegistryKey reg = null;

            try
            {
                reg = Registry.LocalMachine.OpenSubKey(AutoRunPath, true);

                if (reg == null)
                    return false;

                if (bAutoStart)
                    reg.SetValue(AutoRunValue, "\"" + Application.ExecutablePath + "\"");
                else
                    reg.DeleteValue(AutoRunValue, false);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (reg != null)
                    reg.Close();
            }
        }
    }

}
