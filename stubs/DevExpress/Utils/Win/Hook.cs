// Stand-in for DevExpress.Utils.Win.Hook: application-wide message watching for pop-ups; own code written from the callers.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.Utils.Win.Hook
{
    public interface IHookController
    {
        /// <summary>Called before a message is dispatched; true swallows it.</summary>
        bool InternalPreFilterMessage(int Msg, Control wnd, IntPtr HWnd, IntPtr WParam, IntPtr LParam);
        bool InternalPostFilterMessage(int Msg, Control wnd, IntPtr HWnd, IntPtr WParam, IntPtr LParam);
        IntPtr OwnerHandle { get; }
    }

    /// <summary>Hands the messages of the application's message loop to the registered controllers.</summary>
    public class HookManager : IMessageFilter
    {
        public static HookManager DefaultManager { get; } = new HookManager();
        readonly List<IHookController> controllers = new List<IHookController>();
        bool installed;

        public void AddController(IHookController controller)
        {
            if (controller == null || controllers.Contains(controller)) return;
            controllers.Add(controller);
            if (!installed) { Application.AddMessageFilter(this); installed = true; }
        }

        public void RemoveController(IHookController controller)
        {
            controllers.Remove(controller);
            watched.Remove(controller);
            if (controllers.Count == 0 && installed) { Application.RemoveMessageFilter(this); installed = false; }
        }

        // Activation messages are sent, not posted, so no message filter sees them: the deactivation of a
        // controller's form is passed on as WM_ACTIVATE with WA_INACTIVE instead.
        const int WM_ACTIVATE = 0x0006;
        readonly Dictionary<IHookController, Form> watched = new Dictionary<IHookController, Form>();

        void Watch(IHookController c)
        {
            if (watched.ContainsKey(c) || c.OwnerHandle == IntPtr.Zero) return;
            var form = Control.FromHandle(c.OwnerHandle)?.FindForm();
            if (form == null) return;
            watched[c] = form;
            form.Deactivate += (s, e) =>
            {
                if (controllers.Contains(c)) c.InternalPreFilterMessage(WM_ACTIVATE, form, form.Handle, IntPtr.Zero, IntPtr.Zero);
            };
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            var wnd = Control.FromHandle(m.HWnd);
            bool handled = false;
            foreach (var c in controllers.ToArray())
            {
                Watch(c);
                handled |= c.InternalPreFilterMessage(m.Msg, wnd, m.HWnd, m.WParam, m.LParam);
            }
            return handled;
        }
    }
}
