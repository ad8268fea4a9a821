/*
 * Loads a translation table from the Localization text resource and answers lookups by key, for a
 * given language or the game's current one. The first row names the columns; each later row holds
 * a key in its first cell and one translation per column. Each column becomes its own per-language
 * dictionary. Initialize must run before any GetString call, because the map is only created
 * there. A missing language or key makes the lookup return the key itself.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Localization 
{
    private class LocalizationData
    {
        private SortedDictionary<string, string> localizationData;

        public LocalizationData()
        {
            localizationData = new SortedDictionary<string, string>();
        }

        public string this[string key]
        {
            get
            {
                // A missing key returns the key itself, so untranslated text shows its key instead
                // of failing.
                return localizationData.ContainsKey(key) ? localizationData[key] : key;
            }
        }

        public bool AddItem(string key, string value)
        {
            try
            {
                // The first value stored for a key wins. Later duplicates return false and leave
                // the stored value unchanged.
                if(!localizationData.ContainsKey(key))
                {
                    localizationData.Add(key, value);
                    return localizationData.ContainsKey(key);
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        public void Clear()
        {
            localizationData = new SortedDictionary<string, string>();
        }

        public bool RemoveItem(string key)
        {
            try
            {
                if(localizationData.ContainsKey(key))
                {
                    localizationData.Remove(key);
                    return !localizationData.ContainsKey(key);
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }

    private static SortedDictionary<string, LocalizationData> localizationMap;

    /// <summary>
    /// Initialize this module.
    /// </summary>
    public static void Initialize()
    {
        localizationMap = new SortedDictionary<string, LocalizationData>();
        // If the resource is missing, the map stays empty and every lookup returns its key.
        TextAsset csvFile = Resources.Load<TextAsset>("Localization");

        if (csvFile != null)
        {
            Parse(csvFile.text);
        }

    }

    /// <summary>
    /// Gets the string from the current localization.
    /// </summary>
    /// <returns>The string.</returns>
    /// <param name="key">Key.</param>
    public static string GetString(string key)
    {
        string currentLanguage = Singleton<GameManager>.Instance.GameLanguage;

        if(localizationMap.ContainsKey(currentLanguage))
        {
            LocalizationData _currentLanguageData = localizationMap[currentLanguage];
            return _currentLanguageData[key];
        }

        return key;
    }
    
    /// <summary>
    /// Gets the string from the current localization.
    /// </summary>
    /// <returns>The string.</returns>
    /// <param name="language">Language to query.</param>
    /// <param name="key">Key.</param>
    public static string GetString(string language, string key)
    {
        if(localizationMap.ContainsKey(language))
        {
            LocalizationData _currentLanguageData = localizationMap[language];
            return _currentLanguageData[key];
        }
        
        return key;
    }

    private static void Parse(string csvText)
    {
        CsvData data = new CsvData(csvText);

        // Every header cell, including the key column's heading, becomes a language entry. Two
        // equal headings make Add throw.
        foreach (string language in data[0])
        {
            localizationMap.Add(language, new LocalizationData());
        }


        // Row 0 is the header, so data starts at row 1. A blank line has only one cell and adds
        // nothing.
        for(int rowIndex = 1; rowIndex < data.Count; ++ rowIndex)
        {
            CsvRow row = data[rowIndex];

            for(int columnIndex = 1; columnIndex < row.Count; ++ columnIndex)
            {
                // Translations are matched to headings by column position, so a row with more
                // cells than the header fails at the indexer.
                LocalizationData langData = localizationMap[data[0][columnIndex]];
                langData.AddItem(row[0], row[columnIndex]);
            }
        }
    }
}
