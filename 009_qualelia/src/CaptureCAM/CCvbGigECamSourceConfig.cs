/*
 * Describes a GigE camera source captured through the CVB SDK and reports whether the matching CVB
 * Image Manager is installed. IsCVBInstalled caches only a positive result in a static flag, so a
 * negative check is repeated on every call. TryCheckCVBInstallation reads the version string from
 * the 64-bit local-machine registry and accepts it only if it equals MajorNr.MinorNr.BuildNr.
 */
using System;
using Microsoft.Win32;
using System.Runtime.Serialization;
using qualelia.Capture.GigE;

namespace qualelia.CaptureCAM
{
    [DataContract(Name="CGigECamSourceConfig")]
    public class CCvbGigECamSourceConfig : CGigECamSourceConfig
    {
        public const int MajorNr = 13;
        public const int MinorNr = 1;
        public const int BuildNr = 4;

        static bool bIsInstalled;

        public static bool IsCVBInstalled()
        {
            if (bIsInstalled)
                return true;

            if (TryCheckCVBInstallation())
                bIsInstalled = true;

            return bIsInstalled;
        }

        static bool TryCheckCVBInstallation()
        {
            RegistryKey lm = null;
            RegistryKey hKey = null;
            string version = null;
            try
            {
                lm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                hKey = lm.OpenSubKey(@"SOFTWARE\Common Vision Blox\Installed Tools");

                if (hKey == null)
                    return false;

                version = hKey.GetValue("Image Manager") as string;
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

            if (string.IsNullOrWhiteSpace(version))
                return false;

            try
            {
                return new Version(CCvbGigECamSourceConfig.MajorNr, CCvbGigECamSourceConfig.MinorNr, CCvbGigECamSourceConfig.BuildNr) == new Version(version);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Passing CVB makes SaveToXml and LoadFromXml use the "CVB" element.
        /// </summary>
        public CCvbGigECamSourceConfig()
            : base(GigESDK.CVB)
        { }

    }
}
