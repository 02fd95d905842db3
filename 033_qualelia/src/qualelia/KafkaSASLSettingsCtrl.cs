/*
 * Edits a KafkaSaslConfiguration: Init copies the SASL mechanism, username and password into the
 * controls, and OnSave writes them back into that same object. Both do nothing when the
 * configuration is null. At construction the designer's password box is replaced by a
 * PasswordEditWithConfirmation.
 */
using qualelia.Server.Archiver;
using qualelia.View.Utility;
using System;
using System.Windows.Forms;

namespace qualelia
{
    public partial class KafkaSASLSettingsCtrl : UserControl
    {
        private KafkaSaslConfiguration cfg;
        private PasswordEditWithConfirmation pass;

        /// <summary>
        /// A combo item pairing a display name with a SASL type; ToString supplies the text the
        /// combo box shows.
        /// </summary>
        class KafkaSaslCombo
        {
            public string name;
            public KafkaSaslType type;

            public KafkaSaslCombo(string nName, KafkaSaslType nType)
            {
                name = nName;
                type = nType;
            }
            public override string ToString()
            {
                return name;
            }
        };
        KafkaSaslCombo[] Combos = new KafkaSaslCombo[]
        {
            new KafkaSaslCombo("PLAIN", KafkaSaslType.Plain),
            new KafkaSaslCombo("SCRAM-SHA-256", KafkaSaslType.ScramSha256),
            new KafkaSaslCombo("SCRAM-SHA-512", KafkaSaslType.ScramSha512)
        };

        public KafkaSASLSettingsCtrl()
        {
            InitializeComponent();
            this.pass = PasswordEditWithConfirmation.ReplaceControl(tbPassDummy);
            this.cbSASLType.Items.AddRange(Combos);
        }

        public void Init(KafkaSaslConfiguration nCfg)
        {
            cfg = nCfg;

            if (cfg == null)
                return;

            // If the type is not in Combos, the current selection stays as it is.
            int index = Array.FindIndex(Combos, k => k.type == cfg.SaslType);
            if (index != -1)
                cbSASLType.SelectedIndex = index;

            this.tbUsername.Text = cfg.Username;
            this.pass.Password = cfg.Password;
        }

        public void OnSave(bool silent)
        {
            if (cfg == null)
                return;

            // With nothing selected the stored type is kept; the silent flag has no effect in this
            // control.
            if (cbSASLType.SelectedItem != null)
                cfg.SaslType = (cbSASLType.SelectedItem as KafkaSaslCombo).type;
            cfg.Username = this.tbUsername.Text;
            cfg.Password = this.pass.Password;
        }
    }
}
