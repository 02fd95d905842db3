/*
 * Adapts the shared history server level dialog to the archiver: it supplies the main form's
 * server manager and owner window, enables itself from the level's lock flag, and copies MQTT
 * settings back before base adjustment.
 */
using System.Windows.Forms;
using qualelia.Server.Archiver;

namespace qualelia.UI
{
    class DlgArchiverHistoryServerLevel : DlgHistoryServerLevel, IArchiverLevelConfUserControl, ILevelSetupControl, ILockableControl {

        private IArchiverLevelWithBufferConfiguration m_ArchLevel;

        public DlgArchiverHistoryServerLevel()
            : base() {
        }

        protected override IPdaServerManager2 GetPdaServerManager() {
            return MainForm.Instance.PdaServerManager;
        }

        protected override Form GetOwnerForm() {
            return MainForm.Instance;
        }

        public void LockVisuals() {
            // A null level counts as locked, so the dialog stays disabled.
            if (m_ArchLevel != null && m_ArchLevel.Locked == false) { 
                this.Enabled = true;
            } else {
                this.Enabled = false;
            }
        }

        private IArchiverLevelWithBufferConfiguration GetArchiverLevel(object level) {
            ArchLevelType type = level as ArchLevelType;
            // Returns the first non-null configuration in the order written; anything that is not
            // an ArchLevelType yields null.
            return type == null ? null
                : type.ArchiveConfFlex
                ?? type.ArchiveConfCond
                ?? type.ArchiveConfHd
                ?? type.ArchiveConfMqtt
                ?? (IArchiverLevelWithBufferConfiguration)type.ArchiveConf;
        }

        public void AdjustLevelSetupData() {
            if (m_ArchLevel is MqttLevelConfiguration mqttlevel) {
                // FifoSizeUpDown supplies the telegram limit, truncated to int.
                mqttlevel.MaxTelegramsPer10ms = (int)FifoSizeUpDown.Value;
            }
            base.AdjustLevelSetupData();
        }
    }
}
