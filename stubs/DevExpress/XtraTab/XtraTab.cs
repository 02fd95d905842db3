// Stand-in for DevExpress.XtraTab: a tab control that switches pages; own code written from the callers (which only import the namespaces).
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        public XtraTabPage() { }
        public XtraTabPage(string text) : base(text) { }
    }
    public class XtraTabControl : TabControl
    {
        public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>Hit areas of a tab control.</summary>
    public enum XtraTabHitTest { None, PageHeader, PageClient }
}
