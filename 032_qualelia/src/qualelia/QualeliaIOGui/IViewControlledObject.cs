namespace qualelia.QualeliaIOGui
{
    /// <summary>The object of a tree node that a diagnose page is handed (IPNDiagChildControl.SetData), e.g. iomjp.Data.</summary>
    public interface IViewControlledObject
    {
    }
}
