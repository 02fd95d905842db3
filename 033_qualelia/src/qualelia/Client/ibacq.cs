/*
 * Maps key combinations to shortcuts so that a key press can be dispatched to one handler.
 * Registering a digit-row key also maps the same modifiers with the matching numpad digit, and
 * unregistering removes both entries. ProcessShortcut runs the matched handler, logs any exception
 * it throws, and declines further dispatch while a handler is still running.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.Client.View;
using qualelia.Logging;

namespace qualelia.Client
{
    internal class ibacq : IShortcutManager
    {
        /// <summary>
        /// A primary key and its alternative keys all map to the same Shortcut object.
        /// </summary>
        Dictionary<Keys, Shortcut> _keyToShortcut;
        bool _restricted;

        public ibacq()
        {
            _keyToShortcut = new Dictionary<Keys, Shortcut>();
        }

        public bool RegisterShortcut(Shortcut shortcut)
        {
            if (shortcut.Key == Keys.None || shortcut.Handler == null)
                return false;

            // Only the primary key is checked for conflicts; an alternative key already held by
            // another shortcut is overwritten below.
            if (_keyToShortcut.ContainsKey(shortcut.Key))
                return false;

            _keyToShortcut.Add(shortcut.Key, shortcut);

            var alternativeKeys = GetAlternativeKeys(shortcut.Key);
            if (alternativeKeys != null)
            {
                foreach (Keys key in alternativeKeys)
                {
                    _keyToShortcut[key] = shortcut;
                }
            }

            return true;
        }

        public bool UnregisterShortcut(Shortcut shortcut)
        {
            Shortcut value;
            if (!_keyToShortcut.TryGetValue(shortcut.Key, out value))
                return false;

            // A key held by a different shortcut is left alone and the call reports false.
            if (value != shortcut)
                return false;

            _keyToShortcut.Remove(shortcut.Key);

            var alternativeKeys = GetAlternativeKeys(shortcut.Key);
            if (alternativeKeys != null)
            {
                foreach (Keys key in alternativeKeys)
                {
                    _keyToShortcut.Remove(key);
                }
            }

            return true;
        }

        public Shortcut GetRegisteredShortcut(Keys key)
        {
            Shortcut retValue;
            if (_keyToShortcut.TryGetValue(key, out retValue))
                return retValue;

            return null;
        }

        /// <summary>
        /// Example: Ctrl+D3 masks to the key code D3, which lies 3 after D0, so the result is
        /// NumPad3 combined with Ctrl, giving Ctrl+NumPad3. Keys outside D0 to D9 give null.
        /// </summary>
        List<Keys> GetAlternativeKeys(Keys key)
        {
            var toRemove = (key & Keys.KeyCode);
            if (toRemove >= Keys.D0 && toRemove <= Keys.D9)
            {
                var alternative = new List<Keys>();
                toRemove = (toRemove - Keys.D0) + Keys.NumPad0;
                alternative.Add(toRemove | (key & Keys.Modifiers));
                return alternative;
            }

            return null;
        }

        public bool ProcessShortcut(Keys key)
        {
            // Blocks re-entrant dispatch, for example a handler that causes another shortcut key
            // to be processed. Such keys report false and are not handled.
            if (_restricted)
                return false;

            Shortcut shortcut;
            if (_keyToShortcut.TryGetValue(key, out shortcut))
            {
                try
                {
                    _restricted = true;
                    shortcut.Handler(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    qualeliaLogger.LogFormat(Level.Exception, "Keyboard shortcut {0} for key {1} resulted in an exception {2}", shortcut.DisplayName, key, ex);
                }
                finally
                {
                    _restricted = false;
                }
                // Reports true whenever a shortcut matched, even if its handler threw.
                return true;
            }

            return false;
        }

    }
}
