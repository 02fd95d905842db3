using qualelia;

namespace JallaNex.Driver
{
    /// <summary>A driver's link page: Initialize reads the card and sets its requests, SetRequests gets the answers (id = the requests' number).</summary>
    public interface IIODriverUI
    {
        void Initialize(IDiagnoseProvider diagprov);
        void SetRequests(string strSelectedNode, int id, object[] regs);
    }
}
