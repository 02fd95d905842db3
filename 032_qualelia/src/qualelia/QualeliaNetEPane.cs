// The framework of the qualeliaNet-E property pane (qualelia/Client/IoManager/qualeliaNetE/QualeliaNetEPropPane.cs): the
// pane base IoManPropPaneElement (a card's name and tag address, its signals with their values, its diagnostics asked
// for while it is shown), the card model QualeliaNetEInfo, the card's diagnostics tab ioManCardDiagControl, the
// property grid editors that hand their values to the open pane, and the pane's edit dialogs (the connection flags
// dialog qualeliaNetEConnFlagsForm, the image description dialog iomaqq, an object array dialog).
global using QualeliaNetECFlagsEditForm = View.jallaNex.qualeliaNetEConnFlagsForm;
global using QualeliaNetEImgDescrEditForm = qualelia.iomaqq;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.qualeliaNetE;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

internal static class QualeliaNetEImgDescrEditFormCalls
{
    extension(qualelia.iomaqq form)
    {
        public void LoadFrom(IBANETECFG_IMG_DESCR descr) => form.ioma(descr);

        public void SaveTo(IBANETECFG_IMG_DESCR descr) => form.iomb(descr);
    }
}

namespace qualelia.IoConfiguration.qualeliaNetE
{
    /// <summary>A qualeliaNet-E card: its name, module number and links, each with the signals read from the card's image.</summary>
    public class QualeliaNetEInfo
    {
        public string Name { get; set; } = "";
        public int ModuleNr { get; set; }
        public QualeliaNetELink[] Links { get; set; } = { new QualeliaNetELink() };
    }

    public class QualeliaNetELink
    {
        public List<QualeliaNetEBasicAnalogSignal> AnalogSignals { get; } = new List<QualeliaNetEBasicAnalogSignal>();
        public List<QualeliaNetEBasicDigitalSignal> DigitalSignals { get; } = new List<QualeliaNetEBasicDigitalSignal>();
    }

    /// <summary>An analog signal of a card's image: its byte address, its raw data type and the value last read.</summary>
    public class QualeliaNetEBasicAnalogSignal
    {
        public string Name { get; set; } = "";
        public int Address { get; set; }
        /// <summary>BYTE, SINT, INT, UINT, DINT, UDINT, REAL or LREAL (little endian).</summary>
        public string RawDataTypeString { get; set; } = "INT";
        public double CurrentValue { get; set; }

        /// <summary>Reads the value at the address of the image; an address the image does not reach keeps the value.</summary>
        public void SetFromBytes(byte[] data, int address)
        {
            int size = Size;
            if (data == null || address < 0 || address + size > data.Length)
                return;
            switch ((RawDataTypeString ?? "").ToUpperInvariant())
            {
                case "BYTE": CurrentValue = data[address]; break;
                case "SINT": CurrentValue = (sbyte)data[address]; break;
                case "UINT": CurrentValue = BitConverter.ToUInt16(data, address); break;
                case "DINT": CurrentValue = BitConverter.ToInt32(data, address); break;
                case "UDINT": CurrentValue = BitConverter.ToUInt32(data, address); break;
                case "REAL": CurrentValue = BitConverter.ToSingle(data, address); break;
                case "LREAL": CurrentValue = BitConverter.ToDouble(data, address); break;
                default: CurrentValue = BitConverter.ToInt16(data, address); break;
            }
        }

        private int Size
        {
            get
            {
                switch ((RawDataTypeString ?? "").ToUpperInvariant())
                {
                    case "BYTE": case "SINT": return 1;
                    case "DINT": case "UDINT": case "REAL": return 4;
                    case "LREAL": return 8;
                    default: return 2;
                }
            }
        }
    }

    /// <summary>A digital signal of a card's image: bit BitNr of the byte at Address, and the value last read.</summary>
    public class QualeliaNetEBasicDigitalSignal
    {
        public string Name { get; set; } = "";
        public int Address { get; set; }
        public int BitNr { get; set; }
        public double CurrentValue { get; set; }
    }

    /// <summary>The objects of a card's object array, by name.</summary>
    public class QualeliaNetEObjArray
    {
        public List<string> Objects { get; } = new List<string>();
    }

    /// <summary>The network adapters the configuration command offers (the diagnostics host's, without loopback).</summary>
    public static class QualeliaNetEConfigCmd_
    {
        public static NetworkAdapter[] NetworkAdapters { get; set; } = new NetworkAdapter[0];
    }

    /// <summary>Editing a card's connection flags in the open pane.</summary>
    public interface IIECFlags
    {
        INECFG_CFLAGS EditCFlags(INECFG_CFLAGS flags);
    }

    /// <summary>Editing an image description in the open pane.</summary>
    public interface IImage
    {
        IBANETECFG_IMG_DESCR EditImageDescr(IBANETECFG_IMG_DESCR descr);
    }

    /// <summary>Editing an object array in the open pane.</summary>
    public interface IObjArray
    {
        QualeliaNetEObjArray EditObjArray(QualeliaNetEObjArray objArray);
    }

