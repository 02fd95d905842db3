/*
 * Adapts an HD signal tree, created by the reader, to the IChannelTree2 interface. The wrapper
 * re-raises the inner tree's events with itself as sender, translates between HD logical filter
 * flags and ChannelTreeFilter, and forwards most other properties unchanged. Tree mode and
 * write-status filter are loaded from a shared profile when the tree is constructed. While
 * Persistent is true, they are written back whenever they change. Property changes are batched
 * between BeginStateChange and EndStateChange, as both the constructor and Apply do.
 */
using System;
using System.Collections.Generic;
using IComparer = System.Collections.IComparer;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.Client.Data;
using qualelia.Client.Interfaces;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.View
{
    public class HdSignalTree : IChannelTree2
    {
        /// <summary>
        /// Plain settings bag consumed by Apply; StoreNameFilter is a single name, not a list.
        /// </summary>
        public class Properties
        {
            public bool AllowDrag;
            public HD.Client.Interfaces.HdTreeContextOptions ContextOptions;
            public string StoreNameFilter = "";
            public HD.Client.Interfaces.HdTreeTypeFilter StoreTypeFilter;
            public string LocationNameFilter= "";
        }

        /// <summary>
        /// When false, mode and write-filter changes still take effect on the tree but are not
        /// saved to the profile.
        /// </summary>
        public bool Persistent;

        /// <summary>
        /// One profiler is shared by every instance, so all trees read and write the same saved
        /// mode and write filter.
        /// </summary>
        static Profiler profiler;
        static HdSignalTree()
        {
            profiler = new Profiler("Software\\qualelia\\cytaRio");
        }

        HD.Client.Interfaces.IHdSignalTree tree;
        public event ChannelNodeEventHandler DoubleClick;
        public event ChannelNodeEventHandler AfterSelect;
        public event EventHandler AfterSelectionChanged;
        public event Action BeforeDrag;
        public event Action AfterDrag;
        public event EventHandler WriteStatusFilterChanged;



        public HdSignalTree(HD.Client.Interfaces.IHdReader reader, bool searchable)
        {
            this.tree = reader.CreateSignalTree(searchable);
            tree.BeginStateChange();
            // Settings are applied before ModeChanged is subscribed, so loading saved values does
            // not immediately write them back.
            ApplyMainTreeSettings(tree);
            tree.EndStateChange();
            // When the inner control is disposed, tree_Disposed detaches the drag, double-click
            // and selection forwarding handlers.
            tree.Control.Disposed += new EventHandler(tree_Disposed);
            tree.Drag += new Action<Bitmap, List<string>>(tree_Drag);
            tree.DoubleClick += new Action<string>(tree_DoubleClick);
            tree.SignalSelected += new Action<string>(tree_SignalSelected);
            tree.SelectionChanged += new Action(tree_SelectionChanged);
            tree.ModeChanged += new EventHandler(OnSettingsChanged);
            tree.WriteStatusFilterChanged += new EventHandler(OnWriteStatusFilterChanged);
            Persistent = true;
        }

        public static void SetModuleImages(ImageList list)
        {
            HD.Client.HdTreeNodes.SetModuleImages(list);
        }

        /// <summary>
        /// The currently set mode and write filter serve as defaults when the profile holds no
        /// value. The logical filter is then overwritten with a fixed set of flags.
        /// </summary>
        public static void ApplyMainTreeSettings(HD.Client.Interfaces.IHdSignalTree tree)
        {
            tree.SetComparer(new PdaSignalComparer());
            tree.Mode = (HdTreeMode)profiler.ReadProfileInt("Client", "HdTreeMode", (int)tree.Mode);
            tree.WriteStatusFilter = (HdTreeWriteFilter)profiler.ReadProfileInt("Client", "HdTreeWriteFilter", (int)tree.WriteStatusFilter);
            tree.LogicalFilter = HdTreeLogicalFilter.Stores | HdTreeLogicalFilter.Local | HdTreeLogicalFilter.Extern | HdTreeLogicalFilter.Analog
                | HdTreeLogicalFilter.Digital | HdTreeLogicalFilter.Event | HdTreeLogicalFilter.StoresFolder | HdTreeLogicalFilter.WriteAccess;
            tree.ExpandAll(1);
        }

        /// <summary>
        /// Both values are written on every notification, even if only one of them changed.
        /// </summary>
        void OnSettingsChanged(object sender, EventArgs e)
        {
            if (Persistent)
            {
                profiler.WriteProfileInt("Client", "HdTreeMode", (int)tree.Mode);
                profiler.WriteProfileInt("Client", "HdTreeWriteFilter", (int)tree.WriteStatusFilter);
            }
        }

        /// <summary>
        /// The setting is saved first, then re-raised to subscribers with this wrapper as sender.
        /// </summary>
        private void OnWriteStatusFilterChanged(object sender, EventArgs e)
        {
            OnSettingsChanged(sender, e);
            if(WriteStatusFilterChanged != null)
                WriteStatusFilterChanged(this, e);
        }

        public HdTreeMode TreeMode
        {
            get
            {
                return tree.Mode;
            }
            set
            {
                tree.Mode = value;
            }
        }

        public HdTreeWriteFilter WriteStatusFilter { get { return tree.WriteStatusFilter; } }
        public string WriteStatusFilterText { get { return tree.WriteStatusFilterText; } }

        /// <summary>
        /// BeforeDrag and AfterDrag bracket the DoDragDrop call, which runs until the drop
        /// finishes. The drag image is disposed only after the drop completes. Only the Copy effect
        /// is offered.
        /// </summary>
        void tree_Drag(Bitmap bmp, List<string> ids)
        {
            if (BeforeDrag != null) BeforeDrag();
            ChannelDragObject dragObj = new ChannelDragObject(ids.ToArray());
            using (DragImage di = new DragImage(bmp, Color.Transparent, new Point(-3, -3)))
            {
                dragObj.DragImage = di;
                tree.Control.DoDragDrop(dragObj, DragDropEffects.Copy);
            }
            if (AfterDrag != null) AfterDrag();
        }

        void tree_Disposed(object sender, EventArgs e)
        {
            tree.Control.Disposed -= new EventHandler(tree_Disposed);
            tree.Drag -= new Action<Bitmap, List<string>>(tree_Drag);
            tree.DoubleClick -= new Action<string>(tree_DoubleClick);
            tree.SignalSelected -= new Action<string>(tree_SignalSelected);
            tree.SelectionChanged -= new Action(tree_SelectionChanged);
        }

        void tree_DoubleClick(string id)
        {
            if( DoubleClick != null)
                DoubleClick(this, id);
        }

        void tree_SignalSelected(string id)
        {
            if( AfterSelect != null)
                AfterSelect(this, id);
        }

        void tree_SelectionChanged()
        {
            if (AfterSelectionChanged != null) AfterSelectionChanged(this, EventArgs.Empty);
        }

        public System.Windows.Forms.Control Control
        {
            get { return tree.Control; }
        }

        /// <summary>
        /// Only five HD flags have counterparts. For example, Analog|Digital|Local maps to
        /// Analog|Digital, with Local dropped. Any bit within StoresMask maps to Dates. If no
        /// mapped flag is set, All is returned rather than an empty filter.
        /// </summary>
        public ChannelTreeFilter Filter
        {
            get
            {
                int res = 0;
                if ((tree.LogicalFilter & HdTreeLogicalFilter.Analog) != 0) res |= (int)ChannelTreeFilter.Analog;
                if ((tree.LogicalFilter & HdTreeLogicalFilter.Digital) != 0) res |= (int)ChannelTreeFilter.Digital;
                if ((tree.LogicalFilter & HdTreeLogicalFilter.Inputs) != 0) res |= (int)ChannelTreeFilter.Inputs;
                if ((tree.LogicalFilter & HdTreeLogicalFilter.Outputs) != 0) res |= (int)ChannelTreeFilter.Outputs;
                // This test matches if any store bit is set, not only all of them.
                if ((tree.LogicalFilter & HdTreeLogicalFilter.StoresMask) != 0) res |= (int)ChannelTreeFilter.Dates;
                if (res == 0) return ChannelTreeFilter.All;
                else return (ChannelTreeFilter)res;
            }
            // The setter replaces the whole logical filter. Flags with no ChannelTreeFilter
            // counterpart, such as Local, Extern, Event or WriteAccess set in
            // ApplyMainTreeSettings, are cleared.
            set
            {
                HdTreeLogicalFilter h = 0;
                if ((value & ChannelTreeFilter.Analog) != 0)
                    h |= HdTreeLogicalFilter.Analog;
                if ((value & ChannelTreeFilter.Digital) != 0)
                    h |= HdTreeLogicalFilter.Digital;
                if ((value & ChannelTreeFilter.Inputs) != 0)
                    h |= HdTreeLogicalFilter.Inputs;
                if ((value & ChannelTreeFilter.Outputs) != 0)
                    h |= HdTreeLogicalFilter.Outputs;
                // Dates turns on every bit in StoresMask at once.
                if ((value & ChannelTreeFilter.Dates) != 0)
                    h |= HdTreeLogicalFilter.StoresMask;
                tree.LogicalFilter = h;
            }
        }

        public List<string> StoreNameFilters
        {
            get { return tree.StoreNameFilters; }
            set { tree.StoreNameFilters = value; }
        }

        public HD.Client.Interfaces.HdTreeTypeFilter StoreTypeFilter
        {
            get { return tree.StoreTypeFilter; }
            set { tree.StoreTypeFilter = value; }
        }

        public string LocationNameFilter
        {
            get { return tree.LocationNameFilter; }
            set { tree.LocationNameFilter = value; }
        }
        
        public bool AllowDrag
        {
            get { return tree.AllowDrag; }
            set { tree.AllowDrag = value; }
        }

        public HD.Client.Interfaces.HdTreeContextOptions ContextOptions
        {
			get { return tree.ContextOptions; }
			set { tree.ContextOptions = value;  }
		}

        /// <summary>
        /// This getter always reports Hd, and the setter ignores the assigned value.
        /// </summary>
        public DataProviderType Providers
        {
            get
            {
                return DataProviderType.Hd;
            }
            set
            {
            }
        }

        /// <summary>
        /// All five assignments happen inside one state-change batch. Any tree the Properties leave
        /// unset is assigned the field defaults.
        /// </summary>
        public void Apply(Properties prop)
        {
            tree.BeginStateChange();
            AllowDrag = prop.AllowDrag;
            ContextOptions = prop.ContextOptions;
            // A fresh list is always assigned. A null or empty StoreNameFilter therefore yields an
            // empty list, which replaces any earlier store name filters.
            List<string> names = new List<string>();
            if (!string.IsNullOrEmpty(prop.StoreNameFilter))
                names.Add(prop.StoreNameFilter);
            StoreNameFilters = names;
            StoreTypeFilter = prop.StoreTypeFilter;
            LocationNameFilter = prop.LocationNameFilter;
            tree.EndStateChange();
        }

        public bool ShowAttachments
        {
            get
            {
                return tree.ShowAttachments;
            }
            set
            {
                tree.ShowAttachments = value;
            }
        }

        /// <summary>
        /// Reading and writing here go straight to the inner tree's SelectedSignalId.
        /// </summary>
        public string SelectedChannel
        {
            get
            {
                return tree.SelectedSignalId;
            }
            set
            {
                tree.SelectedSignalId = value;
            }
        }

        public bool MultiSelect
        {
            get
            {
                return tree.MultiSelect;
            }
            set
            {
                tree.MultiSelect = value;
            }
        }

        public string[] GetSelectedChannels()
        {
            return tree.GetSelectedSignalIds();
        }

        public void SelectChannels(string[] channels)
        {
            tree.SelectSignalIds(channels);
        }

        /// <summary>
        /// Returns the id string that the inner tree assigns to the custom node.
        /// </summary>
        public string AddSpecialNode(string text, Image image)
        {
            return tree.AddCustomNode(text, image);
        }

        public void UpdateNameMode()
        {
            tree.UpdateNameMode();
        }

        public void UpdateLocalization()
        {
            tree.UpdateLocalization();
        }

        /// <summary>
        /// Each call must be matched by EndStateChange, as Apply and the constructor do.
        /// </summary>
        public void BeginStateChange()
        {
            tree.BeginStateChange();
        }

        public void EndStateChange()
        {
            tree.EndStateChange();
        }
    }
}
