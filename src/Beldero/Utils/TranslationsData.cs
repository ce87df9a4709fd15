/*
 * Asset-backed translation table that keeps per-language lists of key/value pairs and finds
 * entries with CollectionsUtils.BinarySearch. A single table and one font per language are loaded
 * lazily from resources and cached in static fields. Every static accessor calls Init first, so
 * whichever is used first triggers the load, and Init(true) drops the caches and reloads. Language
 * codes are lower-cased before lookup and CurrentLanguage returns a lower-cased enum name, so
 * table languages only match when stored lower-case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beldero.Utils
{
    public class TranslationsData : ScriptableObject
    {
        [Serializable]
        public class KeyData
        {
            public string key;
            public string value;
        }

        [Serializable]
        public class LanguageData
        {
            public List<KeyData> key_data = new List<KeyData>();
            public string lang;
            public float pixel_scale = 1;

            /// <summary>
            /// A negative index from the search means the key is absent, and the method then
            /// returns null. Because this is a binary search, key_data has to be kept ordered the
            /// way string.Compare orders keys.
            /// </summary>
            public string Find(string key)
            {
                int i = CollectionsUtils.BinarySearch(key_data, key, (k, kd) => string.Compare(k, kd.key));
                return i < 0 ? null : key_data[i].value;
            }
        }

        public List<LanguageData> language_data = new List<LanguageData>();

        public float radius;

        /// <summary>
        /// language_data must likewise stay ordered by lang for this binary search to find entries.
        /// </summary>
        public LanguageData Find(string lang)
        {
            int i = CollectionsUtils.BinarySearch(language_data, lang, (l, ld) => l.CompareTo(ld.lang));
            return i < 0 ? null : language_data[i];
        }

        // Automatic setup
        private static TranslationsData instance;

        private static Dictionary<string, Font> fonts;

        private static string[] all_languages;
        private static string[] all_keys;

        /// <summary>
        /// Each of the three caches is rebuilt only if it is null. A forced call clears all of them
        /// first, so the table, the fonts and the name lists are reloaded together.
        /// </summary>
        public static bool Init(bool force = false)
        {
            if (force)
            {
                instance = null;
                fonts = null;
                all_languages = null;
                all_keys = null;
            }
            if (instance == null)
            {
                instance = FileUtils.LoadResource<TranslationsData>("UI/Text/table");
                if (instance == null)
                {
                    Debug.LogError("There is no translations table!");
                    return false;
                }
            }
            if (fonts == null)
            {
                fonts = new Dictionary<string, Font>();
                foreach (var langdata in instance.language_data)
                {
                    // Fonts are expected at UI/Text/Generated/ followed by the language code, one
                    // per language in the table.
                    Font font = FileUtils.LoadResource<Font>("UI/Text/Generated/" + langdata.lang);
                    // Unity's bool conversion treats a missing or destroyed font as false. The
                    // language is still stored with a null font, so Get later returns false for
                    // it.
                    if (!font)
                    {
                        Debug.LogError("Multilang Font " + langdata.lang + " not found!");
                        font = null;
                    }
                    fonts[langdata.lang] = font;
                }
            }
            if (all_languages == null || all_keys == null)
            {
                // These locals shadow the static fields, which is why the fields are assigned
                // through the class name below.
                var all_languages = new List<string>();
                var all_keys = new List<string>();
                foreach (var langdata in instance.language_data)
                {
                    all_languages.Add(langdata.lang);
                    // Keys come only from the first language that has any keys. For example, with
                    // en holding 3 keys and ru holding 2, AllLanguages is {en, ru} and AllKeys
                    // holds en's 3 keys.
                    if (all_keys.Count == 0)
                    {
                        foreach (var keydata in langdata.key_data)
                        {
                            all_keys.Add(keydata.key);
                        }
                    }
                }
                TranslationsData.all_languages = all_languages.ToArray();
                TranslationsData.all_keys = all_keys.ToArray();
            }

            return true;
        }

        public static string[] AllLanguages
        {
            get
            {
                Init();
                return all_languages;
            }
        }

        public static string[] AllKeys
        {
            get
            {
                Init();
                return all_keys;
            }
        }

        /// <summary>
        /// Returns true only when the language, the key and its font are all found. When only the
        /// font is missing, text is already filled in but the result is false.
        /// </summary>
        public static bool Get(string lang, string key, out string text, out Font font)
        {
            text = null;
            font = null;
            if (!Init()) return false;
            lang = lang.ToLower();

            var langdata = instance.Find(lang);

            if (langdata == null)
            {
                Debug.LogError("Language " + lang + " not present in the translations table!");
                return false;
            }

            text = langdata.Find(key);
            font = fonts.Get(lang, null);

            if (text == null)
            {
                Debug.LogError("Key " + key + " not present in the translations table!");
                return false;
            }

            // Font converts to bool through Unity's object check, so a null font yields false.
            return font;
        }

        /// <summary>
        /// Returns 0 both when the table fails to load and when the language is missing.
        /// </summary>
        public static float GetScale(string lang)
        {
            if (!Init()) return 0;
            lang = lang.ToLower();
            var langdata = instance.Find(lang);

            if (langdata == null)
            {
                Debug.LogError("Language " + lang + " not present in the translations table!");
                return 0;
            }

            return langdata.pixel_scale;
        }

        public static float GetRadius()
        {
            if (!Init()) return 0;

            return instance.radius;
        }

        public static string CurrentLanguage
        {
            // The getter lower-cases the enum name to match table codes. The setter parses
            // case-insensitively, and Enum.Parse throws for a name the enum lacks.
            get { return GlobalSingletonBehaviour<AppState>.instance.currentLang.ToString().ToLower(); }
            set { GlobalSingletonBehaviour<AppState>.instance.currentLang = (MageAppUILang)Enum.Parse(typeof(MageAppUILang), value, ignoreCase: true); }
        }
    }
}
