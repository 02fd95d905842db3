using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.Client.View
{
    public delegate void DynamicPropertiesEventHandler(IViewPreferencesNode prefNode, IView view);

    /// <summary>A view shown by the client or a layout.</summary>
    public interface IView : IDisposable
    {
        Control MainControl { get; }
        string ViewType { get; }
        string ViewName { get; set; }
        bool Locked { get; set; }
        bool Hidden { get; set; }
        bool Realtime { get; set; }
        /// <summary>How often the host calls AdvanceTime.</summary>
        TimeSpan UpdateTime { get; }
        void AdvanceTime(long timeRef, bool resynchronize);
        void HandleBeginDrag();
        void HandleEndDrag();
        event EventHandler BeginDrag;
        event EventHandler EndDrag;
        void OnChannelsUpdated();
        void SaveToXml(XmlTextWriter xmlOut);
        void LoadFromXml(XmlNode xmlIn);
        void AddChannel(string id);
        void GetChannels(List<string> channels);
    }

    /// <summary>Views that read several data providers get one AdvanceInfo per provider.</summary>
    public interface IMultiSourceView : IView
    {
        void AdvanceTime(AdvanceInfo[] advanceInfos);
    }

    public interface IPrintable
    {
        Size PixelSize { get; }
        void Print(Graphics g, Rectangle bounds);
    }

    public interface IInteractiveView
    {
        bool AllowInteraction { get; set; }
    }

    public interface IViewWithProperties
    {
        void ShowProperties(IWin32Window parent);
    }

    public interface IViewWithProperties2 : IViewWithProperties
    {
        event DynamicPropertiesEventHandler BeforePropertiesShown;
        event DynamicPropertiesEventHandler PropertiesShown;
        event DynamicPropertiesEventHandler PropertiesApplied;
    }

    public interface ILicensedView
    {
        /// <summary>Licence option number the view needs.</summary>
        int RequiredLicense { get; }
        bool Licensed { get; set; }
    }

    public interface ILicensedOptionsView
    {
        event EventHandler OptionLicensesChanged;
        int[] GetOptionLicenses();
        /// <summary>One value per entry of GetOptionLicenses, in the same order.</summary>
        void SetOptionLicenseValues(byte[] values);
    }

    public interface IInspectraView
    {
        void AdvanceInspectraTime(long time);
    }

    public interface IViewCommand
    {
        ViewCommandType Type { get; }
    }

    public interface ICommandableView
    {
        ViewCommandType SupportedCommandTypes { get; }
        void ExecuteCommand(IViewCommand command);
    }

    /// <summary>Views that send commands; the prefix is the '+'-separated GUID path of their containers.</summary>
    public interface ICommandingView
    {
        string ParentGUIDPrefix { get; set; }
    }

    /// <summary>A view holding other views (layouts, PLR panels).</summary>
    public interface IViewContainer
    {
        List<ContainedView> GetContainedViews(string viewType = null);
        ContainedView GetContainedView(Guid viewGuid);
        Image GetContainedImage(string viewType);
        ContainedView GetActiveView();
        void SetActiveView(ContainedView target);
    }

    public interface ITabbedView
    {
        void SetTabVisibility(TabVisibility visibility);
    }

    public interface IDesigningChanged
    {
        void OnDesigningChanged(IViewContainer container);
    }

    /// <summary>Views that show values of other views, e.g. the peak view of FFT views.</summary>
    public interface IViewObserver
    {
        List<ContainedView> ObservedViews { get; }
        /// <summary>Called by the container when its views changed, so the observer can refresh its list.</summary>
        void UpdateObservedViews();
        void RemoveObservedView(ContainedView view);
    }

    [Flags]
    public enum ViewCommandType
    {
        None = 0,
        Unknown = 0,
        Command = 0x1,
        ViewEvent = 0x2,
        EventRow = 0x4,
        Stamp = 0x8,
        HD_Master = 0x10,
        StartEdit = 0x20,
        OriginalLayout = 0x40,
        All = 0x7F
    }

    public enum TabVisibility
    {
        Default,
        Visible,
        Hidden,
        Hide = Hidden
    }

    /// <summary>Time step handed to the views for one data provider.</summary>
    public class AdvanceInfo
    {
        /// <summary>Marks an AdvanceTime value for which no data is available.</summary>
        public const long InvalidStamp = long.MinValue;

        private long advanceTime;
        private bool resynchronize;

        public AdvanceInfo(long advanceTime, bool resynchronize)
        {
            this.advanceTime = advanceTime;
            this.resynchronize = resynchronize;
        }

        public AdvanceInfo(AdvanceInfo other)
            : this(other.advanceTime, other.resynchronize)
        {
        }

        public long AdvanceTime { get { return advanceTime; } set { advanceTime = value; } }
        /// <summary>True when the time jumped and the view must re-read its data.</summary>
        public bool Resynchronize { get { return resynchronize; } set { resynchronize = value; } }
    }

    /// <summary>A view inside a container, with its GUID and licence bookkeeping.</summary>
    public class ContainedView
    {
        protected IView view;
        private readonly Guid guid;

        public ContainedView(IView view)
            : this(view, Guid.NewGuid())
        {
        }

        public ContainedView(IView view, Guid guid)
        {
            this.view = view;
            this.guid = guid;
        }

        public IView View { get { return view; } }
        public Guid Guid { get { return guid; } }
        public bool IsActivelyUpdating { get; set; }
        public bool IsOverlayed { get; set; }
        public int UpdatesPendulum { get; set; }

        public int RequiredLicense
        {
            get
            {
                ILicensedView lv = view as ILicensedView;
                return lv != null ? lv.RequiredLicense : -1;
            }
        }

        public int[] GetOptionLicenses()
        {
            ILicensedOptionsView ov = view as ILicensedOptionsView;
            return ov != null ? ov.GetOptionLicenses() : new int[0];
        }

        public void SetOptionLicenseValues(byte[] values)
        {
            ILicensedOptionsView ov = view as ILicensedOptionsView;
            if (ov != null) ov.SetOptionLicenseValues(values);
        }

        /// <summary>Whether the view is enabled; views without IViewWithEnable always are.</summary>
        public bool GetViewEnabled()
        {
            IViewWithEnable ev = view as IViewWithEnable;
            return ev == null || ev.IsViewEnabled;
        }

        public void SetViewEnabled(bool enabled)
        {
            IViewWithEnable ev = view as IViewWithEnable;
            if (ev != null) ev.IsViewEnabled = enabled;
        }

        /// <summary>Finds the view with the GUID (string form) in the container and (recursive) in the containers below; null when absent or not a GUID.</summary>
        public static ContainedView SearchAllSubViews(string viewGuid, bool recursive, IViewContainer container)
        {
            return SearchAllSubViews(viewGuid, recursive, false, container);
        }

        /// <param name="includeRetrieved">Also searches the views only an IViewRetriever lists (e.g. hidden tabs).</param>
        public static ContainedView SearchAllSubViews(string viewGuid, bool recursive, bool includeRetrieved, IViewContainer container)
        {
            Guid guid;
            return Guid.TryParse(viewGuid, out guid) ? SearchAllSubViews(guid, recursive, includeRetrieved, container) : null;
        }

        private static ContainedView SearchAllSubViews(Guid viewGuid, bool recursive, bool includeRetrieved, IViewContainer container)
        {
            if (container == null) return null;
            IViewRetriever retriever = container as IViewRetriever;
            List<ContainedView> views = includeRetrieved && retriever != null ? retriever.GetAllViews(null) : container.GetContainedViews(null);
            foreach (ContainedView cv in views)
                if (cv.Guid == viewGuid) return cv;
            if (!recursive) return null;
            foreach (ContainedView cv in views)
            {
                ContainedView hit = SearchAllSubViews(viewGuid, true, includeRetrieved, cv.View as IViewContainer);
                if (hit != null) return hit;
            }
            return null;
        }

        /// <summary>Finds the ContainedView that wraps the view; null when absent.</summary>
        public static ContainedView SearchContainedView(IView view, bool recursive, IViewContainer container)
        {
            if (container == null || view == null) return null;
            List<ContainedView> views = container.GetContainedViews(null);
            foreach (ContainedView cv in views)
                if (cv.View == view) return cv;
            if (!recursive) return null;
            foreach (ContainedView cv in views)
            {
                ContainedView hit = SearchContainedView(view, true, cv.View as IViewContainer);
                if (hit != null) return hit;
            }
            return null;
        }

        /// <summary>Walks the containers below this view and returns all views of the type (all when empty).</summary>
        public static List<ContainedView> GetAllSubViews(string viewType, bool recursive, IViewContainer container)
        {
            return GetAllSubViews(viewType, recursive, false, container);
        }

        /// <param name="includeRetrieved">Also lists the views only an IViewRetriever lists (e.g. hidden tabs).</param>
        public static List<ContainedView> GetAllSubViews(string viewType, bool recursive, bool includeRetrieved, IViewContainer container)
        {
            List<ContainedView> ret = new List<ContainedView>();
            if (container == null) return ret;
            IViewRetriever retriever = container as IViewRetriever;
            foreach (ContainedView cv in includeRetrieved && retriever != null ? retriever.GetAllViews(null) : container.GetContainedViews(null))
            {
                if (string.IsNullOrEmpty(viewType) || cv.View.ViewType == viewType) ret.Add(cv);
                IViewContainer sub = cv.View as IViewContainer;
                if (recursive && sub != null) ret.AddRange(GetAllSubViews(viewType, true, includeRetrieved, sub));
            }
            return ret;
        }

        public override bool Equals(object obj)
        {
            ContainedView other = obj as ContainedView;
            return other != null && other.guid == guid && other.view == view;
        }

        public override int GetHashCode()
        {
            return guid.GetHashCode();
        }
    }
}
