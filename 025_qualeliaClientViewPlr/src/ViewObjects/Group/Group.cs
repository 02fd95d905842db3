/*
 * Wraps several child views into one composite view that hosts their controls in a single
 * GroupControl and acts toward the host like one view. Children come from AddView or LoadFromXml,
 * and each is kept as a PlrViewInstance with its Guid and a tick countdown; SaveToXml writes them
 * back in the ContainedView layout that LoadFromXml reads. Lock, hide, realtime, drag, channel and
 * licence calls are passed down to the children, and property and option-licence events from
 * children are raised again by the group. Time advances are throttled per child, so each child is
 * advanced only as often as its own UpdateTime asks, counted in steps of the group's smallest
 * interval.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View.Plr.Designer;
using qualelia.Client.View.Plr.Designer.Serialization;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Group
{
    internal class Group : IMultiSourceView, IViewWithProperties2, IInspectraView, IViewContainer, IResizingForbidden, ILicensedView, ILicensedOptionsView
    {
        /// <summary>
        /// Serves as the ViewType, as the root XML element name in SaveToXml and LoadFromXml, and
        /// as the key passed to ViewObjectManager when the properties dialog is built.
        /// </summary>
        public const string PluginViewType = "Group";

        private readonly IViewHost3 viewHost3;
        private readonly GroupControl control;
        private bool locked;
        private bool hidden;
        private readonly GroupSettings settings = new GroupSettings();
        /// <summary>
        /// One entry per contained view, in the order added or loaded; the same order is used for
        /// their controls, their option licences and the saved XML.
        /// </summary>
        private readonly List<PlrViewInstance> views = new List<PlrViewInstance>();
        /// <summary>
        /// Starts true; setting Realtime pushes the value to every child present at that moment.
        /// </summary>
        private bool realtime = true;
        private bool bLicensed;

        /// <summary>
        /// Returns a fresh copy, so callers enumerating it are not affected by later changes to the
        /// group's list.
        /// </summary>
        public IEnumerable<ContainedView> ContainedViews => new List<ContainedView>(views);

        public Group(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            control = new GroupControl(viewHost3);
            ViewName = Resources.GroupDescription;
        }

        public void AddView(IView view, Guid guid, string dynamicSettings)
        {
            var viewInstance = new PlrViewInstance(viewHost3, view, guid, dynamicSettings);
            views.Add(viewInstance);
            // Seeds the child's countdown with its full update interval, so
            // AdvanceTime(AdvanceInfo[]) first advances it only after one whole interval.
            viewInstance.subTicks = view.UpdateTime.Ticks;
            AttachToPropertyEvents(view);
            // Add view to control
            control.Controls.Add(view.MainControl);

            AttachLicenseEvents(view);
            // Raises the group's OptionLicensesChanged at once for a licensed-options child, with
            // the child as sender, because GetOptionLicenses now also returns that child's
            // options.
            TriggerLicenseChanged(view);
        }

        private void AttachLicenseEvents(IView view)
        {
            if (view is ILicensedOptionsView viewWithLicenseOptionsEvent)
                viewWithLicenseOptionsEvent.OptionLicensesChanged += OnOptionLicensesChanged;
        }

        private void DetachLicenseEvents(IView view)
        {
            if (view is ILicensedOptionsView viewWithLicenseOptionsEvent)
                viewWithLicenseOptionsEvent.OptionLicensesChanged -= OnOptionLicensesChanged;
        }

        private void TriggerLicenseChanged(IView view)
        {
            if (view is ILicensedOptionsView)
                OptionLicensesChanged?.Invoke(view, EventArgs.Empty);
        }

        private void OnOptionLicensesChanged(object sender, EventArgs e)
        {
            // Forwards the child's event with the child, not the group, as sender.
            OptionLicensesChanged?.Invoke(sender, e);
        }

        private void AttachToPropertyEvents(IView view)
        {
            if (!(view is IViewWithProperties2 viewWithProperty)) return;

            viewWithProperty.BeforePropertiesShown += OnBeforeProperties;
            viewWithProperty.PropertiesShown += OnPropertiesShown;
            viewWithProperty.PropertiesApplied += OnPropertiesApplied;
        }

        public GroupSettings GetSettings()
        {
            return settings;
        }

        protected void OnApplyProperties(object sender, EventArgs eventArgs)
        {
            ApplySettings();
            // Raised with a null preferences node and the group itself as the view.
            PropertiesApplied?.Invoke(null, this);
        }

        public void ApplySettings()
        {
            control.BackColor = settings.BackColor;
            control.UpdateRegions();
        }

        protected void OnBeginDrag(EventArgs e)
        {
            BeginDrag?.Invoke(this, e);
        }

        protected void OnEndDrag(EventArgs e)
        {
            EndDrag?.Invoke(this, e);
        }

        public void Dispose()
        {
            foreach (var v in views)
                DetachLicenseEvents(v.View);
        }

        #region IView members
        public Control MainControl => control;

        public string ViewType => PluginViewType;

        public string ViewName { get; set; }

        public bool Locked
        {
            get { return locked; }
            set
            {
                locked = value;
                foreach (var v in views)
                    v.View.Locked = value;
            }
        }

        public bool Hidden
        {
            get { return hidden; }
            set
            {
                hidden = value;
                foreach (var v in views)
                    v.View.Hidden = value;
            }
        }
        public bool Realtime
        {
            get
            {
                return realtime;
            }
            set
            {
                realtime = value;
                foreach (var v in views)
                    v.View.Realtime = value;
            }
        }
        public TimeSpan UpdateTime
        {
            get
            {
                // Starts at 10 seconds, so an empty group reports 10 s and no child can push the
                // result higher. Example: children at 100 ms and 250 ms give 100 ms.
                var min = TimeSpan.FromMilliseconds(10000D).Ticks;
                foreach (var v in views)
                    min = Math.Min(v.View.UpdateTime.Ticks, min);

                return new TimeSpan(min);
            }
        }

        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
            foreach (var v in views)
                v.View.AdvanceTime(timeRef, bTimeResync);
        }

        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            foreach (var view in views)
            {
                // Each call counts the group's smallest interval off every child; a child whose
                // countdown reaches zero is advanced and re-armed. Example: intervals 100 ms and
                // 250 ms give 100 ms per call; the 250 ms child goes 250, 150, 50, -50 and is
                // advanced on the third call, while the 100 ms child is advanced on every call.
                view.subTicks -= UpdateTime.Ticks;
                if (view.subTicks <= 0)
                {
                    CallAdvanceTime(view, advanceInfos);
                }
            }
        }

        private void CallAdvanceTime(PlrViewInstance view, AdvanceInfo[] advanceInfos)
        {
            if (view.View is IMultiSourceView multiSourceView)
                multiSourceView.AdvanceTime(advanceInfos);
            else
            {
                // A single-source child gets only the first entry, so the array must hold at least
                // one element here.
                AdvanceInfo info = advanceInfos[0];
                view.View.AdvanceTime(info.AdvanceTime, info.Resynchronize);
            }

            // Re-arms with the child's current interval; any overshoot below zero is dropped, not
            // carried over.
            view.subTicks = view.View.UpdateTime.Ticks;
        }

        public void AdvanceInspectraTime(long inspectraRefTime)
        {
            foreach (var v in views)
                if (v is IInspectraView)
                    ((IInspectraView)v).AdvanceInspectraTime(inspectraRefTime);
        }

        public void HandleBeginDrag()
        {
            foreach (var v in views)
                v.View.HandleBeginDrag();
        }

        public void HandleEndDrag()
        {
            foreach (var v in views)
                v.View.HandleEndDrag();
        }

        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;

        #region Channel Updates

        public void OnChannelsUpdated()
        {

        }

        #endregion

        public void AddChannel(string id)
        {
        }

        public void GetChannels(List<string> channels)
        {
            foreach (var v in views)
                v.View.GetChannels(channels);
        }

        internal static void GetChannels(XmlNode parentNode, List<string> channels)
        {
            // Collects channels straight from saved XML without building a group; the path expects
            // a ViewObjectSettings child of parentNode holding the Group element in the
            // ContainedView layout that SaveToXml writes.
            foreach (XmlNode child in parentNode.SelectNodes("ViewObjectSettings/Group/Views/ContainedView/View"))
            {
                var ctrl = new SerializedControl();
                ctrl.LoadFromXml(child);
                ControlDeserializer.GetChannels(ctrl, channels);
            }
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            // Detaching before the list is cleared stops the outgoing children from raising
            // option-licence events through this group.
            foreach (IView v in views)
                DetachLicenseEvents(v);

            var deserializer = new ControlDeserializer(viewHost3);
            // Reset views
            views.Clear();
            control.Controls.Clear();

            // Load data from XML
            var settingsIn = xmlIn[PluginViewType];
            // A missing Group or Settings element returns early with the group empty and
            // ApplySettings not run, so the control keeps its earlier colour and region.
            if (settingsIn == null) return;
            var groupSettings = settingsIn["Settings"];
            if (groupSettings == null) return;
            settings.LoadFromXml(groupSettings);
            // Load views
            var viewsIn = settingsIn["Views"];
            if (viewsIn == null) return;
            foreach (XmlNode childView in viewsIn.ChildNodes)
            {
                Guid guid = Guid.Empty;
                XmlNode viewNode = null;

                // Two layouts are read: a ContainedView wrapper, skipped if its Guid does not
                // parse or its View is missing, and a bare View element, which gets a new random
                // Guid on every load.
                if (childView.Name == "ContainedView")
                {
                    bool valid = Guid.TryParse(childView.LoadElementString("Guid"), out guid);
                    if (!valid) continue;
                    viewNode = childView["View"];
                    if (viewNode == null) continue;
                }
                else if (childView.Name == "View")
                {
                    guid = Guid.NewGuid();
                    viewNode = childView;
                }
                else continue;

                var serializedView = new SerializedControl();
                serializedView.LoadFromXml(viewNode);
                var view = deserializer.Deserialize(serializedView);

                var viewInstance = new PlrViewInstance(viewHost3, view, guid);
                // DynamicSettings is looked up as a direct child of the element being read, either
                // the wrapper or the bare View.
                viewInstance.LoadDynamicsFromXml(childView["DynamicSettings"]);

                this.views.Add(viewInstance);

                // Add view to control
                control.Controls.Add(view.MainControl);
                AttachToPropertyEvents(view);

                AttachLicenseEvents(view);
                TriggerLicenseChanged(view);
            }

            // Runs once after all children are added, so the region union covers the whole set.
            ApplySettings();
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // Writes Group, then Settings, then Views with one ContainedView per child holding its
            // Guid, its serialized View and its dynamic settings.
            xmlOut.WriteStartElement(PluginViewType);

            var serializer = new ControlSerializer();

            // Settings
            xmlOut.WriteStartElement("Settings");
            settings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();

            // Views
            xmlOut.WriteStartElement("Views");
            foreach (var v in views)
            {
                var serializedView = serializer.Serialize(viewHost3, v.View);

                xmlOut.WriteStartElement("ContainedView");
                xmlOut.AddElement("Guid", v.Guid.ToString());

                xmlOut.WriteStartElement("View");
                serializedView.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();

                v.SaveDynamicsToXml(xmlOut);

                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();

            xmlOut.WriteEndElement();
        }

        public void ShowProperties(IWin32Window parent)
        {
            // A locked group opens no dialog and raises no property events.
            if (locked) return;

            // Raised with a null node because no property page exists yet.
            OnBeforeProperties(null, this);

            ViewObjectInfo viewObject = ViewObjectManager.GetViewObjectInfo(ViewType);
            var viewPropertiesRoot = new GenericViewProperties();
            IViewPreferencesNode viewPropertiesNode = viewPropertiesRoot.AddNode(viewObject.DisplayName, viewObject.Image, null, () => new GroupSettingsControl(viewHost3, settings), false);
            OnPropertiesShown(viewPropertiesNode, this);
            // Subscribed only while the dialog is open, so a Save applies the settings and raises
            // PropertiesApplied; the handler is removed once the dialog closes.
            viewPropertiesRoot.Save += OnApplyProperties;

            var dlg = new ViewPropertiesForm(viewPropertiesRoot) { Height = 600 };
            dlg.ShowDialog(parent);
            dlg.Dispose();
            viewPropertiesRoot.Save -= OnApplyProperties;
        }

        #endregion

        #region multiview handling
        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;

        void OnBeforeProperties(IViewPreferencesNode prefNode, IView view)
        {
            BeforePropertiesShown?.Invoke(prefNode, view);
        }

        void OnPropertiesShown(IViewPreferencesNode prefNode, IView view)
        {
            PropertiesShown?.Invoke(prefNode, view);
        }

        void OnPropertiesApplied(IViewPreferencesNode prefNode, IView view)
        {
            PropertiesApplied?.Invoke(prefNode, view);
        }

        public List<ContainedView> GetContainedViews(string viewType)
        {
            // A null or empty type returns every child; otherwise children must match the ViewType
            // string exactly.
            if (string.IsNullOrEmpty(viewType)) return new List<ContainedView>(views);

            return views.FindAll(x => x.View.ViewType == viewType).Cast<ContainedView>().ToList();
        }

        public ContainedView GetContainedView(Guid guid)
        {
            // Returns null when no child has that Guid.
            return views.Find(x => x.Guid == guid);
        }

        public Image GetContainedImage(string viewType)
        {
            // Null when the type is unknown to ViewObjectManager.
            return ViewObjectManager.GetViewObjectInfo(viewType) == null ? null : ViewObjectManager.GetViewObjectInfo(viewType).Image;
        }

        public ContainedView GetActiveView()
        {
            return null;
        }

        public void SetActiveView(ContainedView view)
        {
        }
        #endregion

        #region IResizingForbidden members

        public bool ResizingForbidden => true;

        #endregion

        #region ILicensedView

        public int RequiredLicense => 148;
        public bool Licensed
        {
            get => bLicensed;
            set
            {
                bLicensed = value;
                foreach (PlrViewInstance pvi in views)
                {
                    // Only children needing the same licence as the group follow its state;
                    // children with another RequiredLicense or with no licensing keep their own.
                    if (pvi.View is ILicensedView view && view.RequiredLicense == RequiredLicense)
                        view.Licensed = bLicensed;
                }
            }
        }
        #endregion

        #region ILicensedOptionsView

        public int[] GetOptionLicenses()
        {
            // Concatenates the licences of each licensed-options child in list order, keeping
            // duplicates; with no such child the array is empty.
            return views
                .Select(x => x.View as ILicensedOptionsView)
                .Where(x => x != null)
                .SelectMany(x => x.GetOptionLicenses()).ToArray();
        }

        public void SetOptionLicenseValues(byte[] values)
        {
            int[] licenseValues = GetOptionLicenses();
            List<ILicensedOptionsView> optionViews = views
                .Select(x => x.View as ILicensedOptionsView)
                .Where(x => x != null).ToList();
            // The licence list and the view list are both built from views in the same order, so
            // positions in one correspond to the children in the other.
            LicensedOptionsHelper.SetOptionLicenseValues(licenseValues, values, optionViews);
        }

        public event EventHandler OptionLicensesChanged;

        #endregion
    }
}
