// Stand-in for DevExpress XtraGrid namespaces that callers import: own code written from the callers in this tree.
using System.Drawing;
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    // What a view shows on screen; GridViewInfo fills it for grid views.
    public abstract class BaseViewInfo
    {
        protected BaseViewInfo(BaseView view) { View = view; }
        public BaseView View { get; }
        public abstract Rectangle Bounds { get; }
    }
}

namespace DevExpress.XtraGrid.Repository
{
    // The editor a column uses when it names none.
    internal static class DefaultRepository
    {
        internal static RepositoryItem For(Type type) => type == typeof(bool) || type == typeof(bool?) ? (RepositoryItem)new RepositoryItemCheckEdit() : new RepositoryItemTextEdit();
    }
}

// The files of this tree import these namespaces without using a type from them; the stand-in has no
// layout or card views, grid editors, helpers, handlers or unbound-expression types, so each only anchors its name.
namespace DevExpress.XtraGrid.Views.Layout { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Views.Card { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Editors { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Helpers { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Views.Grid.Handler { internal static class NamespaceAnchor { } }
namespace DevExpress.XtraGrid.Columns.Unbound { internal static class NamespaceAnchor { } }
