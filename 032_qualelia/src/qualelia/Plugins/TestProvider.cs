/*
 * Two ITestProvider types that poll a module's channel status. Each adds one GetChannelStatus
 * request for the module number to a shared request list, notes its position there, and later
 * reads the string answer from that same position. FourDChannelTestProvider returns the string
 * unchanged. ModuleStatusTestProvider keeps the last answer and can show a StatusTextSource's text
 * in its place. RequestDiagnostics must run before ProcessDiagnostics so that _reqIndex matches
 * the answer array.
 */
using System;
using System.Collections.Generic;
using qualelia.Plugins;
using qualelia.IoConfiguration;
using qualelia;
using qualelia.Data;

namespace qualelia.Plugins
{
    class FourDChannelTestProvider : ITestProvider
    {
        IoModule _4dch;
        int _reqIndex;

        public FourDChannelTestProvider(IoModule module)
        {
            _4dch = module;
        }

        public IoModule Module
        {
            get { return _4dch; }
        }

        public void RequestDiagnostics(IDiagnoseProvider server, List<DiagnoseRequest> requests, ref int updateTime)
        {
            TextModuleBase textModule = _4dch as TextModuleBase;
            // Polls at half the module's update time, but no faster than 250 ms; e.g. UpdateTime
            // 1000 gives 500, and 300 gives 250.
            if (textModule != null && textModule.UseUpdateTime)
                updateTime = Math.Max(250, textModule.UpdateTime / 2);
            else
                updateTime = 250; //make it fast
            // Position the request is about to take in the list; the answer array is read at the
            // same index.
            _reqIndex = requests.Count;

            DiagnoseRequest request = new DiagnoseRequest();
            request.RequestType = DiagnoseRequestType.GetChannelStatus;
            request.Id = _4dch.ModuleNr;
            request.Offset = 0;
            request.Size = 0;
            requests.Add(request);
        }

        public string ProcessDiagnostics(Object[] values)
        {
            // An index past the array or an answer that is not a string yields null.
            if (values != null && _reqIndex < values.Length)
                return values[_reqIndex] as string;
            return null;

        }

        public bool ProcessSampleSignals(string name)
        {
            return (name == "ModuleNr");
        }

        public void RemoveTestConfigItem()
        {
        }
    }

    class ModuleStatusTestProvider : ITestProvider
    {
        ChannelModule _module;
        StatusTextSource _textSource;
        bool _showSourceText;
        int _reqIndex;
        string _lastText;

        public ModuleStatusTestProvider(IoModule module, StatusTextSource textSource, bool showSourceText)
        {
            // Becomes null when the module is not a ChannelModule.
            _module = module as ChannelModule;
            _textSource = textSource;
            _showSourceText = showSourceText;
        }

        public IoModule Module
        {
            get { return _module; }
        }

        public bool ShowSourceText
        {
            get { return _showSourceText; }
        }

        /// <summary>
        /// Switches the mode and returns the text to show at once, without waiting for the next
        /// answer.
        /// </summary>
        public string SetShowSourceText(bool show)
        {
            _showSourceText = show;
            if (!_showSourceText)
                return _lastText;
            return _textSource.Text;
        }

        public void RequestDiagnostics(IDiagnoseProvider server, List<DiagnoseRequest> requests, ref int updateTime)
        {
            updateTime = 500; //make it slow
            _reqIndex = requests.Count;

            DiagnoseRequest request = new DiagnoseRequest();
            request.RequestType = DiagnoseRequestType.GetChannelStatus;
            request.Id = _module.ModuleNr;
            request.Offset = 0;
            request.Size = 0;
            requests.Add(request);
        }

        public string ProcessDiagnostics(Object[] values)
        {
            // A missing answer stores null, so turning source text off afterwards shows nothing
            // until the next poll.
            if (values != null && _reqIndex < values.Length)
                _lastText = values[_reqIndex] as string;
            else
                _lastText = null;

            if (!ShowSourceText)
                return _lastText;
            return _textSource.Text;
        }

        public bool ProcessSampleSignals(string name)
        {
            return (name == "ModuleNr");
        }

        public void RemoveTestConfigItem()
        {
        }
    }
}
