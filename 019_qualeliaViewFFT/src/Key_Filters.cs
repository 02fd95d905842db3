using System;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    /// <summary>
    /// A class that can intercept MessageKey, so that one can create shortcuts for
    /// the keyboard.
    /// </summary>
    public abstract class KeyFilterBase : IMessageFilter, IDisposable
    {
        /// <summary>
        /// The value for the keydown event.
        /// </summary>
        protected const int WM_KEYDOWN = 0x100;
        /// <summary>
        /// The value for the keyup event.
        /// </summary>
        protected const int WM_KEYUP = 0x101;
        /// <summary>
        /// The value for the syskeyup event.
        /// </summary>
        protected const int WM_SYSKEYUP = 0x105;
        /// <summary>
        /// The value for the syskeydown event.
        /// </summary>
        protected const int WM_SYSKEYDOWN = WM_KEYDOWN;

        /// <summary>
        /// One inherents from this class to make the action one wants to
        /// perform when pressing a certain key.
        /// </summary>
        /// <param name="m"><see cref="Message"/> to check.</param>
        /// <returns>true if the message must be filtered, false if the message can
        /// be processed normally.</returns>
        public abstract bool PreFilterMessage(ref Message m);

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        protected KeyFilterBase()
        {
            // Registering in the constructor means every instance starts receiving messages of the
            // whole application at once; Dispose must be called or the filter stays active.
            Application.AddMessageFilter(this);
        }
        /// <summary>
        /// One must remove the filter when closing the plugin.
        /// </summary>
        public virtual void Dispose()
        {
            // Without this the application keeps a reference to the filter and keeps routing
            // messages to it after the view is gone.
            Application.RemoveMessageFilter(this);
        }
    }

    /// <summary>
    /// Abstract class one must inherit from to create a filter for the allslavesform.
    /// </summary>
    public abstract class KeyFilterSlave : KeyFilterBase
    {
        /// <summary>
        /// The AllSlavesManager.
        /// </summary>
        protected AllSlavesManager allSlavesManager;
        /// <summary>
        /// Constructor of the KeyFilterSlave class.
        /// </summary>
        /// <param name="allSlaveManager">The slaveManager.</param>
        public KeyFilterSlave(AllSlavesManager allSlaveManager)
        {
            allSlavesManager = allSlaveManager;
        }
        /// <summary>
        /// Base removal runs first so no message can reach PreFilterMessage after the manager
        /// reference is cleared.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            allSlavesManager = null;
        }
    }

    /// <summary>
    /// Abstract class one must inherit from to create a filter for the manager.
    /// </summary>
    public abstract class KeyFilter : KeyFilterBase
    {
        /// <summary>
        /// The manager.
        /// </summary>
        protected Manager manager;
        /// <summary>
        /// The constructor of the KeyFilter class.
        /// </summary>
        /// <param name="m">The <see cref="Manager"/>.</param>
        public KeyFilter(Manager m)
        {
            manager = m;
        }
        /// <summary>
        /// Base removal runs first so no message can reach PreFilterMessage after the manager
        /// reference is cleared.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            manager = null;
        }
    }

    /// <summary>
    /// The class implements the S-keyfilter.
    /// </summary>
    public class SKeyFilter : KeyFilter
    {
        /// <summary>
        /// Constructor of the SKeyFilter class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public SKeyFilter(Manager manager)
            : base(manager)
        {
        }

        /// <summary>
        /// Inherited method of the abstract KeyFilterBase
        /// </summary>
        /// <param name="m">The message.</param>
        /// <returns><see cref="Message"/><code>true</code> if the message is filtered, otherwise <code>false</code></returns>
        public override bool PreFilterMessage(ref Message m)
        {
            //only data for the main FFT
            Control mainControl = manager.View.GetMainPrintControl();
            // Keys are only handled while the main chart has focus; when no main control exists
            // the filter still handles keys.
            if (mainControl != null && !mainControl.ContainsFocus)
                return false;

            //if we disposed, we shouldn't check
            if (manager.View.DisposedOrDisposing())
                return false;

            // Key-up is never swallowed, so other handlers still see the release even when the
            // press was consumed.
            var letterS = Keys.S;
            if (m.Msg == WM_KEYUP)
            {
                if ((int)m.WParam == (int)(letterS))
                {
                    // Release is forwarded regardless of modifiers, so the chart leaves the S
                    // state even if the press happened with a modifier.
                    manager.Chart.LetterSUp();
                }
            }
            else if (m.Msg == WM_KEYDOWN && Control.ModifierKeys == Keys.None)
            {
                //the actual filtering-code
                if ((int)m.WParam == (int)letterS)
                {
                    // Only a plain S press (no Ctrl/Shift/Alt) is consumed; with modifiers the key
                    // passes through to normal handling.
                    manager.Chart.LetterSDown();
                    return true;//we have processed the message
                }
            }
            else if (m.Msg == WM_SYSKEYUP || m.Msg == WM_SYSKEYDOWN)
            {
                //if modifier keys or system keys are pressed, the letter s will become 'unpressed'
                manager.Chart.LetterSUp();//assume letter s not pressed anymore
            }

            return false;
        }
    }

    /// <summary>
    /// The class implements the space - z - m-keyfilter.
    /// </summary>
    public class Space_Z_M_KeyFilter : KeyFilterSlave
    {
        /// <summary>
        /// Constructor of the Space_Z_M_KeyFilter class.
        /// </summary>
        /// <param name="allSlavesManager">The manager for the AllSlaves.</param>
        public Space_Z_M_KeyFilter(AllSlavesManager allSlavesManager)
            : base(allSlavesManager)
        {
        }

        /// <summary>
        /// Inherited method of the abstract KeyFilterBase
        /// </summary>
        /// <param name="m">The message.</param>
        /// <returns><see cref="Message"/><code>true</code> if the message is filtered, otherwise <code>false</code></returns>
        public override bool PreFilterMessage(ref Message m)
        {
            //check only when we are the active control
            var printControl = allSlavesManager.View.GetMainPrintControl();
            // Keys are only handled while the main print control has focus; with no such control
            // every message is checked.
            if (printControl != null && !printControl.ContainsFocus)
                return false;

            //if we disposed, we shouldn't check
            if (allSlavesManager.View.DisposedOrDisposing())
                return false;

            //Defining some Keys
            var space = Keys.Space;
            var z = Keys.Z;
            var letterM = Keys.M;

            // Key-ups are forwarded but not swallowed, so other listeners still receive them.
            if (m.Msg == WM_KEYUP)
            {
                if ((int)m.WParam == (int)space)
                {
                    allSlavesManager.SpectrumManager.SpaceUp();
                }
                else if ((int)m.WParam == (int)z)
                {
                    allSlavesManager.SpectrumManager.LetterZUp();
                }
                else if ((int)m.WParam == (int)letterM)
                {
                    // M is broadcast to every scatter manager, so all scatter charts toggle
                    // together.
                    foreach (var manager in allSlavesManager.ScatterManagers)
                    {
                        manager.LetterMUp();
                    }
                }
            }
            else if (m.Msg == WM_KEYDOWN && Control.ModifierKeys == Keys.None)
            {
                //the actual filtering-code
                if ((int)m.WParam == (int)space)
                {
                    allSlavesManager.SpectrumManager.SpaceDown();
                    return true;//we have processed the message
                }
                else if ((int)m.WParam == (int)z)
                {
                    allSlavesManager.SpectrumManager.LetterZDown();
                    return true;//we have processed the message
                }
                else if ((int)m.WParam == (int)letterM)
                {
                    foreach (var manager in allSlavesManager.ScatterManagers)
                    {
                        manager.LetterMDown();
                    }
                    return true;//we have processed the message
                }
            }
            else if (m.Msg == WM_SYSKEYUP || m.Msg == WM_SYSKEYDOWN)
            {
                //if modifier keys or system keys are pressed, the keys will become 'unpressed'
                allSlavesManager.SpectrumManager.SpaceUp();//assume space not pressed anymore
                allSlavesManager.SpectrumManager.LetterZUp();//assume z not pressed anymore
                foreach (var manager in allSlavesManager.ScatterManagers)
                {
                    manager.LetterMUp();
                }
            }

            return false;
        }
    }

    /// <summary>
    /// The class implements the copy-keyfilter.
    /// </summary>
    public class CKeyFilter : KeyFilterSlave
    {
        /// <summary>
        /// Constructor of the CKeyFilter class.
        /// </summary>
        /// <param name="allSlavesManager">The manager for the AllSlaves.</param>
        public CKeyFilter(AllSlavesManager allSlavesManager)
            : base(allSlavesManager)
        {
        }

        /// <summary>
        /// Indicates if the letter C is currently down, so that this can be checked from another class.
        /// </summary>
        public bool LetterCIsDown = false;

        /// <summary>
        /// Inherited method of the abstract KeyFilterBase
        /// </summary>
        /// <param name="m">The message.</param>
        /// <returns><see cref="Message"/><code>true</code> if the message is filtered, otherwise <code>false</code></returns>
        public override bool PreFilterMessage(ref Message m)
        {
            //check only when we are the active control
            Control ctrl = allSlavesManager.View;
            // Unlike the other filters, focus is checked on the whole slaves view, not on the main
            // print control.
            if (ctrl != null && !ctrl.ContainsFocus)
                return false;

            //Defining some Keys
            Keys letterC = Keys.C;
            if (m.Msg == WM_KEYUP)
            {
                if ((int)m.WParam == (int)letterC)
                {
                    LetterCIsDown = false;
                }
            }
            else
            {
                // The flag suppresses keyboard auto-repeat: only the first key-down after a
                // release sets it.
                if (!LetterCIsDown && m.Msg == WM_KEYDOWN)
                {
                    //the actual filtering-code
                    if ((int)m.WParam == (int)letterC)
                    {
                        LetterCIsDown = true;
                        //don't mark the keydown as processed so that the eventual keypress-handler is called
                    }
                }
            }

            // Never consumes the message, so the C key still reaches its normal key handlers; this
            // filter only tracks state.
            return false;
        }
    }
}
