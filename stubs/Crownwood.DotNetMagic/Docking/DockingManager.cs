// Stand-in for the Crownwood.DotNetMagic docking (DockingManager, Content, WindowContent, Zone): contents are shown
// as tabs of window contents, stacked in zones docked to the sides of the container. Own code written from the callers in this tree.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Crownwood.DotNetMagic.Collections;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace Crownwood.DotNetMagic.Docking
{
    public enum State { DockLeft, DockRight, DockTop, DockBottom, Floating }

    /// <summary>A control the docking manager shows in a tab of a window content.</summary>
    public class Content
    {
        private Control _control;

        public Content(DockingManager manager) { DockingManager = manager; }
        public Content(DockingManager manager, Control control, string title) : this(manager) { _control = control; Title = title; Page.Control = control; }

        public DockingManager DockingManager { get; }
        public string Title { get { return Page.Title; } set { Page.Title = value; } }
        public string FullTitle { get; set; }
        public string UniqueName { get; set; }
        public bool IsDocked { get { return State != State.Floating; } }
        public ImageList ImageList { get { return Page.ImageList; } set { Page.ImageList = value; } }
        public int ImageIndex { get { return Page.ImageIndex; } set { Page.ImageIndex = value; } }
        public Size DisplaySize { get; set; } = new Size(200, 200);
        /// <summary>
        /// CloseButton and HideButton are only stored here, and no caption buttons are drawn from
        /// them, unlike the library, which uses them for the buttons on a docked window's caption.
        /// </summary>
        public bool CloseButton { get; set; } = true;
        public bool HideButton { get; set; } = true;
        public State State { get; internal set; } = State.DockLeft;
        public WindowContent ParentWindowContent { get; internal set; }
        public bool Visible { get; internal set; }
        internal TabPage Page { get; } = new TabPage();

        public Control Control
        {
            get { return _control; }
            set { _control = value; Page.Control = value; }
        }

        /// <summary>Shows the content and selects its tab.</summary>
        public void BringToFront()
        {
            if (!Visible) DockingManager.ShowContent(this);
            if (ParentWindowContent != null) ParentWindowContent.TabControl.SelectedTab = Page;
        }
    }

    public class ContentCollection : CollectionWithEvents<Content>
    {
        internal DockingManager Manager { get; set; }

        /// <summary>Creates a content of the owning docking manager for the control and adds it.</summary>
        public Content Add(Control control, string title)
        {
            Content c = new Content(Manager, control, title);
            Add(c);
            return c;
        }

        public Content this[string title] { get { return this.FirstOrDefault(c => c.Title == title); } }
    }

    /// <summary>A tab control of contents inside a zone.</summary>
    public class WindowContent : Panel
    {
        internal WindowContent(DockingManager manager, Zone zone)
        {
            ParentZone = zone;
            TabControl = new TabControl { Dock = DockStyle.Fill, PositionTop = false };
            if (manager.TabControlFont != null) TabControl.Font = manager.TabControlFont;
            TabControl.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) manager.ShowContextMenu(TabControl, e.Location); };
            Controls.Add(TabControl);
            manager.RaiseTabControlCreated(TabControl);
        }

        public Zone ParentZone { get; }
        public TabControl TabControl { get; }
        public ContentCollection Contents { get; } = new ContentCollection();
    }

    /// <summary>A panel docked to one side of the container, holding window contents one after another.</summary>
    public class Zone : Panel
    {
        internal Zone(State state) { State = state; }
        public State State { get; }
        internal List<WindowContent> Windows { get; } = new List<WindowContent>();

        internal void Arrange()
        {
            List<WindowContent> shown = Windows.Where(w => w.Contents.Any(c => c.Visible)).ToList();
            foreach (WindowContent w in Windows) w.Visible = shown.Contains(w);
            Visible = shown.Count > 0;
            bool across = State == State.DockTop || State == State.DockBottom;
            int n = Math.Max(1, shown.Count), length = across ? ClientSize.Width : ClientSize.Height;
            for (int i = 0; i < shown.Count; i++)
                shown[i].Bounds = across ? new Rectangle(i * length / n, 0, length / n, ClientSize.Height)
                    : new Rectangle(0, i * length / n, ClientSize.Width, length / n);
        }

        protected override void OnLayout(LayoutEventArgs levent) { base.OnLayout(levent); Arrange(); }
    }

    public class DockingManager
    {
        public delegate void ContentHandler(Content c, EventArgs e);
        public delegate void ContextMenuHandler(ContentCollection contents, ContextMenuStrip menu, CancelEventArgs e);
        public delegate void TabControlCreatedHandler(TabControl tabControl);

        private readonly ScrollableControl _container;
        private readonly List<Zone> _zones = new List<Zone>();

        public DockingManager(ScrollableControl container, VisualStyle style)
        {
            _container = container;
            Style = style;
            Contents.Manager = this;
        }

        public VisualStyle Style { get; set; }
        public ContentCollection Contents { get; } = new ContentCollection();
        public Control InnerControl { get; set; }
        public Control OuterControl { get; set; }
        public Font TabControlFont { get; set; }
        /// <summary>
        /// AllowFloating and AllowRedocking are only stored in this stub, and nothing here reads
        /// them. No content can be dragged, floated or redocked by the user, unlike the library,
        /// where these settings govern those actions.
        /// </summary>
        public bool AllowFloating { get; set; } = true;
        public bool AllowRedocking { get; set; } = true;
        public bool AllowResize { get { return _allowResize; } set { _allowResize = value; foreach (Splitter s in _container.Controls.OfType<Splitter>()) s.Enabled = value; } }
        private bool _allowResize = true;

        public event ContentHandler ContentShown, ContentHidden;
        public event EventHandler ContentVisibleChanged;
        public event ContextMenuHandler ContextMenu;
        public event TabControlCreatedHandler TabControlCreated;

        internal void RaiseTabControlCreated(TabControl tc) { TabControlCreated?.Invoke(tc); }

        // ---- placing contents ---------------------------------------------------------------------------------

        private Zone ZoneFor(State state)
        {
            Zone zone = _zones.FirstOrDefault(z => z.State == state);
            if (zone != null) return zone;
            zone = new Zone(state);
            // In this stub a Floating state gets its own zone docked to the left, next to any
            // DockLeft zone, and IsDocked still reports false for its contents. The library
            // instead shows floating contents in a separate floating window.
            DockStyle dock = state == State.DockRight ? DockStyle.Right : state == State.DockTop ? DockStyle.Top : state == State.DockBottom ? DockStyle.Bottom : DockStyle.Left;
            zone.Dock = dock;
            _zones.Add(zone);
            Splitter splitter = new Splitter { Dock = dock, Enabled = _allowResize };
            // zones dock before the other controls of the container, so they stay at its edges
            _container.Controls.Add(splitter);
            _container.Controls.Add(zone);
            splitter.SendToBack();
            zone.SendToBack();
            return zone;
        }

        private WindowContent NewWindow(Zone zone, int index)
        {
            WindowContent w = new WindowContent(this, zone);
            zone.Windows.Insert(Math.Max(0, Math.Min(index, zone.Windows.Count)), w);
            zone.Controls.Add(w);
            return w;
        }

        private void Place(Content c, WindowContent w)
        {
            if (!Contents.Contains(c)) Contents.Add(c);
            WindowContent old = c.ParentWindowContent;
            old?.Contents.Remove(c);
            if (old != null && old.TabControl.TabPages.Contains(c.Page)) old.TabControl.TabPages.Remove(c.Page);
            // a window left without contents goes from its zone
            if (old != null && old != w && old.Contents.Count == 0) { old.ParentZone.Windows.Remove(old); old.ParentZone.Controls.Remove(old); }
            c.ParentWindowContent = w;
            c.State = w.ParentZone.State;
            w.Contents.Add(c);
            Zone z = w.ParentZone;
            bool across = z.State == State.DockTop || z.State == State.DockBottom;
            if (z.Windows.Count == 1) { if (across) z.Height = c.DisplaySize.Height; else z.Width = c.DisplaySize.Width; }
            // the page is not in its new window yet: a content moved while shown is shown again there
            c.Visible = false;
            SetVisible(c, true);
        }

        public WindowContent AddContentWithState(Content c, State state)
        {
            WindowContent w = NewWindow(ZoneFor(state), int.MaxValue);
            Place(c, w);
            return w;
        }

        public WindowContent AddContentToZone(Content c, Zone zone, int index)
        {
            WindowContent w = NewWindow(zone, index);
            Place(c, w);
            return w;
        }

        public WindowContent AddContentToWindowContent(Content c, WindowContent w)
        {
            Place(c, w);
            return w;
        }

        public void ShowContent(Content c)
        {
            if (c.ParentWindowContent == null) AddContentWithState(c, c.State);
            else SetVisible(c, true);
        }

        public void HideContent(Content c) { SetVisible(c, false); }

        public void ShowAllContents() { foreach (Content c in Contents) ShowContent(c); }
        public void HideAllContents() { foreach (Content c in Contents) HideContent(c); }

        private void SetVisible(Content c, bool visible)
        {
            WindowContent w = c.ParentWindowContent;
            if (w == null || c.Visible == visible) return;
            c.Visible = visible;
            TabPageCollection pages = w.TabControl.TabPages;
            if (visible && !pages.Contains(c.Page))
            {
                int at = w.Contents.Where(x => x.Visible).ToList().IndexOf(c);
                pages.Insert(Math.Min(at, pages.Count), c.Page);
                w.TabControl.SelectedTab = c.Page;
            }
            else if (!visible && pages.Contains(c.Page)) pages.Remove(c.Page);
            w.ParentZone.Arrange();
            (visible ? ContentShown : ContentHidden)?.Invoke(c, EventArgs.Empty);
            ContentVisibleChanged?.Invoke(c, EventArgs.Empty);
        }

        internal void ShowContextMenu(Control on, Point at)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (Content c in Contents)
            {
                Content content = c;
                menu.Items.Add(new ToolStripMenuItem(c.Title, null, (s, e) => { if (content.Visible) HideContent(content); else ShowContent(content); }) { Checked = c.Visible });
            }
            CancelEventArgs args = new CancelEventArgs();
            ContextMenu?.Invoke(Contents, menu, args);
            if (args.Cancel) { menu.Dispose(); return; }
            menu.Show(on, at);
        }

        // ---- layout -------------------------------------------------------------------------------------------

        public void SaveConfigToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("DockingConfig");
            foreach (Zone z in _zones)
            {
                xmlOut.WriteStartElement("Zone");
                xmlOut.WriteAttributeString("State", z.State.ToString());
                xmlOut.WriteAttributeString("Size", XmlConvert.ToString(z.Dock == DockStyle.Top || z.Dock == DockStyle.Bottom ? z.Height : z.Width));
                foreach (WindowContent w in z.Windows)
                {
                    xmlOut.WriteStartElement("Window");
                    foreach (Content c in w.Contents)
                    {
                        xmlOut.WriteStartElement("Content");
                        xmlOut.WriteAttributeString("Title", c.Title ?? "");
                        xmlOut.WriteAttributeString("Visible", c.Visible ? "1" : "0");
                        xmlOut.WriteAttributeString("Selected", w.TabControl.SelectedTab == c.Page ? "1" : "0");
                        xmlOut.WriteEndElement();
                    }
                    xmlOut.WriteEndElement();
                }
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();
        }

        /// <summary>Places the known contents (matched by title) as the XML says; others stay where they are.</summary>
        public void LoadConfigFromXml(XmlReader xmlIn)
        {
            xmlIn.MoveToContent();
            if (xmlIn.LocalName != "DockingConfig" && !xmlIn.ReadToFollowing("DockingConfig")) return;
            XElement root = XElement.Load(xmlIn.ReadSubtree());
            foreach (XElement ze in root.Elements("Zone"))
            {
                State state;
                if (!Enum.TryParse((string)ze.Attribute("State"), out state)) continue;
                Zone zone = ZoneFor(state);
                int size = (int?)ze.Attribute("Size") ?? 200;
                if (zone.Dock == DockStyle.Top || zone.Dock == DockStyle.Bottom) zone.Height = size; else zone.Width = size;
                foreach (XElement we in ze.Elements("Window"))
                {
                    WindowContent w = null;
                    foreach (XElement ce in we.Elements("Content"))
                    {
                        Content c = Contents[(string)ce.Attribute("Title") ?? ""];
                        if (c == null) continue;
                        if (w == null) w = NewWindow(zone, int.MaxValue);
                        Place(c, w);
                        if ((string)ce.Attribute("Visible") != "1") SetVisible(c, false);
                        else if ((string)ce.Attribute("Selected") == "1") w.TabControl.SelectedTab = c.Page;
                    }
                }
            }
            foreach (Zone z in _zones) z.Arrange();
        }

        public byte[] SaveConfigToArray()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlTextWriter w = new XmlTextWriter(new StringWriter(sb))) SaveConfigToXml(w);
            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        public void LoadConfigFromArray(byte[] buffer)
        {
            if (buffer == null || buffer.Length == 0) return;
            using (XmlTextReader r = new XmlTextReader(new MemoryStream(buffer))) LoadConfigFromXml(r);
        }
    }
}
