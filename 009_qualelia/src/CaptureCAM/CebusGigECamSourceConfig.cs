/*
 * Declares two eBUS-based GigE camera source configs, a normal one and a slave, both serialized
 * under the base class's data contract name, plus an installation check. IsEBUSInstalled caches
 * only a positive result, so a missing install is rechecked on every call. Unlike the CVB check,
 * the presence of the eBUS SDK registry key in the 64-bit local-machine view is enough, and no
 * version is compared.
 */
using System;
using Microsoft.Win32;
using System.Runtime.Serialization;
using qualelia.Capture.GigE;

namespace qualelia.CaptureCAM
{
    [DataContract(Name="CGigECamSourceConfig")]
    public class CebusGigECamSourceConfig : CGigECamSourceConfig
    {
        static bool bIsInstalled;

        public static bool IsEBUSInstalled()
        {
            if (bIsInstalled)
                return true;

            if (TryCheckeBUSInstallation())
                bIsInstalled = true;

            return bIsInstalled;
        }

        static bool TryCheckeBUSInstallation()
        {
            RegistryKey lm = null;
            RegistryKey hKey = null;
            try
            {
                lm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                hKey = lm.OpenSubKey(@"SOFTWARE\Pleora Technologies Inc\eBUS SDK");
                return hKey != null;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (hKey != null)
                    hKey.Close();

                if (lm != null)
                    lm.Close();
            }
        }

        public CebusGigECamSourceConfig()
            : base(GigESDK.eBUS)
        { }
    }

    [DataContract(Name="CGigECamSourceConfig")]
    public class CebusSlaveSourceConfig : CGigECamSourceConfig
    {
        public CebusSlaveSourceConfig()
            : base(GigESDK.eBUS)
        {
            // Set after the base constructor has run, so it overrides the false default assigned
            // there.
            IsSlave = true;
        }
    }
}
