/*
 * Declares the zoom-synchronization callback types and the internal contracts that the orbit
 * view's items, their settings objects and helper components implement. An item exposes painting,
 * XML saving, time advance, channel listing and data trimming, while its settings object holds the
 * axis indices, name and draw position and can be cloned or turned into a properties node.
 */
using System;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Text;
using System.Collections.Generic;
using qualelia.Client.View;
using qualelia.Logging;
using System.Windows.Forms;
using qualelia.Shared;

namespace qualelia.View.Orbit
{
    #region Event args classes

    public delegate void ZoomInformationHandler(ZoomInformation zoomInformation);

    /// <summary>
    /// The other side of a zoom link; PassOrbitZoomOperation hands it a ZoomInformation, the same
    /// type the ZoomInformationHandler delegate carries.
    /// </summary>
    public interface OtherZoomSynchronizationSide
    {
        void PassOrbitZoomOperation(ZoomInformation zoomInformation);
    }
    #endregion


    #region internal interfaces
    internal interface IItem : IDisposable
    {
        bool IsActive();
        Manager Manager {get;}
        int ColorIndex {get; set;}
        void Paint(Graphics gfx, int zIndex);
        int DrawPosition {get;}
        string Name {get;}
        /// <summary>
        /// XAxis and YAxis are integer axis indices, mirrored by the same pair on IItemSettings.
        /// </summary>
        int XAxis {get;set;}
        int YAxis {get;set;}
        bool LicenseRequired { get; }
        void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut);
        void AdvanceTime(long x);
        void GetChannels(List<string> channels);
        void ThrowAwayUnnecessaryData(int nrPlanes);
        Bitmap Bitmap { get; }
        cytaRio.Shared.ProfileBaseType ProfileType { get; }
    }

    internal interface IClientInfoRetriever
    {
        ClientInfo GetClientInfo(int curveIndex);
    }

    internal interface IControlItem
    {
        IItemSettings ItemSettings {get;}
    }

    internal interface IItemSettings
    {
        int XAxis {get;set;}
        int YAxis {get;set;}
        string Name {get;set;}
        int DrawPosition { get; set; }
        void SaveToXml(XmlTextWriter xmlOut);
        IItemSettings Clone();
        qualelia.View.Utility.DynamicViewPropertiesNode CreatePropertiesNode(Settings.ControlDialogInfo info, ManagerSettings managerSettings, cytaRio.Shared.ProfileBaseType profileType);
    }

    /// <summary>
    /// Settings variant for items that also store a ColorIndex, matching IItem.ColorIndex.
    /// </summary>
    internal interface IItemSettingsWithColorIndex : IItemSettings
    {
        int ColorIndex { get; set; }
    }

    public interface ILegend
    {
        Rectangle Bounds { get; }
    }

    internal interface IMouseWheelHandler
    {
        void HandleMouseWheel(int delta);
    }
    #endregion

}
