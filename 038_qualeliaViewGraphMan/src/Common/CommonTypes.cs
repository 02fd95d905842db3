using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;

namespace qualelia.View.GraphMan.Common
{
    /// <summary>An object that can be dragged onto a graph, an axis or a channel and dropped there.</summary>
    public interface IDragDropObject
    {
        void OnDrop(object dropOver, int position, Point dropPoint);
    }

    /// <summary>Takes the mouse wheel of the graph manager while it is installed.</summary>
    public interface IMouseWheelHandler
    {
        void HandleMouseWheel(MouseEventArgs e);
    }

    /// <summary>A properties page that loads from and saves to a data source (a view or a preferences object).</summary>
    public interface IViewPropertiesNode : IViewPreferencesNode
    {
        void LoadDatasource(object datasource, bool bPreferences);
        void SaveDatasource(bool bApplyToPreferences);
    }

    /// <summary>A page that can refuse to be saved.</summary>
    public interface IViewPropertiesValidateNode
    {
        bool ValidateData();
    }

    /// <summary>
    /// A node of the properties tree whose page (a control of the given type, made with the given
    /// arguments) is created when first shown and then loaded from the data source.
    /// </summary>
    public class ViewPropertiesNode : IViewPropertiesNode
    {
        public static HelpProvider HelpProvider;
        public static bool AllowContextSensitiveHelp = true;

        public object dataSource;
        protected Type controlType;
        protected string helpTopic;
        protected bool bPreferences;
        protected object[] args;
        protected Control ctrl;

        public ViewPropertiesNode(string name, Image image, Type controlType, object dataSource,
            string helpTopic = "", bool bPreferences = true, params object[] args)
        {
            NodeName = name;
            NodeImage = image;
            this.controlType = controlType;
            this.dataSource = dataSource;
            this.helpTopic = helpTopic ?? string.Empty;
            this.bPreferences = bPreferences;
            this.args = args;
        }

        /// <summary>A page of a view's own properties: its data source is the view, not its preferences.</summary>
        public ViewPropertiesNode(string name, Image image, Type controlType, object dataSource, string helpTopic)
            : this(name, image, controlType, dataSource, helpTopic, false)
        {
        }

        public string NodeName { get; set; }
        public Image NodeImage { get; set; }
        public List<IViewPreferencesNode> Nodes { get; } = new List<IViewPreferencesNode>();

        public bool IsControlCreated => ctrl != null;

        public virtual Control PreferencesControl
        {
            get
            {
                if (ctrl == null && controlType != null)
                {
                    ctrl = (Control)Activator.CreateInstance(controlType, args ?? new object[0]);
                    (ctrl as IViewPropertiesNode)?.LoadDatasource(dataSource, bPreferences);
                    if (HelpProvider != null)
                    {
                        HelpProvider.SetShowHelp(ctrl, true);
                        if (AllowContextSensitiveHelp && helpTopic != string.Empty)
                        {
                            HelpProvider.SetHelpNavigator(ctrl, HelpNavigator.Topic);
                            HelpProvider.SetHelpKeyword(ctrl, helpTopic);
                        }
                    }
                }
                return ctrl;
            }
        }

        public void LoadDatasource(object datasource, bool bPreferences)
        {
            dataSource = datasource;
            this.bPreferences = bPreferences;
            (ctrl as IViewPropertiesNode)?.LoadDatasource(datasource, bPreferences);
        }

        /// <summary>Saves the page if it was shown; a page never opened leaves its data source as it is.</summary>
        public virtual void SaveDatasource(bool bApplyToPreferences)
        {
            (ctrl as IViewPropertiesNode)?.SaveDatasource(bApplyToPreferences);
        }

        public override string ToString() => NodeName;
    }

    /// <summary>
    /// The preview line shown while a graph is resized: a thin bar on the parent that follows the
    /// mouse inside the allowed range.
    /// </summary>
    public class LineControl : IDisposable
    {
        private Control line;
        private Rectangle range;

        public void Create(Control parent, Rectangle range, Rectangle lineBounds)
        {
            Dispose();
            this.range = range;
            line = new Control { BackColor = SystemColors.ControlDarkDark, Bounds = lineBounds };
            parent.Controls.Add(line);
            line.BringToFront();
        }

        public void MoveToX(int x)
        {
            if (line != null)
                line.Left = Math.Max(range.Left, Math.Min(range.Right - line.Width, x));
        }

        public void MoveToY(int y)
        {
            if (line != null)
                line.Top = Math.Max(range.Top, Math.Min(range.Bottom - line.Height, y));
        }

        public void Dispose()
        {
            if (line == null)
                return;
            line.Parent?.Controls.Remove(line);
            line.Dispose();
            line = null;
        }
    }
}
