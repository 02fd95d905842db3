using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using qualelia.View.Utility;

/// <summary>
/// Placeholder shown in a view's tab instead of the view while the view is not licensed. It keeps
/// the view's own control so the tab can be given back once the licence is there.
/// </summary>
internal class ibabg : UserControl
{
    readonly Label text;
    Control view;

    public ibabg()
    {
        text = new Label
        {
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.MiddleCenter,
            ForeColor = Color.DarkRed,
            Text = ibalm.ibaa("ViewNotLicensed"),
        };
        Controls.Add(text);
    }

    /// <summary>The view's control that this placeholder stands for.</summary>
    public void ibaa(Control viewControl)
    {
        view = viewControl;
        if (view != null && !string.IsNullOrEmpty(view.Text))
            text.Text = view.Text + Environment.NewLine + ibalm.ibaa("ViewNotLicensed");
    }
}

/// <summary>One client instance as the channels overview lists it: its server connection, its name and its signal store.</summary>
internal class ibaah
{
    public ibaah(ibaau server, string name, cytaRio.ibafi signals)
    {
        ibaa = server;
        ibab = name;
        ibac = signals;
    }

    public ibaau ibaa { get; }
    public string ibab { get; }
    public cytaRio.ibafi ibac { get; }
}

namespace qualelia.Client
{
    /// <summary>Role of an archiver server in a multi-station setup, as reported in ArchStatus.MultiStationMode.</summary>
    public enum ArchServerStatus
    {
        Standalone = 0,
        Master = 1,
        Slave = 2,
        SlaveWithoutMaster = 3,
    }

    /// <summary>
    /// Watches the machine's time zone while the client runs. Windows caches the local zone per
    /// process; when the zone or its daylight rules change, the cache is cleared so local times
    /// are converted with the new zone.
    /// </summary>
    public class TimeZoneDetection
    {
        static readonly TimeSpan CheckInterval = TimeSpan.FromSeconds(30);
        readonly System.Threading.Timer timer;
        string zoneId;
        TimeSpan offset;

        public TimeZoneDetection()
        {
            zoneId = TimeZoneInfo.Local.Id;
            offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
            timer = new System.Threading.Timer(Check, null, CheckInterval, CheckInterval);
        }

        void Check(object state)
        {
            TimeZoneInfo.ClearCachedData();
            TimeZoneInfo local = TimeZoneInfo.Local;
            TimeSpan now = local.GetUtcOffset(DateTime.UtcNow);
            if (local.Id != zoneId || now != offset)
            {
                qualelia.Logging.qualeliaLogger.LogFormat(qualelia.Logging.Level.Info, "Time zone changed from {0} ({1}) to {2} ({3})", zoneId, offset, local.Id, now);
                zoneId = local.Id;
                offset = now;
            }
        }

        /// <summary>Stops watching.</summary>
        public void Close()
        {
            timer.Dispose();
        }
    }
}

namespace qualelia.View.Utility
{
    /// <summary>A label that shortens a text too long for it with "..." at the place Ellipsis names (start, end, middle, path).</summary>
    public class LabelEllipsis : Label
    {
        EllipsisFormat ellipsis = EllipsisFormat.None;

        public EllipsisFormat Ellipsis
        {
            get { return ellipsis; }
            set
            {
                ellipsis = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (ellipsis == EllipsisFormat.None)
            {
                base.OnPaint(e);
                return;
            }
            e.Graphics.Clear(BackColor);
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix;
            string text = Text;
            if ((ellipsis & EllipsisFormat.Path) != 0)
                flags |= TextFormatFlags.PathEllipsis;
            else if ((ellipsis & EllipsisFormat.Word) != 0)
                flags |= TextFormatFlags.WordEllipsis;
            switch (ellipsis & EllipsisFormat.Middle)
            {
                case EllipsisFormat.End:
                    flags |= TextFormatFlags.EndEllipsis;
                    break;
                case EllipsisFormat.Middle:
                    if ((flags & TextFormatFlags.PathEllipsis) == 0)
                        flags |= TextFormatFlags.PathEllipsis;
                    break;
                case EllipsisFormat.Start:
                    text = TrimStart(e.Graphics, text);
                    break;
            }
            TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, flags);
        }

        /// <summary>Drops characters at the start until "..." and the rest fit the label.</summary>
        string TrimStart(Graphics g, string text)
        {
            int width = ClientSize.Width;
            if (string.IsNullOrEmpty(text) || TextRenderer.MeasureText(g, text, Font).Width <= width)
                return text;
            for (int i = 1; i < text.Length; i++)
            {
                string candidate = "..." + text.Substring(i);
                if (TextRenderer.MeasureText(g, candidate, Font).Width <= width)
                    return candidate;
            }
            return "...";
        }
    }
}