    /// <summary>The connection flags of a card in the property grid: edited in the open pane's dialog (none open: unchanged).</summary>
    public class QualeliaNetECFlagsEditor : UITypeEditor
    {
        public static IIECFlags Editor { get; set; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return Editor != null && value is INECFG_CFLAGS flags ? Editor.EditCFlags(flags) : value;
        }
    }

    /// <summary>An image description in the property grid: edited in the open pane's dialog.</summary>
    public class QualeliaNetEImageEditor : UITypeEditor
    {
        public static IImage Editor { get; set; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return Editor != null && value is IBANETECFG_IMG_DESCR descr ? Editor.EditImageDescr(descr) : value;
        }
    }

    /// <summary>An object array in the property grid: edited in the open pane's dialog.</summary>
    public class QualeliaNetEObjArrayEditor : UITypeEditor
    {
        public static IObjArray Editor { get; set; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return Editor != null && value is QualeliaNetEObjArray objArray ? Editor.EditObjArray(objArray) : value;
        }
    }
}

namespace qualelia.Client.IoManager.qualeliaNetE
{
    public delegate void lorderelKeyPressEventHandler(object sender, tbLorderelKeyPressEventArgs e);

    /// <summary>The property a box of the pane edits (Name), after the user changed it.</summary>
    public class tbLorderelKeyPressEventArgs : EventArgs
    {
        public tbLorderelKeyPressEventArgs(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>A text box of the pane for one property (PropertyName): TextChangedEx when the user's change is done (Enter, or leaving the box).</summary>
    public class LorderelPropertyTextBox : TextBox
    {
        public string PropertyName { get; set; } = "";

        public event lorderelKeyPressEventHandler TextChangedEx;

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == '\r')
                Commit();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Commit();
        }

        private void Commit()
        {
            if (!Modified)
                return;
            Modified = false;
            TextChangedEx?.Invoke(this, new tbLorderelKeyPressEventArgs(PropertyName));
        }
    }

    /// <summary>
    /// A property pane of a card: its name and tag address (settings tab), its signals with the values last read (local
    /// tab) and its image's signals (images tab). OnInit shows a card, OnClosed leaves it; UpdateFast asks the window's
    /// diagnose provider for what the shown tab needs (AssembleDiagRequests) and the answers come to AssembleDiagResults.
    /// </summary>
    internal class IoManPropPaneElement : UserControl, iomih
    {
        protected CTabControl m_tabControl;
        protected LorderelPropertyTextBox m_tbName;
        protected LorderelPropertyTextBox m_tbTagAddress;
        protected CTabPage m_pageSettings;
        protected CTabPage m_pageLocal;
        protected CTabPage m_pageDiagImages;
        protected QualeliaNetEInfo m_card;
        protected int m_diagRequestId = -1;
        private readonly ListView m_localValues;
        private readonly ListView m_imageValues;

        public IoManPropPaneElement()
        {
            m_tabControl = new CTabControl { Dock = DockStyle.Fill, ImageList = SignalTreeImageList.List };
            m_tbName = new LorderelPropertyTextBox { PropertyName = "Name", Left = 110, Top = 10, Width = 200 };
            m_tbTagAddress = new LorderelPropertyTextBox { PropertyName = "Address", Left = 110, Top = 40, Width = 200 };
            Panel settings = new Panel { Dock = DockStyle.Fill };
            settings.Controls.Add(new Label { Text = ResourceHelper.GetString("Name"), Left = 10, Top = 13, Width = 95 });
            settings.Controls.Add(m_tbName);
            settings.Controls.Add(new Label { Text = ResourceHelper.GetString("Address"), Left = 10, Top = 43, Width = 95 });
            settings.Controls.Add(m_tbTagAddress);
            m_localValues = SignalList();
            m_imageValues = SignalList();
            m_pageSettings = new CTabPage(ResourceHelper.GetString("General"), settings);
            m_pageLocal = new CTabPage(ResourceHelper.GetString("Signals"), m_localValues);
            m_pageDiagImages = new CTabPage(ResourceHelper.GetString("Images"), m_imageValues);
            m_tabControl.TabPages.Add(m_pageSettings);
            m_tabControl.TabPages.Add(m_pageLocal);
            m_tabControl.TabPages.Add(m_pageDiagImages);
            m_tbName.TextChangedEx += (sender, e) => { if (m_card != null) m_card.Name = m_tbName.Text; };
            Controls.Add(m_tabControl);
        }

        private static ListView SignalList()
        {
            ListView list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };
            list.Columns.Add(ResourceHelper.GetString("Name"), 200);
            list.Columns.Add(ResourceHelper.GetString("Address"), 80);
            list.Columns.Add(ResourceHelper.GetString("Value"), 100);
            return list;
        }

        /// <summary>Shows the card actualObj (fixedObj: the card as it is fixed in the configuration).</summary>
        public virtual void OnInit(object actualObj, object fixedObj)
        {
            m_card = actualObj as QualeliaNetEInfo;
            m_tbName.Text = m_card?.Name ?? "";
            m_tbName.Modified = false;
            m_tbTagAddress.Modified = false;
            UpdateMods(false);
        }

