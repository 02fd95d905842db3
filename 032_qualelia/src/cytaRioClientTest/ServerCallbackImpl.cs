/*
 * Wraps another callback and relays completion, report and object-discovery notifications to it;
 * deriving from MarshalByRefObject lets remoting pass it by reference. Once Finished has been
 * relayed, the wrapped callback is dropped, so later Report or ObjectFound calls do nothing.
 */
using System;

namespace cytaRioClientTest
{
    class ServerCallbackImpl : MarshalByRefObject, qualelia.IQualeliaCallback2, qualelia.IQualeliaCallback
    {
        private qualelia.IQualeliaCallback callback;

        public ServerCallbackImpl(qualelia.IQualeliaCallback callback)
        {
            this.callback = callback;
        }

        #region IQualeliaCallback Members

        public void Finished()
        {
            if (callback != null)
                callback.Finished();
            // Clearing the reference means a second Finished call is not forwarded again.
            callback = null;
        }

        public void Report(qualelia.qualeliaMessageType type, string text, bool detail)
        {
            if(callback != null)
                callback.Report(type,text,detail);
        }

        #endregion

        #region IQualeliaCallback2 Members

        public void ObjectFound(string type, object obj)
        {
            // Discovery callbacks are forwarded only when the wrapped callback also implements
            // IQualeliaCallback2.
            qualelia.IQualeliaCallback2 cb2 = callback as qualelia.IQualeliaCallback2;
            if (cb2 != null)
                cb2.ObjectFound(type, obj);
        }

        #endregion
    }
}
