using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;

namespace qualelia.Client.View
{
    /// <summary>
    /// Translations keyed by language code. The region part of a culture is dropped, so "fr-CH" and
    /// "fr" share one entry. An empty "en" and "fr" exist after construction and after ClearAll.
    /// </summary>
    public class UserStringDictionary : IUserStringDictionary
    {
        #region Fiels
        private CultureStringDictionary cultureStrings;

        private readonly UserStringDictionarySerializer serializer = new UserStringDictionarySerializer();
        #endregion

        #region Constructor
        public UserStringDictionary()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            if (this.cultureStrings != null)
            {
                this.cultureStrings.Clear();
            }

            this.cultureStrings = new CultureStringDictionary
            {
                { "en", new Dictionary<string, string>() },
                { "fr", new Dictionary<string, string>()}
            };
        }
        #endregion

        #region API

        /// <summary>
        /// Retrieves the correct translated string depending on the culture of the current thread.
        /// </summary>
        public string GetString(string key)
        {
            var cult = Thread.CurrentThread.CurrentUICulture;

            // For example, a UI culture of "fr-CH" looks up "fr".
            return this.GetString(GetLanguageCode(cult.IetfLanguageTag), key);
        }

        /// <summary>
        /// Returns the translated string for the given culture.
        /// </summary>
        public string GetString(string culture, string key)
        {
            string languageCode = GetLanguageCode(culture);


            Dictionary<string, string> resultDict;
            string result;
            // An unknown culture or key gives the key in double brackets, e.g. "AnalogIn" becomes
            // "[[AnalogIn]]". There is no fallback to English.
            if (this.cultureStrings.TryGetValue(languageCode, out resultDict) &&
                resultDict.TryGetValue(key, out result))
                return result;

            // if not found, return the original string
            return MarkUntranslated(key);
        }

        /// <summary>
        /// Finds the key belonging to the supplied language string
        /// </summary>
        /// <param name="text">language string to find the key for</param>
        /// <returns>the key of the language string</returns>
        public string FindKeyForString(string text)
        {
            var cult = Thread.CurrentThread.CurrentUICulture;

            return this.FindKeyForString(GetLanguageCode(cult.IetfLanguageTag), text);

        }

        /// <summary>
        /// Finds the key belonging to the supplied language string
        /// </summary>
        /// <param name="culture">culture of the language string</param>
        /// <param name="text">language string to find the key for</param>
        /// <returns>the key of the language string</returns>
        public string FindKeyForString(string culture, string text)
        {
            var ietf = GetLanguageCode(culture);

            if (!this.cultureStrings.ContainsKey(ietf))
            {
                return "";
            }

            var dictCulture = this.cultureStrings[ietf];
            // This is a linear scan. If several keys share the text, the first one in dictionary
            // order wins. An unknown culture or text gives an empty string.
            foreach (KeyValuePair<string, string> kv in dictCulture)
            {
                if (kv.Value == text)
                {
                    return kv.Key;
                }
            }

            return "";
        }

        /// <summary>
        /// Updates a translation for a given culture (eg. UpdateString("culture", "AnalogIn", "analoge Eingang"))
        /// </summary>
        public void UpdateString(string culture, string key, string text)
        {
            var ietf = GetLanguageCode(culture);

            Dictionary<string, string> resultDict;
            // The key is added or overwritten. An unknown culture is ignored without error.
            if (this.cultureStrings.TryGetValue(ietf, out resultDict))
                resultDict[key] = text;
        }

        /// <summary>
        /// Removes a translation from the given culture
        /// </summary>
        public void RemoveString(string culture, string key)
        {
            var ietf = GetLanguageCode(culture);
            if (this.cultureStrings.ContainsKey(ietf))
            {
                this.cultureStrings[ietf].Remove(key);
            }
        }

        /// <summary>
        /// Adds a culture and initializes it with english labels by default
        /// </summary>
        public void AddCulture(string culture, string name)
        {
            var ietf = GetLanguageCode(culture);

            // An existing culture is left unchanged. A new one starts as a copy of the English
            // strings. This throws KeyNotFoundException if the data has no "en" entry.
            if (!this.cultureStrings.ContainsKey(ietf))
            {
                Dictionary<string, string> sourceDict = null;

                if (!this.cultureStrings.TryGetValue(ietf, out sourceDict))
                    sourceDict = this.cultureStrings["en"];

                // The copy is separate, so later edits do not change English.
                if (sourceDict != null)
                    this.cultureStrings[ietf] = sourceDict.ToDictionary(kv => kv.Key, kv => kv.Value);
            }
        }

        /// <summary>
        /// Removes a culture and all its words from the user strings
        /// (english culture cannot be deleted)
        /// </summary>
        public void RemoveCulture(string culture)
        {
            var ietf = GetLanguageCode(culture);
            if (ietf == "en")
            {
                return;
            }

            this.cultureStrings.Remove(ietf);
        }


        /// <summary>
        /// Returns a List of all the ietf language strings of supported cultures
        /// </summary>
        public List<string> GetCultureCodes()
        {
            return this.cultureStrings.Keys.ToList();
        }

        /// <summary>
        /// Returns a sorted set of all keys of the supported cultures.
        /// </summary>
        public ISet<string> GetKeys()
        {
            // Union of the keys of all cultures without duplicates, sorted with the default string
            // comparer.
            return new SortedSet<string>(this.cultureStrings.Values.SelectMany(v => v.Keys));
        }

        /// <summary>
        /// Loads the IUserStringDictionary data from an XmlTextReader
        /// </summary>
        public void Load(XmlTextReader reader)
        {
            // Replaces all cultures. Any culture missing from the data is gone afterwards,
            // including "en" and "fr".
            this.cultureStrings = this.serializer.Load(reader);
        }

        /// <summary>
        /// Saves the IUserStringDictionary data to an XmlTextWriter
        /// </summary>
        public void Save(XmlTextWriter writer)
        {
            this.serializer.Save(this.cultureStrings, writer);
        }

        private static string MarkUntranslated(string key)
        {
            return "[[" + key + "]]";
        }

        /// <summary>
        /// Keeps the text before the first hyphen, with its case unchanged: "en-US" gives "en", and
        /// "fr" stays "fr". A null culture throws.
        /// </summary>
        public static string GetLanguageCode(string culture)
        {
            int toRemove = culture.IndexOf('-');
            return toRemove >= 0 ? culture.Remove(toRemove) : culture;
        }

        /// <summary>
        /// Returns the IUserStringDictionary to its initial state
        /// </summary>
        public void ClearAll()
        {
            this.Initialize();
        }

        #endregion
    }
}
