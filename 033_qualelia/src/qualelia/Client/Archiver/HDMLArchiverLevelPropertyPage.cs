/*
 * Builds a property page for an HD length archiver level on top of ibahp, using
 * HDMLStandardProperties as its standard control. The constructor sets the inherited flags, hides
 * three inherited controls and re-stacks the remaining layout. ibax caches the level configuration
 * and measuring location and reloads the location's signals whenever either changes or the level
 * is locked.
 */
using System.Windows.Forms;
using qualelia.Client.Archiver;
using qualelia.Logging.Messages;
using qualelia.Server.Archiver;
using qualelia.Server.Metadata;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia.Client.Archiver
{
    internal class HDMLArchiverLevelPropertyPage : ibahp
    {
        protected HDLengthArchiverLevelConfiguration levelConfig;

        protected HDMeasuringLocation measuringLocation;

        public HDMLArchiverLevelPropertyPage()
            : base(new HDMLStandardProperties())
        {
            ibat = false;
            aph = false;
            ibau = false;
            api = true;
            apj = false;

            // The old top of ibaaq is saved before ibaaq moves, because it becomes iban's new
            // height.
            int top = ibaaq.Top;
            ibaaq.Location = ibaq.Location;

            ibaq.Visible = false;
            ibar.Visible = false;
            ibap.Visible = false;

            // iban is docked to the bottom edge of apc, and ibaj fills the space above it, leaving
            // a 5-pixel gap.
            iban.Height = top;
            iban.Top = apc.Bottom - iban.Height;
            ibaj.Height = iban.Top - ibaj.Top - 5;
        }

        protected override void ibaw()
        {
            base.ibaw();
            apd.Filter = SignalTreeFilter.AnalogDigitalMeasurements;
        }

        /// <summary>
        /// Changes are detected by reference, and newLoc is only ever ORed, so a caller's true is
        /// kept; a locked level forces a reload every time.
        /// </summary>
        protected override void ibax(ibagr config, ref bool newLoc)
        {
            HDLengthArchiverLevelConfiguration c = config.ibaf as HDLengthArchiverLevelConfiguration;
            if (levelConfig != c)
            {
                levelConfig = c;
                newLoc = true;
            }

            HDMeasuringLocation l = config.ibag as HDMeasuringLocation;
            if (measuringLocation != l)
            {
                measuringLocation = l;
                newLoc = true;
            }

            ibaai = levelConfig.Locked;
            newLoc |= ibaai;
            if (newLoc)
            {
                ibaac = measuringLocation.Signals;
                ibae();
            }
        }

        protected override bool ibaf => false;
    }
}
