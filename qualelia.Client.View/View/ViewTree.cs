using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.View
{
    /// <summary>A tree of the views of a container, to pick command targets.</summary>
    public interface IViewTree
    {
        Control Control { get; }
        bool ShowNone { get; set; }
        bool MultiSelect { get; set; }
        bool ShowCheckboxes { get; set; }
        string SelectedViewId { get; set; }
        IEnumerable<string> CheckedViewIds { get; set; }
        bool UseCommandTypeFilter { get; set; }
        ViewCommandType CommandTypeFilter { get; set; }
        /// <summary>Shows only the views below this '+'-separated GUID path.</summary>
        string GUIDPathFilter { get; set; }
        event EventHandler CheckedChanged;
        event EventHandler SelectionChanged;
    }

    public interface IViewTree2 : IViewTree
    {
        bool IndependentCheckboxes { get; set; }
        string[] ViewTypeFilterHide { get; set; }
        /// <summary>Shows the view's check box in the third (mixed) state.</summary>
        void SetMixedViewId(string viewId);
        IEnumerable<string> GetMixedViewIds();
    }

    public interface IViewWithEnable
    {
        bool IsViewEnabled { get; set; }
    }

    public interface ITransparencyView
    {
        void UpdateTransparentBackground();
    }

    public interface IMoveableView
    {
        bool Moveable { get; set; }
        bool HideScrollbars { get; set; }
    }

    /// <summary>Views holding a web browser, told when their place in the control tree changes.</summary>
    public interface IBrowserView
    {
        void OnAncestorsChanged();
        void OnBeforeDisposing();
    }

    /// <summary>Preference sets that can undo their changes.</summary>
    public interface IViewPreferences2 : IViewPreferences
    {
        void CancelPreferences();
        void ClosePreferences();
    }

    /// <summary>Property pages whose settings can be copied to the preferences (the defaults of new views).</summary>
    public interface IApplyToPreferencesControl
    {
        bool CanApplyToPreferences();
        void ApplyToPreferences();
    }

    /// <summary>Controls that take keys the host forwards to them (e.g. from a floating window); true when handled.</summary>
    public interface IOfflineSendKeys
    {
        bool SendKeys(Keys keys);
    }

    public interface IOfflineSendKeys2 : IOfflineSendKeys
    {
        bool SendKeyMessage(ref Message m, Keys keys);
    }

    /// <summary>Makes settings unreadable in layout files and reads them back.</summary>
    public interface IProtectedSaveAndLoad
    {
        string GetProtectedString(string text);
        string LoadProtectedString(string protectedText);
        string GetProtectedSpectrumCalculationProperties(object properties);
        object LoadProtectedSpectrumCalculationProperties(string protectedText);
        string GetProtectedCycleCalculationProperties(object properties);
        object LoadProtectedCycleCalculationProperties(string protectedText);
    }

    /// <summary>Command opening the original layout of a panel, optionally in design mode.</summary>
    public class OriginalLayoutCommand : IViewCommand
    {
        public OriginalLayoutCommand(string qPanelGuid, bool enterDesignMode)
        {
            QPanelGUID = qPanelGuid;
            EnterDesignMode = enterDesignMode;
        }

        public ViewCommandType Type { get { return ViewCommandType.OriginalLayout; } }
        public string QPanelGUID { get; private set; }
        public bool EnterDesignMode { get; private set; }
    }

    public enum HDTimeAxisCommandType
    {
        ZoomIn,
        ZoomOut,
        ZoomAuto,
        ZoomFitView,
        AutoZoomXY,
        FullRange,
        Reset,
        Play,
        Pause,
        RealTime,
        LeftFast,
        LeftSlow,
        RightSlow,
        RightFast,
        MoveLeft,
        MoveRight,
        MovePrevGrid,
        MoveNextGrid,
        TimePicker,
        ShowGrid,
        HideGrid,
        ShowMarkerGrid,
        HideMarkerGrid,
        ApplyTimeSpanAccordingToZoomOfOtherManagers
    }

    /// <summary>Command of an HD time axis to the HD views it steers.</summary>
    public class HDTimeAxisCommand : IViewCommand
    {
        public HDTimeAxisCommand(DateTime time, HDTimeAxisCommandType command)
        {
            Time = time;
            Command = command;
        }

        public ViewCommandType Type { get { return ViewCommandType.HD_Master; } }
        public DateTime Time { get; private set; }
        public HDTimeAxisCommandType Command { get; private set; }
    }
}
