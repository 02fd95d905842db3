namespace qualelia.Controls
{
    /// <summary>An editor of the sets of one parameter-set profile: SetProfile shows a profile, ApplyChanges writes the edits back to it.</summary>
    internal interface IParameterSetControl
    {
        void SetProfile(cytaRio.Shared.ParameterSetProfile profile);

        void ApplyChanges();
    }
}
