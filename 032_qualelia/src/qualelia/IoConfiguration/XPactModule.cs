using System.Collections.Generic;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An X-Pact module as the online symbol browser fills it: the module's output signals (X-Pact tags,
    /// iocbks: the resource and symbol they read) and the X-Pact I/O manager whose configuration they come
    /// from. A picked signal becomes the module's next analog or digital signal that has no symbol yet.
    /// </summary>
    public class XPactModule
    {
        readonly iocalv module;
        readonly XPactIoManager ioManager;

        public XPactModule(iocalv module, XPactIoManager ioManager)
        {
            this.module = module;
            this.ioManager = ioManager;
        }

        /// <summary>The resources the module's signals can be read from: those of its I/O manager.</summary>
        public List<string> GetResources()
        {
            return ioManager == null ? null : new List<string>(ioManager.Resources);
        }

        /// <summary>
        /// Gives the signal to the first free signal of its kind (no symbol, not locked): the resource, the
        /// full symbol name as symbol and name (the comment as name with useComment), the comment. False when
        /// the module has no free signal of that kind left.
        /// </summary>
        public bool AddSignal(XPactConfigSignal signal, string resource, bool digital, bool useComment)
        {
            iocbao[] signals = digital ? module.iocl(iocahb.Output, true) : module.iocj(iocahb.Output, true);
            foreach (iocbao s in signals)
            {
                iocbks tag = s as iocbks;
                if (tag == null || tag.iomj || tag.Symbol.Length != 0)
                    continue;
                tag.iopu(ioManager == null ? null : ioManager.GetResource(resource), signal.GetFullSymbolName(), true, useComment);
                if (useComment && signal.Comment.Length > 0)
                    tag.Name = signal.Comment;
                tag.Comment1 = signal.Comment;
                return true;
            }
            return false;
        }
    }
}