        /// <summary>Leaves the card: no more diagnose answers are taken.</summary>
        public virtual void OnClosed()
        {
            m_diagRequestId = -1;
            m_card = null;
        }

        protected virtual void AssembleDiagRequests(IDiagnoseProvider diag, List<DiagnoseRequest> req_list, ref int diag_id) { }

        public virtual void AssembleDiagResults(string sender, int id, object[] results) { }

        /// <summary>The card's signals changed (changed: by the user): they are listed again and their values asked for.</summary>
        protected void UpdateMods(bool changed)
        {
            FillList(m_localValues);
            FillList(m_imageValues);
            if (changed)
                UpdateFast();
        }

        /// <summary>Asks the window's diagnose provider at once for what the shown tab needs.</summary>
        protected void UpdateFast()
        {
            ionl(iomjp.Instance?.GetConfigurationAndDiagnostic(false));
        }

        /// <summary>Shows the values last read, when the card's signal tabs are shown.</summary>
        protected void ForceUpdateIfActive()
        {
            if (m_pageLocal.Selected)
                FillList(m_localValues);
            else if (m_pageDiagImages.Selected)
                FillList(m_imageValues);
        }

        private void FillList(ListView list)
        {
            list.BeginUpdate();
            list.Items.Clear();
            if (m_card != null && m_card.Links.Length > 0)
            {
                foreach (QualeliaNetEBasicAnalogSignal signal in m_card.Links[0].AnalogSignals)
                    list.Items.Add(new ListViewItem(new[] { signal.Name, signal.Address.ToString(), signal.CurrentValue.ToString() }));
                foreach (QualeliaNetEBasicDigitalSignal signal in m_card.Links[0].DigitalSignals)
                    list.Items.Add(new ListViewItem(new[] { signal.Name, signal.Address + "." + signal.BitNr, signal.CurrentValue.ToString() }));
            }
            list.EndUpdate();
        }

        public void ionl(IDiagnoseProvider provider)
        {
            if (provider == null || m_card == null)
                return;
            List<DiagnoseRequest> requests = new List<DiagnoseRequest>();
            int id = 0;
            AssembleDiagRequests(provider, requests, ref id);
            m_diagRequestId = requests.Count > 0 ? provider.SetRequests(requests.ToArray(), 250) : -1;
        }

        public void iomac(string name, int id, object[] results)
        {
            AssembleDiagResults(name, id, results);
        }
    }

    /// <summary>The diagnostics tab of a card: the qualeliaNet-E connections of the card (module) with their state and counters.</summary>
    internal class ioManCardDiagControl : UserControl
    {
        private readonly IoManPropPaneElement pane;
        private readonly ListView connections;
        private QualeliaNetEInfo card;

        public ioManCardDiagControl(IoManPropPaneElement pane)
        {
            this.pane = pane;
            connections = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };
            foreach (string column in new[] { "Source", "Destination", "Phase", "MsgCounter", "Disconnects" })
                connections.Columns.Add(ResourceHelper.GetString(column), 110);
            Controls.Add(connections);
        }

        public void OnInit(QualeliaNetEInfo card)
        {
            this.card = card;
            connections.Items.Clear();
        }

        /// <summary>Asks for the qualeliaNet-E connections (the card's are shown).</summary>
        public void AssembleDiagRequests(IDiagnoseProvider diag, List<DiagnoseRequest> req_list, ref int diag_id)
        {
            DiagnoseRequest req = new DiagnoseRequest();
            req.RequestType = DiagnoseRequestType.HIDIRT_IBANETE;
            req.Id = 71;
            req.Offset = 0;
            req_list.Add(req);
        }

        public void AssembleDiagResults(object[] results)
        {
            List<QualeliaNetE_ConnDiag> conns = results == null || results.Length == 0 ? null : results[0] as List<QualeliaNetE_ConnDiag>;
            if (conns == null || card == null)
                return;
            connections.BeginUpdate();
            connections.Items.Clear();
            foreach (QualeliaNetE_ConnDiag diag in conns)
            {
                QualeliaNetEConnectionInfo info = new QualeliaNetEConnectionInfo();
                info.UpdateInfo(diag);
                if (info.Module != card.Name)
                    continue;
                connections.Items.Add(new ListViewItem(new[] { info.Source, info.Destination, info.Phase.ToString(), info.MsgCounter.ToString(), info.Disconnects.ToString() }));
            }
            connections.EndUpdate();
        }
    }

    /// <summary>The objects of an object array, one name a line.</summary>
    internal class QualeliaNetEObjArrayEditForm : Form
    {
        private readonly TextBox objects;

        public QualeliaNetEObjArrayEditForm()
        {
            Text = ResourceHelper.GetString("Objects");
            objects = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(objects);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public void LoadFrom(QualeliaNetEObjArray objArray)
        {
            objects.Lines = objArray.Objects.ToArray();
        }

        public void SaveTo(QualeliaNetEObjArray objArray)
        {
            objArray.Objects.Clear();
            objArray.Objects.AddRange(objects.Lines.Select(l => l.Trim()).Where(l => l.Length > 0));
        }
    }
}
