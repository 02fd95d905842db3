/*
 * Fans events out to child loggers. Open starts the children before this logger's own flush timer,
 * and Close flushes this logger's buffer before closing the children, so buffered events still
 * reach loggers that are open.
 */
namespace qualelia.Logging.Loggers
{
    /// <summary>Hands each event on to several loggers, each of which applies its own level.</summary>
    public class CompositeLogger : Logger
    {
        private readonly Logger[] loggers;

        public CompositeLogger(params Logger[] loggers)
        {
            this.loggers = loggers;
        }

        public override void Open()
        {
            foreach (Logger logger in loggers)
                logger.Open();
            base.Open();
        }

        public override void Close()
        {
            base.Close();
            foreach (Logger logger in loggers)
                logger.Close();
        }

        protected override void Write(Event e)
        {
            foreach (Logger logger in loggers)
                logger.Log(e);
        }
    }
}
