using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using qualelia.Utility;
using System.Windows.Forms;

namespace cytaRio.Shared
{
    /// <summary>
    /// static class with handler for the qualelia.Analyzer.Execution event
    /// </summary>
    public static class Execution
    {
        /// <summary>
        /// A public static field, not an event, so any code may replace or call the handler list.
        /// </summary>
        public static EventHandler Execute;
    }

    /// <summary>
    /// object(e.g. signal) which has the qualelia.Analyzer.Execution even implemented via TypeConverter
    /// contains the Changed event that is raised as a result of a value change outside of .NET
    /// with this event external values are propagated back to the UI via the Databinding
    /// </summary>
    public interface IChanged
    {
        event EventHandler Changed;
    }



    public interface ICheckCircularReference : qualelia.ISignal
    {
        /// <summary>
        /// Returns whether this signal is free of circular references; passedSignals holds the
        /// signals already visited on the current path.
        /// </summary>
        bool CheckNoCircRef(List<qualelia.ISignal> passedSignals, CircularReferenceIdCacheBase idCache);
    }

    public interface IConfig : IProtectionScheme
    {
        qualelia.ISignal GetSignalWithSignalId(qualelia.SignalId signalId);
        qualelia.ISignal GetSignalWithIdString(string idString);
        qualelia.IoConfiguration.CIoConfig CreateConfiguration();
        List<qualelia.ISignal> GetInputSignals();
        List<string> GetPreprocessors(bool bForExpressionsOnly, bool bPublicProfilesOnly);
        CExpressionCompilerBase CreateCompiler(bool bCheckCircularReferences);
        List<qualelia.ISignal> GetIntellisenseSignals(bool bAnalog, bool bDigital);
        CircularReferenceIdCacheBase CreateCircularReferenceCache();
    }

    /// <summary>
    /// Will be implemented for classes that support Copy and Paste
    /// </summary>
    public interface ICopyPasteHandler
    {
        bool CanCopy();
        bool CanPaste();
        void Copy();
        void Paste();
    } 
}
