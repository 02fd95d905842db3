using System;

namespace qualelia
{
    /// <summary>
    /// One diagnostic request handed to IDiagnoseProvider.SetRequests: what to report (RequestType),
    /// for which item (Id, e.g. a module or event book), from which Offset, with a type specific Extra.
    /// </summary>
    [Serializable]
    public class DiagnoseRequest
    {
        public DiagnoseRequestType RequestType;
        public int Id;
        public int Offset;
        /// <summary>How much to report from Offset on (e.g. bytes of a memory area).</summary>
        public int Size;
        public object Extra;

        public DiagnoseRequest()
        {
        }

        public DiagnoseRequest(DiagnoseRequestType requestType)
        {
            RequestType = requestType;
        }

        public DiagnoseRequest(DiagnoseRequestType requestType, int id, int offset, int size)
        {
            RequestType = requestType;
            Id = id;
            Offset = offset;
            Size = size;
        }
    }
}
