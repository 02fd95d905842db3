/*
 * Reports and switches the user interface culture for a ClientInstanceControl. Supported cultures
 * are read from the assembly's directory, cached on first request, and extended on each call with
 * valid extra codes from the IUserStringDictionary service. ChangeLanguage resolves a name, stores
 * and persists it, and then calls ApplyCulture, which sets the UI culture and raises
 * LanguageChanged. The handler list is updated with lock-free compare-and-swap loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using qualelia.View;
using qualelia.Client.View;
using qualelia.Client.Data;

using System.Globalization;
using qualelia.Utility;


namespace qualelia.Client
{
    /// <summary>
    /// Implements ILanguageManager interface
    /// </summary>
    public class LanguageManager : ILanguageManager
    {
        /// <summary>
        /// Null until the first GetSupportedCultures call fills it; merged results go into a
        /// separate list, so this cache is not changed afterwards.
        /// </summary>
        private IList<CultureInfo> _cultures = null;

        private ClientInstanceControl _parent = null;
        private EventHandler _languageChanged = null;

        public LanguageManager(ClientInstanceControl form)
        {
            _parent = form;
        }
        #region ILanguageManager Members

        /// <summary>
        /// Returns a list of user interface cultures that the application supports
        /// </summary>
        /// <returns></returns>
        public IList<CultureInfo> GetSupportedCultures()
        {
            if (_cultures == null)
            {
                _cultures = LoadAvailableCultures();
            }

            // Extra codes are merged on every call and are not cached. A copy of _cultures is made
            // only when the first new culture appears. For example, cached {de, en} with extra
            // codes {en, fr} gives a new list {de, en, fr}, while extra codes {en} alone return
            // the cached list itself.
            IUserStringDictionary userStrings = _parent.ShortCutManager.GetService(typeof(IUserStringDictionary)) as IUserStringDictionary;
            if (userStrings != null)
            {
                List<CultureInfo> ret = null;
                List<string> extraLanguages = userStrings.GetCultureCodes();
                foreach (string codename in extraLanguages)
                {
                    // An invalid code makes the CultureInfo constructor throw, and the empty catch
                    // skips that code but keeps processing the rest.
                    try
                    {
                        CultureInfo culture = new CultureInfo(codename);
                        if (_cultures.FirstOrDefault(c => c.Name == culture.Name) == null)
                        {
                            if (ret == null)
                            {
                                ret = new List<CultureInfo>();
                                ret.AddRange(_cultures);
                            }
                            ret.Add(culture);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                if (ret != null)
                {
                    return ret;
                }
            }
            return _cultures;
        }

        /// <summary>
        /// changes the user interface culture according the the given cultureName.
        /// If cultureName is empty, the InstalledUICulture is used (i.e. windows language).
        /// changes the language only if it is possible
        /// </summary>
        /// <param name="cultureName">The codename of the culture, e.g. "de-DE"</param>
        public void ChangeLanguage(string cultureName)
        {
            try
            {
                CultureInfo info;
                // A null or empty name selects the installed UI culture and stores an empty string
                // rather than that culture's name.
                if (string.IsNullOrEmpty(cultureName))
                {
                    info = CultureInfo.InstalledUICulture;
                    ibabz.ys = ""; // remember empty value
                }
                else
                {
                    // An unknown name throws CultureNotFoundException here, which is caught below,
                    // so nothing is applied. ibabz.ys is assigned before the _parent.ibagp check,
                    // so a false result returns without writing the profile or applying the
                    // culture.
                    info = new CultureInfo(cultureName);
                    ibabz.ys = info.Name;
                    if (!_parent.ibagp(info))
                        return;
                }
                Profiler.WriteProfileString("Client", "Language", ibabz.ys);
                ApplyCulture(info);
            }
            catch (CultureNotFoundException)
            {
            }
        }

        internal void ApplyCulture(CultureInfo ci)
        {
            // Sets both the calling thread and the default for threads created later. Handlers
            // then run synchronously on this thread with null event args.
            Thread.CurrentThread.CurrentUICulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;

            _languageChanged?.Invoke(this, null);
        }

        /// <summary>
        /// occurs if the language for the UI changed and the UI elements
        /// need to be updated
        /// </summary>
        public event EventHandler LanguageChanged
        {
            add
            {
                // thread-safe add
                EventHandler handler = this._languageChanged;
                EventHandler assumed;
                // Retries until CompareExchange confirms that no other thread replaced the
                // delegate between the read and the exchange, so concurrent subscriptions are not
                // lost.
                do
                {
                    assumed = handler;
                    EventHandler newValue = (EventHandler)Delegate.Combine(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this._languageChanged, newValue, assumed);
                }
                while (handler != assumed);
            }
            remove
            {
                // thread-safe remove 
                EventHandler handler = this._languageChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler newValue = (EventHandler)Delegate.Remove(assumed, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this._languageChanged, newValue, assumed);
                }
                while (handler != assumed);
            }
        }


        private IList<CultureInfo> LoadAvailableCultures()
        {
            string path = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location);
            return LanguageHelper.GetAvailableCultures(path);
        }


        public IList<CultureInfo> GetMostCommonCultures()
        {
            // Returns a new list of eight fixed neutral cultures on each call, independent of what
            // LoadAvailableCultures finds.
            IList<CultureInfo> ret = new List<CultureInfo>();
            ret.Add(CultureInfo.GetCultureInfo("de"));
            ret.Add(CultureInfo.GetCultureInfo("en"));
            ret.Add(CultureInfo.GetCultureInfo("es"));
            ret.Add(CultureInfo.GetCultureInfo("fr"));
            ret.Add(CultureInfo.GetCultureInfo("it"));
            ret.Add(CultureInfo.GetCultureInfo("ja"));
            ret.Add(CultureInfo.GetCultureInfo("ru"));
            ret.Add(CultureInfo.GetCultureInfo("zh"));
            return ret;
        }
        #endregion
    }
}
