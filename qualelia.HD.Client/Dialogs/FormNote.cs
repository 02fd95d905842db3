/*
 * Collects a note for an event store: the user picks or types an event as store\id, writes text
 * and may attach a file. The combo box is seeded with one "store\" entry per event store of the
 * reader. Request splits the chosen text at the first backslash, converts Stamp to UTC ticks and
 * reads the attached file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client.Dialogs
{
    /// <summary>
    /// Asks for a note to write into an event store at a time stamp: the event (store\id), the text
    /// and an optional file. Request holds the entry after OK.
    /// </summary>
    public class FormNote : Form
    {
        readonly IHdReader reader;
        readonly ComboBox comboEvent = new ComboBox { Dock = DockStyle.Top };
        readonly TextBox txtNote = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        readonly TextBox txtFile = new TextBox { Dock = DockStyle.Fill };
        readonly Button btnBrowse = new Button { Text = "...", Dock = DockStyle.Right, Width = 30 };
        readonly Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
        readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

        public FormNote(IHdReader reader)
        {
            this.reader = reader;
            Text = "Note";
            Width = 420;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            Panel file = new Panel { Dock = DockStyle.Bottom, Height = 24 };
            file.Controls.Add(txtFile);
            file.Controls.Add(btnBrowse);
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            // Added before the docked panels so the note text box fills the space they leave.
            Controls.Add(txtNote);
            Controls.Add(comboEvent);
            Controls.Add(file);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            btnBrowse.Click += OnBrowse;
            if (reader != null)
                foreach (HdReaderStore store in reader.Stores)
                    if (store.Type == HdStoreType.Event) comboEvent.Items.Add(store.Id.StoreName + "\\");
        }

        /// <summary>Local time stamp of the note.</summary>
        public DateTime Stamp { get; set; }

        /// <summary>"store\id" of the event the note is written as.</summary>
        public string EventId
        {
            get { return comboEvent.Text; }
            set { comboEvent.Text = value ?? ""; }
        }

        public string BrowseDir { get; set; }

        /// <summary>Whether the user may pick an event id that is not configured yet.</summary>
        public bool AllowConfig
        {
            get { return comboEvent.DropDownStyle != ComboBoxStyle.DropDownList; }
            set { comboEvent.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }

        void OnBrowse(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.InitialDirectory = BrowseDir;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtFile.Text = dlg.FileName;
                    // Remembered so the next browse starts in the same folder.
                    BrowseDir = Path.GetDirectoryName(dlg.FileName);
                }
            }
        }

        /// <summary>
        /// Built anew on every read, so the attached file is read again each time.
        /// </summary>
        public EventNoteRequest Request
        {
            get
            {
                EventNoteRequest r = new EventNoteRequest();
                string id = EventId ?? "";
                int sep = id.IndexOf('\\');
                // Split at the first backslash: "Alarms\17" gives store "Alarms" and id "17"; text
                // without a backslash is taken as the id with an empty store.
                r.StoreName = sep < 0 ? "" : id.Substring(0, sep);
                r.EventId = sep < 0 ? id : id.Substring(sep + 1);
                // Stamp is local time; ToUniversalTime also treats an unspecified kind as local.
                r.UtcTicks = Stamp.ToUniversalTime().Ticks;
                r.Text = txtNote.Text;
                // A path to a missing file is ignored, leaving the note without an attachment.
                if (!string.IsNullOrEmpty(txtFile.Text) && File.Exists(txtFile.Text))
                {
                    r.FileName = Path.GetFileName(txtFile.Text);
                    r.FileData = File.ReadAllBytes(txtFile.Text);
                }
                return r;
            }
        }
    }
}
