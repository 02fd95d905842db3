namespace qualelia.Controls
{
    /// <summary>A page that reads the answers to its search (the request id the provider gave it, the answers in request order).</summary>
    internal interface IDiagnoseAnswer
    {
        void Answer(string id, int requestid, object[] arguments);
    }
}
