using qualelia;

namespace qualelia.Client.IoManager
{
    /// <summary>Receives the messages of a validation run, grouped in sections (SimpleValidationForm shows them).</summary>
    public interface IValidationCallback
    {
        void AddMessage(qualeliaMessageType type, string text);
        void AddMessage(qualeliaMessageType type, string text, int imageIndex);
        IValidationCallback BeginSection(string text, int imageIndex);
        qualeliaMessageType ResultType { get; }
    }
}
