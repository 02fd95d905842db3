/*
 * Ties the file scanner into the view framework by joining a fixed-size icon control, the
 * FileScannerImpl worker and a dynamic-value holder for the "select nth newest" index.
 * ApplySettings passes the settings to the worker first and then gives the holder its
 * SelectNthNewest source. On each AdvanceTime the holder's value is read and assigned to the
 * worker, which republishes the selected file. The holder and the worker's data writer both come
 * from the same IViewHost3. Channels that the holder subscribes to are reported through the shared
 * subscription manager.
 */
using qualelia.Client.View.Plr.Channel;
using qualelia.Client.View.Plr.ViewObjects.FileScanner.Detail;
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.FileScanner
{
    internal class FileScanner : ViewDetails
    {
        /// <summary>
        /// The same string is passed to BaseView by FileScannerView.
        /// </summary>
        public const string PluginViewType = "FileScanner";
        private readonly IViewHost3 viewHost3;
        private readonly FileScannerControl control;
        private readonly FileScannerImpl fileScannerImpl;
        private readonly DynValueSubscriptionManager subscriptionManager;
        private readonly DynValueHolder selectNthNewestHolder;

        public FileScanner(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            this.control = new FileScannerControl();
            this.fileScannerImpl = new FileScannerImpl(viewHost3);
            this.subscriptionManager = new DynValueSubscriptionManager(viewHost3);
            // The holder registers its channel subscriptions with subscriptionManager, so
            // GetChannels and Dispose act on them too.
            this.selectNthNewestHolder = new DynValueHolder(this.subscriptionManager);
        }

        public override System.Windows.Forms.Control GetControl() => (Control) this.control;

        public override System.Windows.Forms.Control CreateSettingsControl(Settings settings) => (Control) new FileScannerSettingsControl(this.viewHost3, (FileScannerSettings) settings);

        public override Settings CreateSettings() => (Settings) new FileScannerSettings();

        /// <summary>
        /// The node's factory builds a settings control without a settings object, which puts that
        /// control into preferences mode.
        /// </summary>
        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 host) => (IViewPreferencesNode) new DynamicViewPropertiesNode(Properties.Resources.FileScannerDescription, (Image) Properties.Resources.fileScanner, (Func<Control>) (() => (Control) new FileScannerSettingsControl(host)), false);

        public override void ApplySettings(Settings settings)
        {
            FileScannerSettings settings1 = (FileScannerSettings) settings;
            // The worker is updated before the holder's source changes; until the next AdvanceTime
            // the worker uses its own index, taken from a static value or kept from earlier.
            this.fileScannerImpl.ApplySettings(settings1);
            this.selectNthNewestHolder.DynValueSettings = settings1.SelectNthNewest;
        }

        /// <summary>
        /// Each time step converts the holder's value to int and assigns it, which makes the worker
        /// write the selected path again.
        /// </summary>
        public override void AdvanceTime(AdvanceInfo[] advanceInfos) => this.fileScannerImpl.SelectNthNewest = (int) this.selectNthNewestHolder.ReadPrevious(advanceInfos);

        public override void GetChannels(List<string> channels) => this.subscriptionManager.GetChannels(channels);

        /// <summary>
        /// The worker is disposed first so its file enumerator is released before the channel
        /// subscriptions are torn down.
        /// </summary>
        public override void Dispose()
        {
            this.fileScannerImpl.Dispose();
            this.subscriptionManager.Dispose();
        }

        public override void SetRealTime(bool realTime)
        {
        }
    }
}
