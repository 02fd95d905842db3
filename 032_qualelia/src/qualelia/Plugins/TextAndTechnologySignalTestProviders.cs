/*
 * Two more ITestProvider types. TextTestProvider reads a text from the first linked object of a
 * Campbell21X module. It queues a CampbellModule request for the text bytes, preceded by a 2-byte
 * counter request when UseCounter is set, and decodes the text only when the counter has changed,
 * after swapping bytes per SwapMode. TechnologySignalTestProvider queues a GetTechSignalId request
 * for the signal's SourceSignalId and returns the answer string. In both, _reqIndex marks where
 * the provider's requests start in the shared list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using qualelia.Plugins;
using qualelia.IoConfiguration;
using qualelia;
using qualelia.Data;
using qualelia.Utility;

namespace qualelia.Plugins
{
    class TextTestProvider : ITestProvider
    {
        Campbell21X _cam21x;
        int _reqIndex;
        bool _serverIsVersionUpthen1009;
        short _lastCounter;
        string _lastText = null;
        ITextDecoder _decoder;

        public TextTestProvider(IoModule te)
        {
            _cam21x = te as Campbell21X;
        }

        public IoModule Module
        {
            get { return _cam21x; }
        }

        public void RequestDiagnostics(IDiagnoseProvider server, List<DiagnoseRequest> requests, ref int updateTime)
        {
            // Polls at the module's update time, but never faster than 250 ms.
            updateTime = Math.Max(250, _cam21x.UpdateTime);//make it fast, but older geniet server will smoke
            // Captured here so ProcessDiagnostics reads answers in the same layout as the requests
            // just queued.
            _serverIsVersionUpthen1009 = _cam21x.UseCounter;
            _reqIndex = requests.Count;
            if (_serverIsVersionUpthen1009)
            {
                DiagnoseRequest reqC = new DiagnoseRequest();
                reqC.RequestType = DiagnoseRequestType.CampbellModule;
                reqC.Id = _cam21x.Links[0].RefObject.CompactNr;
                reqC.Offset = _cam21x.CounterOffset;
                reqC.Size = sizeof(short);

                requests.Add(reqC);
                // Resets the last counter so that, after RequestDiagnostics, any answer counter
                // other than 12345 is decoded; a counter of exactly 12345 returns _lastText, which
                // is null at that point.
                _lastCounter = 12345;
            }

            DiagnoseRequest req = new DiagnoseRequest();
            req.RequestType = DiagnoseRequestType.CampbellModule;
            req.Id = _cam21x.Links[0].RefObject.CompactNr;
            req.Offset = _cam21x.TextOffset;
            req.Size = _cam21x.MaxLength;
            requests.Add(req);
            // The decoder is rebuilt each round with the module's current length, encoding and
            // terminator settings.
            if (_cam21x.UseTerminator)
                _decoder = new TextDecoderTerminate(_cam21x.MaxLength, _cam21x.Encoding, (sbyte)_cam21x.Terminator);
            else
                _decoder = new TextDecoderFixedSize(_cam21x.MaxLength, _cam21x.Encoding);
            _lastText = null;
        }

        public string ProcessDiagnostics(Object[] values)
        {
            if (values == null || _reqIndex >= values.Length)
                return null;

            try
            {
                byte[] value = null;

                if (_serverIsVersionUpthen1009)
                {
                    // The counter answer sits at _reqIndex and the text at _reqIndex + 1, so both
                    // must be present.
                    if (values.Length <= (_reqIndex + 1)) return null;
                    byte[] dataC = values[_reqIndex] as byte[];
                    if (dataC == null || dataC.Length < 2)
                        return null;
                    // The counter is read in machine byte order; SwapMode is applied only to the
                    // text bytes.
                    short newStamp = BitConverter.ToInt16(dataC, 0);
                    // An unchanged counter returns the cached text without decoding again.
                    if (newStamp == _lastCounter)
                        return _lastText; //we got already
                    _lastCounter = newStamp;
                    value = values[_reqIndex + 1] as byte[];
                }
                else
                {
                    value = values[_reqIndex] as byte[];
                }
                if (value == null)
                    return null;

                // Swaps in place over the whole buffer; any other mode leaves the bytes as they
                // came.
                switch (_cam21x.SwapMode)
                {
                    case SwapTypes.Swap2Bytes:
                        Utility.Swap.Swap2Bytes(value, value.Length);
                        break;
                    case SwapTypes.Swap2WordsOf2Bytes:
                        Utility.Swap.Swap2WordsInDoubleWord(value, value.Length);
                        break;
                    case SwapTypes.Swap4Bytes:
                        Utility.Swap.Swap4Bytes(value, value.Length);
                        break;
                }
                string result = _decoder.Decode(value, 0, value.Length);
                _lastText = result;
                return result;
            }
            catch (System.Exception)
            {
                // hide
            }
            // Reached when decoding or conversion throws.
            return null;
        }
        #region no changes
        public void RemoveTestConfigItem()
        {
            //do nothing, no server object created here
        }

        public bool ProcessSampleSignals(string name)
        {
            // Accepts every sample signal name.
            return true;
        }
        #endregion
    }

    class TechnologySignalTestProvider : ITestProvider
    {
        ModulesTechnologySignal _sig;
        int _reqIndex;

        public TechnologySignalTestProvider(IoModule ch)
        {
            _sig = ch as ModulesTechnologySignal;
        }

        public IoModule Module
        {
            get { return _sig; }
        }

        public void RequestDiagnostics(IDiagnoseProvider server, List<DiagnoseRequest> requests, ref int updateTime)
        {
            updateTime = 500; //make it slow
            _reqIndex = requests.Count;

            DiagnoseRequest request = new DiagnoseRequest();
            request.RequestType = DiagnoseRequestType.GetTechSignalId;
            // The signal id goes in Extra; Id is not set for this request type.
            request.Extra = _sig.SourceSignalId;
            requests.Add(request);
        }

        public string ProcessDiagnostics(Object[] values)
        {
            if (values != null && _reqIndex < values.Length)
                return values[_reqIndex] as string;
            return null;
        }

        public bool ProcessSampleSignals(string name)
        {
            return name == "SourceSignalId";
        }

        public void RemoveTestConfigItem()
        {
            //do nothing, no server object created here
        }
    }
}
