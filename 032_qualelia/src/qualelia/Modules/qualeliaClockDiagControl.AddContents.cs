using System;

namespace qualelia.Modules
{
    public partial class qualeliaClockDiagControl
    {
        /// <summary>
        /// Shows the answers to the requests AddRequests added, from qualeliaClockHardwareStartPos on
        /// (ProcessInfo, Memory, DiagFlags, FilesOnDevice): the clock's serial, its firmware type and
        /// version (the Memory answer) and its flags and bits (the DiagFlags answer). A missing answer
        /// empties its field.
        /// </summary>
        public void AddContents(object[] args)
        {
            tbSerial.Text = qualeliaClockDevice == null ? "" : qualeliaClockDevice.GetSerial().ToString();
            tbFwVer.Text = AnswerText(args, 1);
            tbClockStatus.Text = AnswerText(args, 2);
        }

        string AnswerText(object[] args, int index)
        {
            int i = qualeliaClockHardwareStartPos + index;
            object answer = args != null && i >= 0 && i < args.Length ? args[i] : null;
            byte[] bytes = answer as byte[];
            return bytes != null ? BitConverter.ToString(bytes) : answer?.ToString() ?? "";
        }
    }
}
