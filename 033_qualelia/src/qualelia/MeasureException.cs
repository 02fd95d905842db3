using System;

using qualelia.Logging;

namespace qualelia
{
    /// <summary>
    /// String based exception class. It automatically localizes the string based further on the resource table.
    /// Use one of the constructors to provide the string.
    /// In that case the key is searched in the language database to find the associated localized text and
    /// the other parameters are used to fill the template. Finally the key is stored as the exception message.
    /// </summary>
    public class MeasureException : System.ApplicationException
    {
        /// <summary>
        /// Holds the already localized text, which Message returns.
        /// </summary>
        protected string m_resLoc;

        /// <summary>
        /// Without a key, the message is the default base-class message.
        /// </summary>
        public MeasureException()
        {
            m_resLoc = base.Message;
        }

        public MeasureException(string msgKey)
        {
            m_resLoc = MultiLanguage.FindString(msgKey);
        }

        public MeasureException(string msgKey, object par1)
        {
            m_resLoc = MultiLanguage.FindString(msgKey, par1);
        }

        public MeasureException(string msgKey, object par1, object par2)
        {
            m_resLoc = MultiLanguage.FindString(msgKey, par1, par2);
        }

        public MeasureException(string msgKey, object par1, object par2, object par3)
        {
            m_resLoc = MultiLanguage.FindString(msgKey, par1, par2, par3);
        }

        public MeasureException(string msgKey, object[] paramList)
        {
            m_resLoc = MultiLanguage.FindString(msgKey, paramList);
        }

        /// <summary>
        /// Writes the localized message to the application log at the given level.
        /// </summary>
        public void Log(Level level)
        {
            qualeliaLogger.Log(level, m_resLoc);
        }

        public override string Message
        {
            get{ return m_resLoc; }
        }
    }
}
