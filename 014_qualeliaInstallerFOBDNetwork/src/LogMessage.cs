/*
 * Pairs a report level with message text for one log entry.
 */
namespace qualelia.Installer.FOBDNetwork
{
  internal struct LogMessage
  {
    public ReportLevel Level;
    public string Message;

    public LogMessage(ReportLevel lvl, string msg)
    {
      Level = lvl;
      Message = msg;
    }
  }
}
