using System.Collections.Generic;
using qualelia.Client.View;

namespace qualelia.View.Utility
{
    /// <summary>Hands the licence values of a container's option list on to the views it holds.</summary>
    public static class LicensedOptionsHelper
    {
        /// <summary>
        /// <paramref name="optionLicenses"/> is the container's list: the option licences of
        /// <paramref name="views"/> one after the other, and <paramref name="values"/> the licence
        /// value of each entry. Every view gets the values of its own entries. An entry without a
        /// value, or whose option no longer matches the view's (its options changed meanwhile), gets 0:
        /// not licensed.
        /// </summary>
        public static void SetOptionLicenseValues(int[] optionLicenses, byte[] values, List<ILicensedOptionsView> views)
        {
            if (views == null) return;
            int pos = 0;
            foreach (ILicensedOptionsView view in views)
            {
                int[] own = view.GetOptionLicenses() ?? new int[0];
                var ownValues = new byte[own.Length];
                for (int i = 0; i < own.Length; i++, pos++)
                {
                    bool match = optionLicenses != null && pos < optionLicenses.Length && optionLicenses[pos] == own[i];
                    ownValues[i] = match && values != null && pos < values.Length ? values[pos] : (byte)0;
                }
                view.SetOptionLicenseValues(ownValues);
            }
        }
    }
}
