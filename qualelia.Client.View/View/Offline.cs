using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.Client.View
{
    /// <summary>A view that lives inside another window of the host (marks the FFT and orbit views).</summary>
    public interface IInnerView
    {
    }

    /// <summary>A view that shows results handed to it by an offline host.</summary>
    public interface IDisplayResultsView
    {
        Image Image { get; }
        string ViewTypeName { get; }
        OfflineResultCollection Results { get; set; }
    }

    /// <summary>Host service of an offline host: its inspectra inputs and main signals.</summary>
    public interface IOfflineInputs
    {
        int GetNrOfflineInspectraInputs();
        void AddMainSignals(List<string> ids);
        void ReplaceMainSignals(List<string> ids);
        void RemoveInput(string id);
    }

    /// <summary>The sub-results (e.g. inspectra results) one calculation produced offline.</summary>
    public class OfflineResult : IEnumerable
    {
        private readonly List<object> subResults;

        public OfflineResult(string id, IEnumerable<object> subResults)
        {
            Id = id;
            this.subResults = new List<object>(subResults);
        }

        /// <summary>Id of the calculation (the inspectra id of the curve that shows it).</summary>
        public string Id { get; }
        public int NrSubResults => subResults.Count;
        public object LastSubResult => subResults.Count > 0 ? subResults[subResults.Count - 1] : null;

        public IEnumerator GetEnumerator()
        {
            return subResults.GetEnumerator();
        }
    }

    public class OfflineResultCollection : Collection<OfflineResult>
    {
    }

    /// <summary>The design surface of a panel view, which can hold other views.</summary>
    public interface ISurface
    {
        void UpdateSize(Size newSize);
        bool AutoHideToolbar { get; set; }
        bool AutoResizePanel { get; }
        void SaveToXml(XmlTextWriter xmlOut);
        void LoadFromXml(XmlElement parentNode);
        void ApplySettings(Control panel);
        void ChangeBackgroundImage(Control panel);
    }
}
