// Stand-in for the C21 camera system's video display ActiveX (C21Display and its AxC21Display wrapper).
// The display needs the C21 player's video engine, which this stand-in does not have: creating it fails the
// way the interop does on a machine where the player is not installed, and callers show their
// "player not installed" picture instead.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C21Display
{
    [Flags]
    public enum ANNOTATIONTYPE
    {
        ANNOTATIONTYPE_NONE = 0,
        ANNOTATIONTYPE_CAMERANAME = 1,
        ANNOTATIONTYPE_CUSTOM = 2,
    }
}

namespace AxC21Display
{
    public class _IC21TrackerDisplayEvents_MouseDblClickEvent : EventArgs
    {
    }

    public delegate void _IC21TrackerDisplayEvents_MouseDblClickEventHandler(object sender, _IC21TrackerDisplayEvents_MouseDblClickEvent e);

    public class AxCC21TrackerDisplay : AxHost
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public AxCC21TrackerDisplay()
            : base("7d3c2a10-c21d-4d15-9a00-000000000021")
        {
            throw new COMException("The C21 video display (C21 player) is not installed.", REGDB_E_CLASSNOTREG);
        }

        /// <summary>Playback command: "LIVE" or "STOP".</summary>
        public string Command { get; set; }
        public string ControlAddress { get; set; }
        public string SourceName { get; set; }
        public bool KeyFrameOnly { get; set; }
        public double Zoom { get; set; }
        public C21Display.ANNOTATIONTYPE Annotations { get; set; }
        private bool m_overlay, m_overlayAnnotations;

        public void ShowOverlay(bool show, bool annotations)
        {
            m_overlay = show;
            m_overlayAnnotations = annotations;
        }

        public event _IC21TrackerDisplayEvents_MouseDblClickEventHandler MouseDblClick;
    }
}
