using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>What a diagnostics panel polls: the module shown by its page and the window's diagnose provider.</summary>
    public interface IDiagControlHost
    {
        iocalv Module { get; }

        IDiagnoseProvider3 DiagnoseProvider3 { get; }
    }

    /// <summary>Which request of a diagnostics panel is asked for: the first after the panel was shown, or a later one.</summary>
    public enum DiagRequestState
    {
        First,
        Cyclic,
    }

    /// <summary>Tells the open diagnostics panels that what they ask for changed (they ask again at once).</summary>
    public static class ConfigChangeNotifier
    {
        public static event EventHandler Changed;

        public static void SetChanged()
        {
            Changed?.Invoke(null, EventArgs.Empty);
        }
    }

    /// <summary>The I/O manager's texts (iomf) under the name the SM flex diagnostics panel reads them by.</summary>
    internal static class StaticHelper
    {
        public static string GetLocalizedString(string key) => iomf.ioma(key);
    }

    /// <summary>
    /// The diagnostics panel of an SM module in a FLEX unit: while it is shown it asks its host's module every second,
    /// at the unit's IP address on the FLEX service port, for its diagnostics (GetDiagnosticsXML with the XML request
    /// GetRequestString gives), and hands the answer's Diagnostic element to SetValuesInTextBoxes (null: no answer).
    /// </summary>
    public class SMDiagControl : UserControl
    {
        readonly IDiagControlHost host;
        readonly Timer timer = new Timer { Interval = 1000 };
        DiagRequestState state = DiagRequestState.First;
        bool asking;

        public SMDiagControl() : this(null)
        {
        }

        public SMDiagControl(IDiagControlHost parent)
        {
            host = parent;
            timer.Tick += (s, e) => Ask();
            ConfigChangeNotifier.Changed += OnConfigChanged;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && host != null)
            {
                state = DiagRequestState.First;
                timer.Start();
                Ask();
            }
            else
                timer.Stop();
        }

        void OnConfigChanged(object sender, EventArgs e)
        {
            if (Visible && IsHandleCreated)
                Ask();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ConfigChangeNotifier.Changed -= OnConfigChanged;
                timer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Sends the request to the module's unit; the answer is shown on the panel's thread.</summary>
        void Ask()
        {
            if (asking || host == null)
                return;
            iocvq unit = host.Module as iocvq;
            IDiagnoseProvider3 provider = host.DiagnoseProvider3;
            if (unit == null || provider == null || string.IsNullOrEmpty(unit.IpAddress))
            {
                SetValuesInTextBoxes(null);
                return;
            }
            SendXmlFileArgs args = new SendXmlFileArgs(unit.IpAddress, SMFlexModule.DiagnosticsPort, GetRequestString(state), TimeSpan.FromSeconds(2), unit.iodf);
            state = DiagRequestState.Cyclic;
            asking = true;
            Task.Run(() =>
            {
                string xml = null;
                try { xml = provider.DoCommandEx(DiagCommandType.GetDiagnosticsXML, args) as string; }
                catch (Exception) { }
                return xml;
            }).ContinueWith(t =>
            {
                if (IsDisposed || !IsHandleCreated)
                    return;
                BeginInvoke(new Action(() =>
                {
                    asking = false;
                    SetValuesInTextBoxes(Parse(t.Result));
                }));
            });
        }

        /// <summary>The Diagnostic element of the answer (null: none or not XML).</summary>
        static XmlElement Parse(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return null;
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            try { doc.LoadXml(xml); }
            catch (XmlException) { return null; }
            return doc["Diagnostic"];
        }

        /// <summary>The XML request the panel sends.</summary>
        protected virtual string GetRequestString(DiagRequestState request)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Diagnostic></Diagnostic>";
        }

        /// <summary>Shows the answer's Diagnostic element (null: no answer).</summary>
        protected virtual void SetValuesInTextBoxes(XmlElement m_parentElemForDiag)
        {
        }
    }
}
