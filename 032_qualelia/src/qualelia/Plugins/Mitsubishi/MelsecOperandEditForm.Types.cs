using qualelia.IoConfiguration;
using qualelia.Client.IoManager;

namespace qualelia.Plugins.Mitsubishi
{
    partial class MelsecOperandEditForm
    {
        /// <summary>
        /// Fills the operand list with the device types the command type and data type allow:
        /// Write only writable devices, Analog no bit devices. The selection is kept when its
        /// type is still listed.
        /// </summary>
        private void SetOperandTypeItem()
        {
            bool changing = m_OperandChanging;
            m_OperandChanging = true;

            object selected = lbOperand.SelectedItem;
            lbOperand.BeginUpdate();
            lbOperand.Items.Clear();
            foreach (MelsecTypeInfo.OperandType ot in MelsecTypeInfo.OperandTypes)
            {
                if (m_Type == MelsecCmdType.Write && !ot.Writable)
                    continue;
                if (m_DataTypeMode == DataTypeMode.Analog && ot.DataType == MelsecDataType.Bit)
                    continue;
                lbOperand.Items.Add(ot);
            }
            if (selected != null && lbOperand.Items.Contains(selected))
                lbOperand.SelectedItem = selected;
            lbOperand.EndUpdate();

            m_OperandChanging = changing;
        }
    }
}
