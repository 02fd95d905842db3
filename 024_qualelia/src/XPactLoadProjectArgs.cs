/*
 * Serializable holder that pairs an untyped project object with a progress reporter. Both fields
 * are public and may be null.
 */
using System;

namespace qualelia
{
    [Serializable]
    public class XPactLoadProjectArgs
    {
        public object Project = null;
        public IXPactProgressReporter Progress = null;

        public XPactLoadProjectArgs(object project,
            IXPactProgressReporter progress)
        {
            Project = project;
            Progress = progress;
        }
    }
}
