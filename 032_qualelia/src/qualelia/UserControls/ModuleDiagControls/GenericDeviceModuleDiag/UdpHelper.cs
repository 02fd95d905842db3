/*
 * Polls one FlexDiagRequest on a Windows Forms timer and passes each new reply to subscribers.
 * RequestFlexVersions picks the request object, reports either an immediate result or the cached
 * last result, and starts the timer. On each tick, ResultObtained is asked for the request text
 * and TryGetResult is called; ResultDone is raised only when a new reply was handed out. Because
 * the timer raises Tick on the UI thread, the handlers run on the UI thread.
 */
using System;
using System.Windows.Forms;

namespace qualelia.UserControls.ModuleDiagControls.GenericDeviceModuleDiag
{
    /// <summary>
    /// Polls a device periodically and reports the responses
    /// </summary>
    internal class UdpHelper
    {
        /// <summary>
        /// The interval starts at 500 ms and is replaced by the interval passed to
        /// RequestFlexVersions.
        /// </summary>
        private Timer m_timer;
        private bool m_running;
        private FlexDiagRequest m_request;

        //asks for the request to send
        public event Func<UdpHelper, string> ResultObtained;

        //reports a response
        public event Action<UdpHelper, string> ResultDone;

        public UdpHelper(Control owner)
        {
            owner.Disposed += new EventHandler(owner_Disposed);
            m_timer = new Timer();
            m_timer.Interval = 500;
            m_timer.Tick += new EventHandler(timer_Tick);
        }

        private void owner_Disposed(object sender, EventArgs e)
        {
            m_timer.Dispose();
        }

        /// <summary>
        /// Calls made while polling is running are ignored, so address, port and interval change
        /// only after Stop.
        /// </summary>
        public void RequestFlexVersions(string address, int port, int interval, bool sendFlag)
        {
            if (m_running)
                return;
            m_timer.Interval = interval;
            m_request = FlexDiagRequest.Get(address, port, sendFlag);
            string result;
            // The first call usually just starts a send and returns false, so the cached
            // LastResult is reported at once; it is null if there is none or the last attempt
            // failed.
            if (!m_request.TryGetResult(GetRequest(), out result))
                result = m_request.LastResult;
            OnResultDone(result);
            m_running = true;
            m_timer.Start();
        }

        public void Stop()
        {
            if (!m_running)
                return;
            m_running = false;
            m_timer.Stop();
        }

        public void RequestNow()
        {
            // Runs one poll synchronously; afterwards the timer is enabled only if polling is
            // running.
            timer_Tick(this, EventArgs.Empty);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer is paused during the tick, so a slow ResultDone handler cannot cause
            // overlapping ticks.
            m_timer.Enabled = false;
            string result;
            if (m_request != null && m_request.TryGetResult(GetRequest(), out result))
                OnResultDone(result);
            m_timer.Enabled = m_running;
        }

        protected string GetRequest()
        {
            if (ResultObtained != null)
                return ResultObtained(this);
            // With no subscriber the request text is null, and TryGetResult then starts no new
            // send.
            return null;
        }

        protected void OnResultDone(string result)
        {
            if (ResultDone != null)
                ResultDone(this, result);
        }
    }
}
