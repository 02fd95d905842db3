/*
 * Edits the signal list of a KafkaTimeTopicConfiguration with the ibahk editor, showing the active
 * column and adding circular signals to the tree filter. Lock state comes from the owning Kafka
 * level, not from the topic. iombb flips the topic's Active flag and refreshes the tree.
 */
using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia.Client
{
    internal class ibaii : ibahk, iomii
    {
        protected Server.Archiver.KafkaTimeTopicConfiguration topicConfig;

        #region construction and init

        public ibaii()
            : base()
        {
            ibaae.Visible = false;
            ibai.Visible = false;
            signalSelectionPanel.Visible = false;
            ibat = true;
            ibau = false;
            showProfileSelection = false;
            showTimebase = false;
            showActiveColumn = true;
            showProfileDescription = false;
        }

        protected override void CreateSignalTree()
        {
            base.CreateSignalTree();
            signalTree.Filter = SignalTreeFilter.Analog | SignalTreeFilter.Binary |
                SignalTreeFilter.Server | SignalTreeFilter.Expert | SignalTreeFilter.Circular;
        }
        #endregion construction and init

        /// <summary>
        /// The topic comes from ibak and the lock from the level in ibaj. A topic change or a
        /// locked level sets m and reloads the topic's signals.
        /// </summary>
        protected override void UpdateLevel(ibagr a, ref bool m)
        {
            Server.Archiver.KafkaTimeTopicConfiguration tt = a.ibak;
            if (topicConfig != tt)
            {
                topicConfig = tt;
                m = true;
            }
            Server.Archiver.KafkaLevelConfiguration l = a.ibaj;
            ibaai = l.Locked;

            m |= ibaai;
            if (m)
            {
                ibaac = tt.Signals;
                ibae();
            }
        }

        public void iombb()
        {
            //call from parent

            if (topicConfig == null)
                return;

            topicConfig.Active = !topicConfig.Active;
            ibagn.Instance.RefreshTree();

            return;
        }
    }


}
