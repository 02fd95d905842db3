/*
 * Common read contract for a value source: float or text at a time reference or from advance
 * infos, each with a previous-sample variant, plus Dispose to release the source.
 */
namespace qualelia.Client.View.Plr.Channel
{
    internal interface DynValueSubscription
    {
        float ReadFloat(long timeRef);

        float ReadPreviousFloat(long timeRef);

        string ReadString(long timeRef);

        string ReadPreviousString(long timeRef);

        float ReadFloat(AdvanceInfo[] advanceInfos);

        float ReadPreviousFloat(AdvanceInfo[] advanceInfos);

        string ReadString(AdvanceInfo[] advanceInfos);

        string ReadPreviousString(AdvanceInfo[] advanceInfos);

        void Dispose();
    }
}
