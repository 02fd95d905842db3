/*
 * Holds one flag per manager or settings group to say which of them were updated; the constructor
 * sets every flag to the same value, so true marks all groups and false marks none.
 */
using qualelia.View.FFT;

namespace qualelia.View.FFT
{
    public class ManagerUpdatedObject
    {
        public bool AcManager;
        public bool AbManager;
        public bool LayoutManager;
        public bool PrintSettings;
        public bool GeneralSettings;
        public bool ZoneManager;
        public bool MarkerManager;
        public bool ResourceSettings;

        public ManagerUpdatedObject(bool updateValueForAll)
        {
            this.AcManager = updateValueForAll;
            this.AbManager = updateValueForAll;
            this.LayoutManager = updateValueForAll;
            this.PrintSettings = updateValueForAll;
            this.GeneralSettings = updateValueForAll;
            this.ZoneManager = updateValueForAll;
            this.MarkerManager = updateValueForAll;
            this.ResourceSettings = updateValueForAll;
        }
    }
}
