namespace qualelia
{
    /// <summary>A control of the hardware panel that shows diagnose information of the selected item.</summary>
    public interface IDiagnoseControl
    {
        /// <summary>Removes the control's requests from the provider.</summary>
        void ClearDiagnose(IDiagnoseProvider provider);
        void UpdateDiagnoseInfo(string text, int type, object[] args);
    }
}
