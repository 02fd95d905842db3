// Stand-in for DevExpress.XtraEditors.DXErrorProvider (the error info a data row reports about itself,
// IDXDataErrorInfo), DevExpress.XtraEditors.Container (EditorContainer) and the ButtonsPanelControl
// namespace; own code written from the callers in this tree.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical }

    /// <summary>Holds the error info type under the name its callers use (DXErrorProvider.ErrorInfo).</summary>
    public static class DXErrorProvider
    {
        public class ErrorInfo
        {
            public ErrorInfo() { }
            public ErrorInfo(string errorText, ErrorType errorType) { ErrorText = errorText; ErrorType = errorType; }
            public string ErrorText { get; set; } = string.Empty;
            public ErrorType ErrorType { get; set; }
            public bool HasError => !string.IsNullOrEmpty(ErrorText) && ErrorType != ErrorType.None;
        }
    }

    /// <summary>Implemented by a row object that reports errors of the whole row and of its properties.</summary>
    public interface IDXDataErrorInfo
    {
        void GetPropertyError(string propertyName, DXErrorProvider.ErrorInfo info);
        void GetError(DXErrorProvider.ErrorInfo info);
    }
}

namespace DevExpress.XtraEditors.ButtonsPanelControl
{
    // The namespace is imported by a caller that uses none of its types.
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraEditors.Container
{
    /// <summary>A control that hosts editors made from its repository items (the grid).</summary>
    public interface EditorContainer
    {
        DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems { get; }
    }
}
