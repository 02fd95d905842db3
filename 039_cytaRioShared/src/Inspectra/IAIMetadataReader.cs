/*
 * Turns a raw byte array into an AIMetadata object.
 */
namespace cytaRio.Shared.Inspectra
{
    public interface IAIMetadataReader
    {
        AIMetadata ReadMetadata(byte[] bytes);
    }
}
